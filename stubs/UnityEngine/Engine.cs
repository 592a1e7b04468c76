// Stand-in for the Unity engine, not the engine: time, keys, animation, sound and UI text.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float time;
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public enum KeyCode
    {
        Mouse0
    }

    // The host says which keys are held in each frame.
    public static class Input
    {
        internal static HashSet<string> held = new HashSet<string>();
        internal static HashSet<string> before = new HashSet<string>();

        public static bool GetKey(string name){
            return held.Contains(name);
        }

        public static bool GetKeyDown(string name){
            return held.Contains(name) && !before.Contains(name);
        }

        public static bool GetKeyDown(KeyCode key){
            return GetKeyDown(key.ToString().ToLower());
        }
    }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        string state;
        float stateEnd;

        public void SetBool(string name, bool value){
            bools[name] = value;
        }

        // A trigger plays the state of its name for half a second.
        public void SetTrigger(string name){
            state = name;
            stateEnd = Time.time + 0.5f;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer){
            return new AnimatorStateInfo{ name = Time.time < stateEnd ? state : "" };
        }
    }

    public struct AnimatorStateInfo
    {
        internal string name;

        public bool IsName(string name){
            return string.Equals(this.name, name, StringComparison.OrdinalIgnoreCase);
        }
    }

    public class AudioClip : Object
    {
    }

    // Standard output stands in for the sound device.
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip){
            Console.WriteLine("sound: " + clip.name);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }
}
