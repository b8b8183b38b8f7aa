/*
 * Draws the level map from saved progress. Each stored value picks a medal sprite for the button
 * at the same position, and the first button past the stored levels gets the next-level sprite.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MapControl : MonoBehaviour
{
    public GameObject mapFader;
    public List<Sprite> medals;
    public List<GameObject> buttons;
    public Sprite nextLevel;

    public void Deactivate()
    {
        mapFader.SetActive(false);
        gameObject.SetActive(false);
    }

    void Start()
    {
        int i = 0;
        foreach (int progress in XMLManager.ins.le.Passed)
        {
            // A stored value of 1 to 3 maps to medals[0] to medals[2]; 0 or anything past the
            // list's size would fall outside it.
            buttons[i].GetComponent<Image>().sprite = medals[progress - 1];
            i++;
        }
        // With 4 levels stored, buttons[4] is marked as next, provided that many buttons exist.
        if (i < buttons.Count)
        {
            buttons[i].GetComponent<Image>().sprite = nextLevel;
        }
    }
}
