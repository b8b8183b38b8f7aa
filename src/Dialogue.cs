/*
 * Serializable data for one conversation: a name and its sentences in display order.
 */
using UnityEngine;

[System.Serializable]
public class Dialogue
{
    public string name;
    [TextArea(3,10)]
    public string[] sentences;

}
