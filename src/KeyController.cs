using UnityEngine;

public class KeyController : MonoBehaviour
{
    BoxCollider2D keyCollider;
    public GameObject keyImage;
    private AudioSource sharedAudio;
    public AudioClip keyPickupAudio;
    private bool isPickedUp;
    // Start is called before the first frame update
    void Start()
    {
        sharedAudio = GameObject.Find("SharedAudio").GetComponent<AudioSource>();
        keyCollider = GetComponent<BoxCollider2D>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnTriggerEnter2D(Collider2D collision) {
            if(collision.gameObject.CompareTag("Player")){
                isPickedUp = true;
                Destroy(gameObject);
            }
        
    }

    /// <summary>
    /// Pickup effects run on destroy, once the player has touched the key; a scene unload also
    /// destroys it, and then grants nothing.
    /// </summary>
    private void OnDestroy() {
        if(isPickedUp == false){
            return;
        }
        sharedAudio.PlayOneShot(keyPickupAudio);
        // Controller reads hasKey when touching the chest.
        GameObject.Find("Player").GetComponent<Controller>().hasKey = true;
        keyImage.SetActive(true);
    }
}
