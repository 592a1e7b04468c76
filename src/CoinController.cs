using UnityEngine;

public class CoinController : MonoBehaviour
{
    CapsuleCollider2D coinCollider;
    GameManager gameManager;
    private bool isCollected;
    // Start is called before the first frame update
    void Start()
    {
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        coinCollider = GetComponent<CapsuleCollider2D>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Only objects tagged Player collect the coin.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision) {
            if(collision.gameObject.CompareTag("Player")){
                isCollected = true;
                Destroy(gameObject);
            }
        
    }

    /// <summary>
    /// The coin is counted when destroyed, once the player has touched it; a scene unload also
    /// destroys it, and then adds nothing.
    /// </summary>
    private void OnDestroy() {
        if(isCollected == false){
            return;
        }
        gameManager.addCoin();
    }
}
