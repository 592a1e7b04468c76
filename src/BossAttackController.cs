using UnityEngine;

public class BossAttackController : MonoBehaviour
{
    private GameObject player;
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.Find("Player");
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Only the object found by the name Player at Start takes a hit; other colliders pass.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision){
        if(collision.gameObject == player){
            player.GetComponent<Controller>().takeHit();
        }
    }
}
