/*
 * When the player enters the goal trigger, it stops the camera follow, sets the player's gravity
 * to zero and calls UIController.Finish. From then on, Update glides the camera toward the goal at
 * 15 units per second.
 */
using UnityEngine;

public class LevelGoalControl : MonoBehaviour
{
    public GameObject GameUI;
    public bool levelfinished = false;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Player") {
      
            levelfinished = true;
            Camera.main.GetComponent<Camera_follow>().enabled = false;

            collision.gameObject.GetComponent<Rigidbody2D>().gravityScale = 0;

            GameUI.GetComponent<UIController>().Finish();           

        }
    }


    private void Update()
    {
        if (levelfinished)
        {
            // The −50 z keeps the camera in front of the scene while it centres on the goal.
            Camera.main.transform.position = Vector3.MoveTowards(Camera.main.transform.position, transform.position + new Vector3(0, 0, -50), 15 * Time.deltaTime);
        }
    }
}
