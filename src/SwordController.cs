/*
 * Sword trigger hits kill goblins and flying eyes outright, deal 1 damage to a skeleton body, and
 * send 2 damage from head hits to the skeleton looked up by name in Start.
 */
using UnityEngine;

public class SwordController : MonoBehaviour
{
    private GameObject skeleton;
    void Start()
    {
        skeleton = GameObject.Find("Skeleton");
    }

    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Goblin"))
        {
            collision.gameObject.GetComponent<GoblinController>().die();
        }
        else if (collision.gameObject.CompareTag("FlyingEye"))
        {
            collision.gameObject.GetComponent<EyeController>().die();
        }
        else if (collision.gameObject.CompareTag("Skeleton")){
            collision.gameObject.GetComponent<SkeletonController>().takeHit(1);
        }
        else if (collision.gameObject.CompareTag("Head"))
        {
            // The damage goes to the cached skeleton, not to the collided head object.
            skeleton.GetComponent<SkeletonController>().takeHit(2);
        }
    }
}
