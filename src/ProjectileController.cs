/*
 * Moves a spawned projectile in a straight line toward where the player was when it started. It
 * damages the player on contact and is destroyed on hitting the player or ground.
 */
using UnityEngine;

public class ProjectileController : MonoBehaviour
{
    GameObject player;
    
    Controller playerController;
    public float speed;

    public Vector2 trajectory;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.Find("Player");
        playerController = player.GetComponent<Controller>();
        // The direction is set once in Start, so the shot does not follow the player. Normalizing
        // it lets speed alone set how far it moves per second.
        trajectory = (player.transform.position - transform.position).normalized;
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(trajectory * Time.deltaTime * speed);
    }
    private void OnTriggerEnter2D(Collider2D collision) {
        if(collision.gameObject == player){
            playerController.takeHit();
            Destroy(gameObject);
        }else if(collision.gameObject.CompareTag("Ground")){
            Destroy(gameObject);
        }
    }
}
