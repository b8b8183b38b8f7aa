/*
 * Works like the basic wooden box. When the player leaves contact, it sets their horizontal speed
 * to maxSpeed; Destruct also asks GameManager to spawn coins where the box stood.
 */
using UnityEngine;

public class CoinBox : MonoBehaviour
{
    public GameObject woodBreakPrefab;

    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            Vector3 currentVelocity = collision.gameObject.GetComponent<Rigidbody2D>().velocity;

            collision.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector3(collision.gameObject.GetComponent<PlayerController>().maxSpeed, currentVelocity.y, currentVelocity.z);
        }
    }

    public void Destruct()
    {
        Instantiate(woodBreakPrefab, transform.position, Quaternion.identity);
        GameManager.instance.SpawnCoins(transform.position);
        Destroy(gameObject);
    }
}
