/*
 * Drives the player character. Update reads keyboard and mouse input into movement, jump, sink and
 * attack flags, and FixedUpdate turns those flags into Rigidbody2D forces. Update also checks
 * ground contact, clamps the left edge, ends sword swings after a set time and calls die on
 * falling too low. Enemies and projectiles call takeHit, which hides heart icons. die and the
 * chest collision report the loss or win to GameManager, whose isGameOver flag then stops input
 * handling.
 */
using UnityEngine;

public class Controller : MonoBehaviour
{
    //some limits to velocity 
    //the friction will be very high so that movement is snappy 
    //Use min and max velocities 
    //if the player is off the ground, then a downward force should be added 
    //or, x (some) velocity until the player touches the ground to create a smooth 
    //jump animation

    Animator animator;
    Rigidbody2D playerRB;
    CapsuleCollider2D playerCollider;
    BoxCollider2D feetCollider;
    GameManager gameManager;
    GameObject skeleton;

    //sounds
    private AudioSource playerAudio;
    public AudioClip swordSwingSound;
    public AudioClip jumpSound;
    public AudioClip takeDamageSound;
    public AudioClip deathSound;


    //starts false, so it will be changed when we touch the key
    public bool hasKey;

    public float speed;
    public float speedLimit;
    public float frict;
    public float jumpForce;

    public bool isInAir;
    public float gravityForce;
    public float sinkSpeed;

    private float leftBound;

    public bool test;

    public int health;
    public bool isDead;
    private bool isGameOver;

    float lowerBound;
    //for a sword attack
    public float attackDuration;
    public float attackWindUp;
    private float lastAttackStart;
    public bool isAttacking;
    public GameObject swordCollider;
    

    //to make the movement smoother
    private bool movingLeft;
    private bool movingRight;
    private bool jumpTrigger;
    private bool isSinking;

    Collider2D groundCollider;
    // Start is called before the first frame update
    void Start()
    {
        
        groundCollider = GameObject.Find("Ground").GetComponent<Collider2D>();
        isAttacking = false;
        playerAudio = GetComponent<AudioSource>();
        skeleton = GameObject.Find("Skeleton");
        isDead = false;
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        isGameOver = false;
        animator = GetComponent<Animator>();
        playerRB = GetComponent<Rigidbody2D>();
        playerCollider = GetComponent<CapsuleCollider2D>();
        feetCollider = GetComponent<BoxCollider2D>();
        isInAir = false;
        // World-space limits: checkBound keeps x at or above leftBound, and Update calls die once
        // y drops below lowerBound.
        leftBound = -158;
        
        lowerBound = -85;
    }

    /// <summary>
    /// Applies at physics rate the flags that Update sets from input. jumpTrigger is cleared after
    /// one jump, so a single key press gives one impulse even if several physics steps run before
    /// the next Update.
    /// </summary>
    void FixedUpdate(){
        if(isInAir){
            playerRB.AddForce(new Vector2(0, -gravityForce));
            animator.SetBool("isInAir", true);
        }else{
            animator.SetBool("isInAir", false);
        }
        if(movingRight){
            moveRight();
        }else if(movingLeft){
            moveLeft();
        }

        if(!movingLeft && !movingRight){
            slowDown();
        }
        if(jumpTrigger){
            
            jump();
            jumpTrigger = false;
        }
        if(isSinking){
            sink();
        }
        
    }
    // Update is called once per frame
    void Update()
    {
        
        //taking inputs
        isGameOver = gameManager.isGameOver;
        // Ground checks, bounds and input handling run only while the player is alive and the game
        // is not over.
        if(isDead == false && isGameOver == false){
            checkIfInAir();
            checkBound();
            if(isInAir){
                animator.SetBool("isInAir", true);
            }else{
                animator.SetBool("isInAir", false);
            }
            // Each direction flag is set only while the other is false. If d is held first and a
            // is pressed too, right keeps priority until d is released.
            if(Input.GetKey("d") && movingLeft == false){
                movingRight = true;
            }else{
                movingRight = false;
            }
            if(Input.GetKey("a") && movingRight == false){
                movingLeft = true;
            }else{
                movingLeft = false;
            }
            if(movingLeft == false && movingRight == false){
                animator.SetBool("run", false);
            }

            // Jumping needs ground contact, and GetKeyDown limits it to one request per press.
            if(Input.GetKeyDown("space") && isInAir == false){
                jumpTrigger = true;
            }

            // Holding s in the air adds the extra downward sinkSpeed force in FixedUpdate.
            if(isInAir == true && Input.GetKey("s")){
                isSinking = true;
            }else{
                isSinking = false;
            }

            if(Input.GetKeyDown(KeyCode.Mouse0) && isAttacking == false){
                attack();
            }
            // A swing ends on the first frame after attackDuration has passed. For example, a
            // start at 10.0 with a duration of 0.4 hides the sword collider just after 10.4.
            if(isAttacking && (lastAttackStart + attackDuration) < Time.time){
                isAttacking = false;
                swordCollider.SetActive(false);
            }


            if(transform.position.y < lowerBound){
                die();
            }
        }
    }


    /// <summary>
    /// Above speedLimit the x velocity is set back to the limit. Otherwise force is added, so speed
    /// can overshoot by one step before the next clamp. The scale sign sets which way the sprite
    /// faces.
    /// </summary>
    public void moveRight(){
        if(playerRB.velocity.x > speedLimit){
            playerRB.velocity = new Vector2(speedLimit, playerRB.velocity.y);
        }else{
            playerRB.AddForce(new Vector2(speed,0));
        }
        
        //Animator says if moving then animate, otherwise stop animation.
        animator.SetBool("run", true);
        gameObject.transform.localScale = new Vector2(85,85);//flips the sprite
    }

    public void moveLeft(){
        if(playerRB.velocity.x < -speedLimit){
            playerRB.velocity = new Vector2(-speedLimit, playerRB.velocity.y);
        }else{
            playerRB.AddForce(new Vector2(-speed,0));
        }
        animator.SetBool("run", true);
        gameObject.transform.localScale = new Vector2(-85,85);//flips the sprite
    }

    /// <summary>
    /// Pushes against motion with frict while |x velocity| is above 1, then zeroes x velocity
    /// inside [-1, 1] so the player stops instead of drifting. y velocity is left alone.
    /// </summary>
    public void slowDown(){
        if(playerRB.velocity.x > 1){
            playerRB.AddForce(new Vector2(-frict,0));
        }else if(playerRB.velocity.x < -1){
            playerRB.AddForce(new Vector2(frict,0));
        }else{
            playerRB.velocity = new Vector2(0, playerRB.velocity.y);
        }
    }

    public void jump(){
        playerRB.AddForce(new Vector2(0, jumpForce));
        playerAudio.PlayOneShot(jumpSound);
    }

    public void sink(){
        playerRB.AddForce(new Vector2(0, -sinkSpeed));
    }

    /// <summary>
    /// Counts as airborne whenever the feet box is not touching the collider of the object named
    /// Ground. Standing on anything else still counts as in the air.
    /// </summary>
    public void checkIfInAir(){
        if(feetCollider.IsTouching(GameObject.Find("Ground").GetComponent<Collider2D>())){
            isInAir = false;
        }else{
            isInAir = true;
        }
    }

    //Left-bound for camera scrolling
    public void checkBound(){
        if(transform.position.x < leftBound){
            transform.position = new Vector2(leftBound, transform.position.y);
        }
    }

    public void attack(){
        animator.SetTrigger("attack");
        playerAudio.PlayOneShot(swordSwingSound);
        lastAttackStart = Time.time;
        isAttacking = true;
        swordCollider.SetActive(true);
    }

    /// <summary>
    /// Touching a Chest-tagged object wins only after the key pickup has set hasKey.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D other) {
        if(other.gameObject.CompareTag("Chest") && hasKey == true){
            gameManager.playerWon();
        }
    }

    /// <summary>
    /// Hides the heart that matches the current health, then decrements it. For example, health 3
    /// hides Heart3 and leaves 2, and health 1 hides Heart1 and calls die.
    /// </summary>
    public void takeHit(){
        playerAudio.PlayOneShot(takeDamageSound);
        test = true;
        if(health == 5){
            GameObject.Find("Heart5").SetActive(false);
        }else if(health == 4){
            
            GameObject.Find("Heart4").SetActive(false);
        }else if(health == 3){
            GameObject.Find("Heart3").SetActive(false);
        }else if(health == 2){
            GameObject.Find("Heart2").SetActive(false);
        }else if(health == 1){
            GameObject.Find("Heart1").SetActive(false);
            die();
        }
        health--;
    }

    public void die(){
        playerAudio.PlayOneShot(deathSound);
        // playerLost also sets time scale to 0, pausing the game.
        gameManager.playerLost();
        
    }

    public void skill(){
        animator.SetTrigger("skill");
    }
}
