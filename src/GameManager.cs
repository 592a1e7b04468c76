/*
 * Holds the shared game-over flag, coin count and HUD. The player and enemies poll isGameOver
 * every frame, coins call addCoin on pickup, and playerWon or playerLost end the round by showing
 * a panel.
 */
using UnityEngine;
using UnityEngine.UI;
public class GameManager : MonoBehaviour
{
    AudioSource sharedAudio;
    public AudioClip coinClip;
    public AudioClip playerVictory;
    GameObject player;
    public GameObject gameOverPanel;
    public GameObject victoryPanel;
    GameObject keyImage;
    Text coinText;
    public bool isGameOver;
    public int coinTotal;
    // Start is called before the first frame update
    void Start()
    {
        sharedAudio = GameObject.Find("SharedAudio").GetComponent<AudioSource>();
        // Time scale goes back to 1 here because playerLost sets it to 0. A win does not pause.
        Time.timeScale = 1;
        coinText = GameObject.Find("CoinText").GetComponent<Text>();
        player = GameObject.Find("Player");
        keyImage = GameObject.Find("KeyImage");
        gameOverPanel.SetActive(false);
        keyImage.SetActive(false);

        isGameOver = false;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void playerWon(){
        isGameOver = true;
        victoryPanel.SetActive(true);
        sharedAudio.PlayOneShot(playerVictory);

    }

    public void playerLost(){
        isGameOver = true;
        gameOverPanel.SetActive(true);
        Time.timeScale = 0;
    }

    public void addCoin(){
        sharedAudio.PlayOneShot(coinClip);
        coinTotal++;
        // After the third coin, for example, the label reads X3.
        coinText.text = "X" + coinTotal.ToString();
    }
}
