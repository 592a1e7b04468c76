using UnityEngine;

public class CoinController : MonoBehaviour
{
    CapsuleCollider2D coinCollider;
    GameManager gameManager;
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
            if(collision.gameObject.CompareTag("Player"))
                Destroy(gameObject);
        
    }

    /// <summary>
    /// The coin is counted when destroyed, so any destruction of this object adds one.
    /// </summary>
    private void OnDestroy() {
        gameManager.addCoin();
    }
}
