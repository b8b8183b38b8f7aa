/*
 * Drifts the cloud left each physics step in its parent's space. Once its right edge falls more
 * than two orthographicSize left of the camera, the cloud jumps right by five orthographicSize
 * plus the parent's x.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Cloud : MonoBehaviour
{
    public float horizontalSpeed = 0.1f;

    private void FixedUpdate()
    {
        transform.Translate(new Vector3(-horizontalSpeed, 0, 0), transform.parent);
        if (transform.position.x + transform.localScale.x < Camera.main.transform.position.x - Camera.main.orthographicSize * 2)
        {
            transform.position += new Vector3(Camera.main.orthographicSize * 5 + transform.parent.transform.position.x, 0);
        }
    }
}
