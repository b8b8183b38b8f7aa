using UnityEngine;
using UnityEngine.SceneManagement;

public class PlatformReplicator : MonoBehaviour
{
    GameObject player;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
        // Once the player is 20 units past the platform's extent (lossyScale.x * localScale.x),
        // the platform jumps forward by twice that. A Player-tagged object must exist at Start.
        if(player.transform.position.x>transform.position.x+transform.lossyScale.x*transform.localScale.x + 20)
        {
            // Forces z to 0.
            transform.position = new Vector3(transform.position.x + transform.lossyScale.x * transform.localScale.x * 2, transform.position.y, 0);
        }
    }
}
