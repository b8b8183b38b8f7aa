/*
 * Runs a tutorial conversation. StartDialogue loads the sentences into a queue and stores a move
 * code. Each DisplayNextSentence shows the next sentence. Once the queue is empty, the next call
 * ends the dialogue, hides the prompts, lets the player move again and unlocks the ability named
 * by the code.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogueManager : MonoBehaviour
{
    /// <summary>
    /// Holds the sentences not yet shown, in order.
    /// </summary>
    private Queue<string> sentences;

    public static DialogueManager ins;

    public GameObject Continue, Player, activeSensei, activeDialogueBox, activeText, tapAnywhere;

    int activator;

    private void Awake()
    {
        // Every instance overwrites ins, so the most recently woken manager is the one others
        // reach.
        ins = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // The queue is created here, so StartDialogue must not run before this Start has run.
        sentences = new Queue<string>();
    }

    /// <summary>
    /// code is a move code: 1 jump, 2 double jump, 3 power jump, 4 dash, 5 slice, 6 dive. Other
    /// values only re-enable movement. Any unread sentences are dropped.
    /// </summary>
    public void StartDialogue(Dialogue dialogue, int code)
    {
        Debug.Log("Starting conversation");
        // Kept until EndDialogue, which reads it to choose the unlock.
        activator = code;

        // StartDialogue does not show a sentence; the caller has to call DisplayNextSentence for
        // the first one.
        sentences.Clear();

        foreach (string Sentence in dialogue.sentences)
        {
            sentences.Enqueue(Sentence);
        }
    }

    public void DisplayNextSentence()
    {
        // With three sentences, the fourth call lands here and ends the dialogue.
        if (sentences.Count == 0)
        {
            EndDialogue();
            return;
        }

        string Sentence = sentences.Dequeue();
        activeText.GetComponent<Text>().text = Sentence;

    }

    public void EndDialogue()
    {
        Continue.SetActive(false);
        tapAnywhere.SetActive(false);
        PlayerControllerTutorial player = Player.GetComponent<PlayerControllerTutorial>();

        // Movement comes back whatever the code is; the switch only adds the one matching ability.
        player.movingEnabled = true;
        switch (activator)
        {
            case 1:
                player.canJump = true;
                break;
            case 2:
                player.canDblJump = true;
                break;
            case 3:
                player.canPowerJump = true;
                break;
            case 4:
                player.ableToDash = true;
                // Dash is the only ability that also reveals a UI button.
                player.dashBtn.SetActive(true);
                break;
            case 5:
                player.canSlice = true;
                break;
            case 6:
                player.canDive = true;
                break;
        }

        // The box is optional; a null reference just skips hiding it.
        if (activeDialogueBox != null)
        {
            activeDialogueBox.SetActive(false);
        }
        Debug.Log("End of conversation");
    }
}
