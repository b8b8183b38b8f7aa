using UnityEngine;

/// <summary>
/// Slice hitbox; EndSlice and PlaySound are called from animation events.
/// </summary>
public class SliceControlTut : MonoBehaviour
{
    //Kraj animacije sa rezanjem
    public void EndSlice()
    {
        gameObject.SetActive(false);
    }
    //Sa animacijom odigraj zvuk
    public void PlaySound()
    {
        AudioManager.inst.Play("Slice");
    }
    //Ako je rez dotakao pozadinski objekat pozovi metodu destroy
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Same box priority as PoweredUpTut: a coin box first, else a basic box, and SamuraiKiller
        // is always checked.
        if(collision.gameObject.GetComponent<CoinBox>())
        {
            collision.gameObject.GetComponent<CoinBox>().Destruct();
        }
        else if(collision.gameObject.GetComponent<BasicBox>())
        {
            collision.gameObject.GetComponent<BasicBox>().Destruct();
        }
        if (collision.gameObject.GetComponent<SamuraiKiller>())
        {
            collision.gameObject.GetComponent<SamuraiKiller>().Kill();
        }

    }
   
}
