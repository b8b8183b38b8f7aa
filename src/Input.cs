using UnityEngine;
using UnityEngine.EventSystems;

public class Input : MonoBehaviour
{
    /// <summary>
    /// A point far outside any screen, used as the mouse position while input is blocked.
    /// </summary>
    static Vector3 outsite = new Vector3(-55555, 555555, 55555);
    static EventSystem last;
    public static Vector3 acceleration;
    public static Vector3 mousePosition;
    public static bool overRideNeeded = false; // this is for overRiding buttons that are pressed on top of the UI
    public static Touch[] touches;
    public static int touchCount = 0;
    public static bool multiTouchEnabled;
    public static bool simulateMouseWithTouches;
    public static DeviceOrientation deviceOrientation;




    void Awake()
    {
        // Read once on Awake, not refreshed each frame.
        multiTouchEnabled = UnityEngine.Input.multiTouchEnabled;
    }

    // Update is called once per frame
    void Update()
    {
        mousePosition = UnityEngine.Input.mousePosition;
        deviceOrientation = UnityEngine.Input.deviceOrientation;
        acceleration = UnityEngine.Input.acceleration;
        // While blocked, touches is null rather than empty, so callers should go by touchCount.
        if (overRideNeeded)
        {
            touchCount = 0;
            touches = null;
            mousePosition = outsite;
        }
        else
        {
            touchCount = UnityEngine.Input.touchCount;
            touches = UnityEngine.Input.touches;
        }
    }

    public static void TurnOffUserInteraction() //only needed for a special case where want to override clicks that were on the UI
    {
        // The EventSystem is remembered so the matching turn-on call can re-enable it.
        last = EventSystem.current;
        if (last)
        {
            EventSystem.current.enabled = false;
        }

        // The flag is set even when no EventSystem exists, so key and touch queries are blocked
        // either way.
        overRideNeeded = true;
    }
    public static void TurnOnUserInteraction()
    {
        // Calling this without an earlier turn-off does nothing.
        if (overRideNeeded)
        {
            if (last != null)
            {
                last.enabled = true;
                // Also restores it as current in case another system took that role meanwhile.
                EventSystem.current = last;
            }
            overRideNeeded = false;
        }
    }

    public static bool GetKeyUp(KeyCode key)
    {
        if (!overRideNeeded)
        {
            return UnityEngine.Input.GetKeyUp(key);
        }
        return false;
    }

    public static bool GetKey(KeyCode key)
    {
        if (!overRideNeeded)
        {
            return UnityEngine.Input.GetKey(key);
        }
        return false;
    }

    public static bool GetKeyDown(KeyCode key)
    {
        if (!overRideNeeded)
        {
            return UnityEngine.Input.GetKeyDown(key);
        }
        return false;
    }

    public static bool GetMouseButton(int key)
    {
        if (!overRideNeeded)
        {
            return UnityEngine.Input.GetMouseButton(key);
        }
        return false;
    }

    public static bool GetMouseButtonUp(int key)
    {
        if (!overRideNeeded)
        {
            return UnityEngine.Input.GetMouseButtonUp(key);
        }
        return false;
    }

    public static bool GetMouseButtonDown(int key)
    {
        if (!overRideNeeded)
        {
            return UnityEngine.Input.GetMouseButtonDown(key);
        }
        return false;
    }

    public static Touch GetTouch(int i)
    {
        if (overRideNeeded)
        {
            // A default Touch stands in for any index while blocked.
            return new Touch();
        }
        return UnityEngine.Input.GetTouch(i);
    }
}
