/*
 * Hides its own panel, or plays the panel Animator's "No" trigger.
 */
using UnityEngine;

public class ResetGamePanelCntrl : MonoBehaviour
{
    public void Deactivate()
    {
        this.gameObject.SetActive(false);
    }

    public void No()
    {
        this.gameObject.GetComponent<Animator>().SetTrigger("No");
    }

}
