/*
 * When the player enters this trigger, it pushes them up and to the right with AddForce of (2000,
 * 1000). It also spawns the door-break effect offset by (2, −5) from the launcher.
 */
using UnityEngine;

public class Launcher : MonoBehaviour
{
    public GameObject doorBreak;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            collision.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(1, 0.5f) * 2000f);
            Instantiate(doorBreak, transform.position + new Vector3(2, -5, 0), Quaternion.identity);
        }
    }
}
