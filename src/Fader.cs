using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Hides itself once the Image alpha is exactly 0, such as when a fade finishes.
/// </summary>
public class Fader : MonoBehaviour
{
    private float a;
    // Update is called once per frame
    void Update()
    {
        a = gameObject.GetComponent<Image>().color.a;
        if (a == 0)
        {
            gameObject.SetActive(false);
        }
    }
}
