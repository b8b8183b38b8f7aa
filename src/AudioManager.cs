/*
 * Keeps one persistent audio object that holds an AudioSource for each configured Sound, and
 * plays, stops or checks those sources by name. Sources are added in Awake, so lookups only work
 * after it runs. The musicEnabled flag gates PlayMusic and the soundEnabled flag gates Play. Music
 * and Sound flip those flags, swap the sprite on the button found by tag, and store the choice in
 * PlayerPrefs as 1 for muted and 0 for on.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;


public class AudioManager : MonoBehaviour
{

    public static AudioManager inst;
    public Sound[]  sounds;
    public Sprite soundmute, sound, musicmute, music;
    [HideInInspector]
    public bool musicEnabled, soundEnabled;

    public void Awake()
    {
        // The first instance to wake becomes inst. Any later copy destroys its own GameObject and
        // returns before adding sources, so only one set of AudioSources ever exists.
        if (inst == null)
        {
            inst = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);

        // Both flags start on here. Saved mute choices are applied afterwards by MainMenu.Start.
        musicEnabled = soundEnabled = true;

        // Each Sound gets its own AudioSource on this object, copying the clip, volume, pitch and
        // loop settings once; later edits to a Sound do not reach its source.
        foreach (Sound s in sounds) {
            s.source = gameObject.AddComponent<AudioSource>();
            s.source.clip = s.clip;

            s.source.volume = s.volume;
            s.source.pitch = s.pitch;

            s.source.loop = s.Loop;
        }
    }

    public void PlayMusic(string name) //Use On Music
    {
        // Array.Find returns the first Sound with a matching name, or null, so an unknown name
        // does nothing.
        Sound s = Array.Find(sounds, sound => sound.name == name);
        if(s != null && musicEnabled)
        s.source.Play();
    }

    public void Play(string name)
    {
        Sound s = Array.Find(sounds, sound => sound.name == name);
        if (s != null && soundEnabled)
            s.source.Play();
    }

    public void Stop(string name)
    {
        Sound s = Array.Find(sounds, sound => sound.name == name);
        if (s != null)
            s.source.Stop();
    }

    public bool IsPlaying(string name)
    {
        Sound s = Array.Find(sounds, sound => sound.name == name);
        // Returns false both for an unknown name and for a known sound that is not playing.
        if (s != null && s.source.isPlaying)
        {
            return true;
        }
        return false;
    }



    public void Music() //Button
    {
        if (musicEnabled)
        {
            musicEnabled = false;
            // Stop ignores the flags, so muting music halts a playing "Background" at once.
            inst.Stop("Background");
            GameObject mus = GameObject.FindGameObjectWithTag("MusicBtn");
            mus.GetComponent<Image>().sprite = musicmute;
            PlayerPrefs.SetFloat("MusicMute", 1f);
        }
        else
        {
            musicEnabled = true;
            inst.PlayMusic("Background");
            GameObject mus = GameObject.FindGameObjectWithTag("MusicBtn");
            mus.GetComponent<Image>().sprite = music;
            PlayerPrefs.SetFloat("MusicMute", 0f);
        }
    }

    /// <summary>
    /// Unlike Music, muting here stops nothing already playing; it only blocks later Play calls.
    /// </summary>
    public void Sound() //Button
    {
        if (soundEnabled)
        {
            soundEnabled = false;
            GameObject sou = GameObject.FindGameObjectWithTag("SoundBtn");
            sou.GetComponent<Image>().sprite = soundmute;
            PlayerPrefs.SetFloat("SoundMute", 1f);
        }
        else
        {
            soundEnabled = true;
            GameObject sou = GameObject.FindGameObjectWithTag("SoundBtn");
            sou.GetComponent<Image>().sprite = sound;
            PlayerPrefs.SetFloat("SoundMute", 0f);
        }
    }
}
