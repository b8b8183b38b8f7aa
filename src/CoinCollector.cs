/*
 * When this coin particle system hits the player, it adds one coin to whichever player controller
 * the player has. It then stops emitting, so one hit pays once.
 */
using UnityEngine;

public class CoinCollector : MonoBehaviour
{
    public void OnParticleCollision(GameObject other)
    {
        if (other.tag == "Player")
        {
            if (other.GetComponent<PlayerController>() != null)
            {
                other.GetComponent<PlayerController>().coins++;
            }
            else
            {
                other.GetComponent<PlayerControllerTutorial>().coins++;
            }

            gameObject.GetComponent<ParticleSystem>().Stop();
        }
    }
}
