/*
 * A wooden box that resets the player's horizontal velocity to PlayerController.maxSpeed when
 * contact ends, keeping vertical speed, and that Destruct replaces with a break effect.
 */
using UnityEngine;

public class BasicBox : MonoBehaviour
{
    public GameObject woodBreakPrefab;

    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            Vector3 currentVelocity = collision.gameObject.GetComponent<Rigidbody2D>().velocity;

            // Only x changes; y and z keep the player's current values.
            collision.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector3(collision.gameObject.GetComponent<PlayerController>().maxSpeed, currentVelocity.y, currentVelocity.z);
        }
    }

    public void Destruct()
    {
        Instantiate(woodBreakPrefab, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }
}
