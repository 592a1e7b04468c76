using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Loads the level and plays it: each line of input holds keys for one frame, or for the count at
/// its end (d 40, d space 3, mouse0, an empty line for one idle frame).
/// </summary>
public static class Program
{
    public static void Main(){
        Level.load();
        string line;
        while((line = Console.ReadLine()) != null){
            var keys = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).ToList();
            int count = 1;
            if(keys.Count > 0 && int.TryParse(keys[keys.Count - 1], out count)){
                keys.RemoveAt(keys.Count - 1);
            }else{
                count = 1;
            }
            for(int i = 0; i < count; i++){
                Scene.frame(keys.ToArray());
            }
            Console.WriteLine(Level.status());
        }
    }
}
