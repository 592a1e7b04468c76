using UnityEngine;

/// <summary>
/// Ground enemy: wanders sideways, runs at the player within engageDistance, and swings when within
/// attackDistance while chasing.
/// </summary>
public class GoblinController : MonoBehaviour
{
    private AudioSource sharedAudio;
    public AudioClip goblinAttack;
    public AudioClip goblinDeath;
     //rigidbody for physics engine
    Rigidbody2D goblinRB;

    Animator goblinAnimator;
    //average time since last wander
    float timeElapsed;
    //how often the goblin wanders
    public float wanderFreq;

    //how strongly the goblin is pushed
    public float wanderForce;

    public float frict;

    private float gravityForce = 50;
    //The distance that determines if the goblin will run torwards the player
    public float engageDistance;

    //the distance at which the goblin will attack
    public float attackDistance;

    public float speedLimit;

    //how fast the goblin runs
    public float speed;
    bool isAdvancing;
    bool facingRight;

    //access to the player
    private GameObject player;

    //access to the player's controls
    private Controller playerController;

    //is the goblin alive?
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

    BoxCollider2D goblinCollider;

    bool isInAir;

    bool attackAudioPlayed;
    // Start is called before the first frame update
    void Start()
    {
        sharedAudio = GameObject.Find("SharedAudio").GetComponent<AudioSource>();
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        isGameOver = false;
        //because the goblin is not dead
        isAlive = true;
        goblinRB = GetComponent<Rigidbody2D>();
        goblinAnimator = GetComponent<Animator>();
        goblinCollider = GetComponent<BoxCollider2D>();
        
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
        //dealing with what the goblin does from the moent it spawns
        isAdvancing = false;
        isSwinging = false;

    }

    // Update is called once per frame
    void Update()
    {
        isGameOver = gameManager.isGameOver;
        if(isAlive && isGameOver == false){
            checkIfInAir();
            // Extra gravity while off Ground; this runs once per frame, not per physics step.
            if(isInAir){
                goblinRB.AddForce(new Vector2(0,-gravityForce));
            }
            //check if goblin is close enough to engage with the player
            if(isAdvancing == false && Vector2.Distance(transform.position, player.transform.position) < engageDistance){
                //if it is start moving towards the player
                isAdvancing = true;
            
                
            }else if(isAdvancing == true && Vector2.Distance(transform.position, player.transform.position) > engageDistance){
                    
                    
                    //otherwise stop the engagement, reset the time since last wander
                    //and stop the movement!
                    isAdvancing = false;
                    // Restarts the wander timer so the next wander waits a full wanderFreq.
                    timeElapsed = Time.time;
                    
                    
            }
            if(isAdvancing == true){
                advance();
            }

            //if the goblin is close enough from the player's position, attack them
            if(isAdvancing == true && Vector2.Distance(transform.position, player.transform.position) < attackDistance){
                // attackStartTime starts at 0, so the first swing can come once Time.time passes
                // attackFreq.
                if((attackStartTime + attackFreq) < Time.time){
                    attack();
                }
            }

            if((timeElapsed + wanderFreq) < Time.time && isAdvancing == false){
                //every few seconds (or any amount we want) the goblin will wander around
                wander();
                timeElapsed = Time.time;
            }
            //check if the goblin needs to turn around:
            //if they're not facing right and the velocity is to the right
            //or they're facing right and the velocity is to the leftk
            //well, then they need to turn around :(
            if(facingRight && goblinRB.velocity.x < -1){
                flipSprite();
                facingRight = false;
            }else if(!facingRight && goblinRB.velocity.x > 1){
                flipSprite();
                facingRight = true;
            }

            //then the goblin needs to slow down
            if(isAdvancing == false && goblinRB.velocity.x != 0){
                slowDown();
            }
            // slowDown zeroes |vx| ≤ 1, which is what lets the idle state return.
            if(goblinRB.velocity.x != 0){
                goblinAnimator.SetBool("isRunning", true);
            }else{
                goblinAnimator.SetBool("isRunning", false);
            }
            //this checks if the player is in range while the attack animation plays
            //if it is in a delayed range, then it hits (that's how we do it so that the damage registers correctly)
            if(goblinAnimator.GetCurrentAnimatorStateInfo(0).IsName("Attack") && (attackStartTimetemp + attackDelay)< Time.time){
                // One attack sound per swing; attack() clears the flag.
                if(attackAudioPlayed == false){
                    sharedAudio.PlayOneShot(goblinAttack);
                    attackAudioPlayed = true;
                }

                if(Vector2.Distance(player.transform.position,transform.position) < threatDistance){
                    playerController.takeHit();
                    attackStartTimetemp = Time.time;
                }
                
            }
        }else if(isAlive == false){
            // Removed one second after timeElapsed; die() sets it so the death animation gets that
            // second.
            if(Time.time > (timeElapsed + 1f))
                Destroy(gameObject);
        }
    }

    private void wander(){
        // Horizontal push only, in [-wanderForce, wanderForce].
        goblinRB.AddForce(new Vector2(Random.Range(-wanderForce, wanderForce), 0));
    }

    private void advance(){
        // Over speedLimit the x speed is clamped to ±speedLimit; otherwise it is pushed toward the
        // player's side, with no push at equal x.
        if(Mathf.Abs(goblinRB.velocity.x) > speedLimit){
            if(goblinRB.velocity.x > 0){
                goblinRB.velocity = new Vector2(speedLimit, goblinRB.velocity.y);
            }else if(goblinRB.velocity.x < 0){
                goblinRB.velocity = new Vector2(-speedLimit, goblinRB.velocity.y);
            }
        }else{
                //Calculates a trajectory from the goblin towards the player
                if(player.transform.position.x < transform.position.x){
                    goblinRB.AddForce(new Vector2(-speed,0));
                }else if(player.transform.position.x > transform.position.x){
                    goblinRB.AddForce(new Vector2(speed, 0));
                }
            }
    }

    private void attack(){
        attackAudioPlayed = false;
        goblinAnimator.SetTrigger("attack");
        attackStartTime = Time.time;
        attackStartTimetemp = Time.time;
    }
    public void die(){
        sharedAudio.PlayOneShot(goblinDeath);
        // Stops, and disables the collider and gravity so the body can't be hit or fall; Update
        // destroys it a second later.
        goblinRB.velocity = new Vector2(0,0);
        goblinCollider.enabled = false;
        goblinRB.gravityScale = 0;
        isAlive = false;
        timeElapsed = Time.time;
        goblinAnimator.SetTrigger("isHit");
    }

    private void jump(){

    }

    private void flipSprite(){
        transform.localScale = new Vector2(-transform.localScale.x, transform.localScale.y);
    }
    public void slowDown(){
        if(goblinRB.velocity.x > 1){
            goblinRB.AddForce(new Vector2(-frict,0));
        }else if(goblinRB.velocity.x < -1){
            goblinRB.AddForce(new Vector2(frict,0));
        }else{
            goblinRB.velocity = new Vector2(0, goblinRB.velocity.y);
        }
    }

    public void checkIfInAir(){
        // Grounded is tested with the whole body box against the object named Ground.
        if(goblinCollider.IsTouching(GameObject.Find("Ground").GetComponent<Collider2D>())){
            isInAir = false;
        }else{
            isInAir = true;
        }
    }
}
