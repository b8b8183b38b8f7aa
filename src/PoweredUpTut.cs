/*
 * When the powered-up object's trigger touches something, a CoinBox, or failing that a BasicBox,
 * is destructed, and a SamuraiKiller is killed.
 */
using UnityEngine;

public class PoweredUpTut : MonoBehaviour
{
    //Ako igrac powereUp objekat dotakne unisti pozadinske objekte 
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.GetComponent<CoinBox>())
        {
            collision.gameObject.GetComponent<CoinBox>().Destruct();
        }
        else if (collision.gameObject.GetComponent<BasicBox>())
        {
            collision.gameObject.GetComponent<BasicBox>().Destruct();
            
        }
        // This is a separate if, not an else-if, so an object holding a box and a SamuraiKiller
        // gets both calls.
        if (collision.gameObject.GetComponent<SamuraiKiller>())
        {
            collision.gameObject.GetComponent<SamuraiKiller>().Kill();
            
        }
        
    }
}
