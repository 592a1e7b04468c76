using UnityEngine;

/// <summary>
/// Shielded boss: blocks while idle and only takes damage mid-attack; each attack is two timed
/// swings with separate hitboxes.
/// </summary>
public class SkeletonController : MonoBehaviour
{
    //health points of this entity
    private int health = 3;

    //sound effects
    private AudioSource sharedAudio;
    public AudioClip swordSwing;
    public AudioClip shieldBlock;
    public AudioClip takeHitSound;
    public AudioClip death;

    //how close the player must be for this entitiy to attack (which is determined by whether the player is within the swing distance)
    public float swingDistance;
    //how often the attack occurs 
    public float attackFreq;

    //when the skeleton attacked last
    private float lastAttackStart;
    
    //time it takes to charge up the first blow
    public float attackOneWindUp;
    //time it takes ot charge up the second
    public float attackTwoWindUp;
    //are we attacking?
    public bool isAttacking;

    //how long the first hit takes to recover from before the second attack can start
    public float attackOneDuration;
    //how long the second attack takes to recover from
    public float attackTwoDuration;

    //the animator of this entity (skeleton)
    Animator skeletonAnimator;

    //the player!
    private GameObject player;
    
    //each attack has a collider
    public GameObject attackOneCollider;
    public GameObject attackTwoCollider;

    public bool test;
    private bool hasSwungFirst;
    private bool hasSwungSecond;
    private bool isDead;

    void Start()
    {
        //set up sound 
        sharedAudio = GameObject.Find("SharedAudio").GetComponent<AudioSource>();
        isAttacking = false;
        player = GameObject.Find("Player");

        skeletonAnimator = GetComponent<Animator>();
        
    }
    // Update is called once per frame
    void Update()
    {
        //if we're close enough to the player and we haven't attacked in a while, attack (we only are allowed one attack
        //per seconds) -- attack freq
        if(Vector2.Distance(transform.position, player.transform.position) < swingDistance && lastAttackStart + attackFreq < Time.time && isDead == false){
            attack();
        }

        //the first attack is charged and they haven't attacked in a while, then we can set the attack one collider to active
        if(isAttacking == true && lastAttackStart + attackOneWindUp < Time.time && isDead == false){
            attackOneCollider.SetActive(true);
            
            //and play the swing sound for the first time
            if(hasSwungFirst == false){
                sharedAudio.PlayOneShot(swordSwing);
                hasSwungFirst = true;
            }
        }

        //when the first hit has been recovered from, we need to set the attack one collider back to inactive
        if(isAttacking == true && lastAttackStart + attackOneDuration < Time.time){
            attackOneCollider.SetActive(false);
        }

        //if were attacking and the second wind up is facilitated, then we can activate the second collider
        if(isAttacking == true && lastAttackStart + attackTwoWindUp < Time.time && isDead == false){
            attackTwoCollider.SetActive(true);
            
            //and play the second sound for the first time
            if(hasSwungSecond == false){
                sharedAudio.PlayOneShot(swordSwing);
                hasSwungSecond = true;
            }
        }

        //when we've hit our second attack, we can set the collider to inactive and this entity is no longer attacking
        if(isAttacking == true && lastAttackStart + attackTwoDuration < Time.time){
            attackTwoCollider.SetActive(false);
            isAttacking = false;
        }
    }

    public void takeHit(int damage){
        // Damage only lands while attacking; otherwise the shield blocks.
        if(isAttacking == true){
                takeDamage(damage);
            }else{
                block();
            }
    }
    
    //the damage source is a non-charged player attack, so if its not attacking, can't do damage! but still play hit sound
    private void takeDamage(int damage){
        sharedAudio.PlayOneShot(takeHitSound);
        // Taking damage ends the vulnerable window at once, and the swing with it.
        isAttacking = false;
        attackOneCollider.SetActive(false);
        attackTwoCollider.SetActive(false);
        if(health == 3){
            GameObject.Find("Pot3").SetActive(false);
        }else if(health == 2){
            GameObject.Find("Pot2").SetActive(false);
        }else if(health == 1){
            GameObject.Find("Pot1").SetActive(false);
            die();
            // Returning skips the decrement and the isHit trigger, so the death trigger stands and
            // health stays 1.
            return;
        }
        health--;
        //if it was the charged attack, they'll hit twice
        if(damage == 2){
            takeDamage(1);
        }else{
            skeletonAnimator.SetTrigger("isHit");
        }
        
    }

    //block animation and sounds
    private void block(){
        skeletonAnimator.SetTrigger("blocked");
        sharedAudio.PlayOneShot(shieldBlock);
    }

    //die and disable our collider
    public void die(){
        skeletonAnimator.SetTrigger("isDead");
        sharedAudio.PlayOneShot(death);
        isDead = true;
        // Only the body collider is disabled; isDead stops new attacks and wind-ups in Update.
        GetComponent<BoxCollider2D>().enabled = false;
    }

    //pretty straightforward, resets which whack has been played, set the attacking booleans
    //set attack timers and stop the colliders just in case
    public void attack(){
        
        // Reset so each swing sound plays once per attack.
        hasSwungFirst = false;
        hasSwungSecond = false;
        lastAttackStart = Time.time;
        isAttacking = true;
        skeletonAnimator.SetTrigger("attack");
        // Clears hitboxes left on from an earlier swing before the new timeline starts.
        attackOneCollider.SetActive(false);
        attackTwoCollider.SetActive(false);
    }
}
