using UnityEngine;

/// <summary>
/// Starts its sensei dialogue when the player runs into it. code is the move that the end of the
/// dialogue unlocks (see DialogueManager.StartDialogue).
/// </summary>
public class DialogueTrigger : MonoBehaviour
{
    public Dialogue dialogue;
    public int code;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            // The player waits until EndDialogue turns movement back on.
            PlayerControllerTutorial player = collision.gameObject.GetComponent<PlayerControllerTutorial>();
            player.movingEnabled = false;
            player.rb.velocity = Vector2.zero;

            DialogueManager.ins.activeSensei.SetActive(true);
            DialogueManager.ins.activeDialogueBox.SetActive(true);
            DialogueManager.ins.Continue.SetActive(true);
            DialogueManager.ins.tapAnywhere.SetActive(true);
            DialogueManager.ins.StartDialogue(dialogue, code);
            DialogueManager.ins.DisplayNextSentence();
        }
    }
}
