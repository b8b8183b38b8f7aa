using UnityEngine;

/// <summary>
/// One named clip with its settings; AudioManager gives it its own AudioSource.
/// </summary>
[System.Serializable]
public class Sound
{
    public string name;
    public AudioClip clip;
    public float volume;
    public float pitch;
    public bool Loop;
    [HideInInspector]
    public AudioSource source;
}
