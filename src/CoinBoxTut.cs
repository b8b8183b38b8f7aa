using UnityEngine;

/// <summary>
/// The tutorial's coin box: as CoinBox, but the leaving player is the tutorial's.
/// </summary>
public class CoinBoxTut : CoinBox
{
    /// <summary>
    /// On leaving contact, the player's x speed is set to its PlayerControllerTutorial's maxSpeed.
    /// Vertical speed is kept.
    /// </summary>
    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            Vector3 currentVelocity = collision.gameObject.GetComponent<Rigidbody2D>().velocity;

            collision.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector3(collision.gameObject.GetComponent<PlayerControllerTutorial>().maxSpeed, currentVelocity.y, currentVelocity.z);
        }
    }
}
