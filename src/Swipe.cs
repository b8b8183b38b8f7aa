using UnityEngine;

/// <summary>
/// Follows the left mouse button (a finger on the phone) from press to release. Once the drag
/// passes threshold pixels, SwipeDown or SwipeRight is true for that one frame.
/// </summary>
public class Swipe : MonoBehaviour
{
    public float threshold = 100;
    [HideInInspector]
    public bool SwipeDown, SwipeRight;

    bool dragging;
    Vector3 startPos;

    void Update()
    {
        SwipeDown = SwipeRight = false;
        if (Input.GetMouseButtonDown(0))
        {
            dragging = true;
            startPos = Input.mousePosition;
        }
        else if (!Input.GetMouseButton(0))
        {
            dragging = false;
        }

        if (dragging)
        {
            Vector3 delta = Input.mousePosition - startPos;
            if (delta.magnitude > threshold)
            {
                // One swipe a drag, along its larger axis.
                if (System.Math.Abs(delta.x) > System.Math.Abs(delta.y))
                {
                    SwipeRight = delta.x > 0;
                }
                else
                {
                    SwipeDown = delta.y < 0;
                }
                dragging = false;
            }
        }
    }
}
