/*
 * Keeps one persistent audio manager and plays short sound effects by name through
 * clipAudioSource. Awake keeps the first instance across scenes and destroys later ones. Start
 * loads every name in clips from Resources/audio into a dictionary that PlayClip reads, so
 * PlayClip works only after Start has run.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager audioManager;
    public AudioSource bgmAudioSource;
    public AudioSource clipAudioSource;
    public AudioClip countDown;
    public string[] clips = new string[] { "button", "coin", "countdown", "doneit", "error", "freeze", "moretime", "shoot", "staranimation", "timeout", "win"};

    private Dictionary<string, AudioClip> clipDict = new Dictionary<string, AudioClip>();

    public static AudioManager SharedInstance()
    {
        return audioManager;
    }

    void Awake()
    {
        if (audioManager == null)
        {
            audioManager = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (audioManager != this)
        {
            Destroy(gameObject);
            return;
        }
    }

    // Use this for initialization
    void Start()
    {
        foreach (string clip in clips)
        {
            AudioClip audioClip = Resources.Load<AudioClip>("audio/" + clip);
            // Add throws on a name repeated in clips. A resource that is not found is stored as
            // null.
            clipDict.Add(clip, audioClip);
        }
    }

    public static void PlayClip(string clipName)
    {
        // An unknown name throws KeyNotFoundException.
        AudioClip clip = audioManager.clipDict[clipName];
        audioManager.clipAudioSource.PlayOneShot(clip);
    }
}
