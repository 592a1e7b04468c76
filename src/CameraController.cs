/*
 * Keeps the camera following the player horizontally inside one level stretch. Between two x
 * anchors it tracks the player's x plus an offset, and past either anchor it snaps to a fixed
 * start or end position set up in Start.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    Vector3 startPos;
    Vector3 endPos;
    GameObject player;
    public float startAnchorPoint;
    public float endAnchorPoint;
    public float offset;
    public float levelDistance;
    // Start is called before the first frame update
    void Start()
    {
        startPos = transform.position;
        // The end position is the start position moved right by levelDistance, keeping the same y
        // and z.
        endPos = new Vector3(startPos.x + levelDistance, startPos.y, startPos.z);
        player = GameObject.Find("Player");
    }

    // Update is called once per frame
    void Update()
    {
        // When the player is exactly on an anchor value, no branch matches and the camera stays
        // where it was.
        if(player.transform.position.x > startAnchorPoint && player.transform.position.x < endAnchorPoint){
            moveCamera();
        }
        else if(player.transform.position.x < startAnchorPoint){
            transform.position = startPos;
        }
        else if(player.transform.position.x > endAnchorPoint){
            transform.position = endPos;
        }
    }

    public void moveCamera(){
        transform.position = new Vector3(player.transform.position.x + offset, 0, transform.position.z);
    }
}
