/*
 * Pause-menu hooks: one hides this menu, the other sets time back to normal speed.
 */
using UnityEngine;

public class PauseMenuController : MonoBehaviour
{
    public void Disable()
    {
        gameObject.SetActive(false);
    }

    public void TimeScaleSetting()
    {
        Time.timeScale = 1;
    }
}
