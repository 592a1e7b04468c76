using UnityEngine;

/// <summary>
/// Flying enemy: drifts at random, chases within engageDistance, and fires at the player within
/// attackDistance at most once every attackFreq seconds.
/// </summary>
public class EyeController : MonoBehaviour
{
    private AudioSource sharedAudio;
    public AudioClip FireAudio;
    public AudioClip deathAudio;
    //rigidbody for physics engine
    Rigidbody2D eyeRB;

    Animator eyeAnimator;
    //average time since last wander
    float timeElapsed;
    //how often the eye wanders
    public float wanderFreq;

    //how strongly the eye is pushed
    public float wanderForce;

    public float frict;

    private float gravityForce = 50;
    //The distance that determines if the eye will move torwards the player
    public float engageDistance;

    //the distance at which the eye will attack
    public float attackDistance;

    public float speedLimit;

    //how fast the eye moves
    public float speed;
    public bool isAdvancing;
    bool facingRight;

    //access to the player
    private GameObject player;

    //access to the player's controls
    private Controller playerController;

    //is the eye alive?
    bool isAlive;

    float attackStartTime;
    public float attackDelay;
    public bool isSwinging;
    public float attackFreq;

    public bool test;
    public float threatDistance;
    float attackStartTimetemp;

    GameManager gameManager;
    bool isGameOver;

    BoxCollider2D eyeCollider;

    bool isInAir;
    public float fireDistance;

    public GameObject firePreFab;
    // Start is called before the first frame update
    void Start()
    {
        sharedAudio = GameObject.Find("SharedAudio").GetComponent<AudioSource>();
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        isGameOver = false;
        //because the eye is not dead
        isAlive = true;
        eyeRB = GetComponent<Rigidbody2D>();
        eyeAnimator = GetComponent<Animator>();
        eyeCollider = GetComponent<BoxCollider2D>();
        
        //we need to get access to the player so that we can see how far away it is
        player = GameObject.Find("Player");
        playerController = GameObject.Find("Player").GetComponent<Controller>();
        //reset average time since last wander
        timeElapsed = 0;

        //set the direction of the sprite (assuming its sprite faces rigth)
        if(transform.localScale.x > 0){
            facingRight = true;
        }else{
            facingRight = false;
        }
        //dealing with what the eye does from the moent it spawns
        isAdvancing = false;
        isSwinging = false;

    }

    // Update is called once per frame
    void Update()
    {
        isGameOver = gameManager.isGameOver;
        if(isAlive && isGameOver == false){
            //check if eye is close enough to engage with the player
            if(isAdvancing == false && Vector2.Distance(transform.position, player.transform.position) < engageDistance && Vector2.Distance(transform.position, player.transform.position) > attackDistance){
                //if it is start moving towards the player
                isAdvancing = true;
            }else if(Vector2.Distance(transform.position, player.transform.position) < attackDistance){
                //if it is close enough to fire, stop the movement!
                eyeRB.velocity = new Vector2(0,0);
            }else if(isAdvancing == true && Vector2.Distance(transform.position, player.transform.position) > engageDistance){
                    //otherwise stop the engagement, reset the time since last wander
                    //and stop the movement!
                    isAdvancing = false;
                    // Restarts the wander timer so the next wander waits a full wanderFreq.
                    timeElapsed = Time.time;
                    if(Vector2.Distance(transform.position, player.transform.position) < attackDistance){
                        eyeRB.velocity = new Vector2(0,0);
                    }
            }
            if(isAdvancing == true){
                advance();
            }

            //if the eye is close enough from the player's position, attack them
            if(Vector2.Distance(transform.position, player.transform.position) < attackDistance){
                // attackStartTime starts at 0, so the first shot can come as soon as Time.time
                // passes attackFreq.
                if((attackStartTime + attackFreq) < Time.time){
                    attack();
                }
            }

            // While not chasing, one random push every wanderFreq seconds, e.g. 2 gives pushes at
            // about 2, 4 and 6 s.
            if((timeElapsed + wanderFreq) < Time.time && isAdvancing == false){
                //every few seconds (or any amount we want) the eye will wander around
                wander();
                timeElapsed = Time.time;
            }
            //check if the eye needs to turn around:
            //if they're not facing right and the velocity is to the right
            //or they're facing right and the velocity is to the leftk
            //well, then they need to turn around :(
            if(facingRight && eyeRB.velocity.x < -1){
                flipSprite();
                facingRight = false;
            }else if(!facingRight && eyeRB.velocity.x > 1){
                flipSprite();
                facingRight = true;
            }

            //then the eye needs to slow down
            if(isAdvancing == false && eyeRB.velocity.x != 0){
                slowDown();
            }

            //this checks if the player is in range while the attack animation plays
            //if it is in a delayed range, then it hits (that's how we do it so that the damage registers correctly)
            if(eyeAnimator.GetCurrentAnimatorStateInfo(0).IsName("Attack") && (attackStartTimetemp + attackDelay)< Time.time){
                if(Vector2.Distance(player.transform.position,transform.position) < threatDistance){
                    playerController.takeHit();
                    attackStartTimetemp = Time.time;
                }
            }
        }else if(isAlive == false){
            // Removed one second after timeElapsed; die() sets it so the death animation gets that
            // second.
            if(Time.time > (timeElapsed + 1f)){
                Destroy(gameObject);
            }
        }
    }

    private void wander(){
        // Each axis gets a push in [-wanderForce, wanderForce].
        eyeRB.AddForce(new Vector2(Random.Range(-wanderForce, wanderForce), Random.Range(-wanderForce, wanderForce)));
    }

    /// <summary>
    /// Below speedLimit, pushes with force speed along the straight line to the player, in both
    /// axes.
    /// </summary>
    private void advance(){
        if(Mathf.Abs(eyeRB.velocity.magnitude) > speedLimit){
            if(eyeRB.velocity.x > 0){
                eyeRB.velocity = eyeRB.velocity.normalized * speedLimit;
            }else if(eyeRB.velocity.x < 0){
                eyeRB.velocity = eyeRB.velocity.normalized* speedLimit;
            }
        }else{
                //Calculates a trajectory from the eye towards the player
                eyeRB.AddForce(((player.transform.position - transform.position).normalized * speed));
            }
    }

    private void attack(){
        eyeAnimator.SetTrigger("attack");
        // The projectile picks its own direction toward the player when it starts.
        fireProjectile();
        attackStartTime = Time.time;
    }
    private void fireProjectile(){
        sharedAudio.PlayOneShot(FireAudio);
        Instantiate(firePreFab, transform.position, firePreFab.transform.rotation);
    }
    /// <summary>
    /// Clearing isAlive stops all behaviour in Update; the collider is disabled so it can't be hit
    /// again.
    /// </summary>
    public void die(){
        sharedAudio.PlayOneShot(deathAudio);
        isAlive = false;
        timeElapsed = Time.time;
        eyeAnimator.SetTrigger("isHit");
        eyeRB.velocity = new Vector2(0,0);
        eyeCollider.enabled = false;
        eyeRB.gravityScale = 0;
    }

    private void flipSprite(){
        transform.localScale = new Vector2(-transform.localScale.x, transform.localScale.y);
    }
    /// <summary>
    /// Same ±1 band on both axes, e.g. vy 0.5 is zeroed and vy 3 gets a -frict push.
    /// </summary>
    public void slowDown(){
        if(eyeRB.velocity.x > 1){
            eyeRB.AddForce(new Vector2(-frict,0));
        }else if(eyeRB.velocity.x < -1){
            eyeRB.AddForce(new Vector2(frict,0));
        }else{
            eyeRB.velocity = new Vector2(0, eyeRB.velocity.y);
        }

        if(eyeRB.velocity.y > 1){
            eyeRB.AddForce(new Vector2(0,-frict));
        }else if(eyeRB.velocity.y < -1){
            eyeRB.AddForce(new Vector2(0,frict));
        }else{
            eyeRB.velocity = new Vector2(eyeRB.velocity.x, 0);
        }
    }
}
