using UnityEngine;

/// <summary>
/// Keeps the camera at the player's position plus the offset it had at Start.
/// </summary>
public class Camera_follow : MonoBehaviour
{
    GameObject player;
    Vector3 offset;

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        offset = transform.position - player.transform.position;
    }

    void LateUpdate()
    {
        transform.position = player.transform.position + offset;
    }
}
