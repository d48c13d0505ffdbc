/*
 * Persistent audio singleton with one AudioSource for looping background music and one on a child
 * "SoundAudio" for one-shot effects. Clips load from Resources under "Music/", and a missing clip
 * is silently skipped. PlayMusic() picks a random track, then schedules itself again after that
 * clip's length, so the tracks keep cycling. GameManager sets the starting volumes from
 * PlayerPrefs, and RefreshVolume re-reads them later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Audio Manager
/// </summary>
public class MusicManager : MonoBehaviour
{
    private static MusicManager instance;
    private AudioSource musicAudio;
    private AudioSource soundAudio;

    /// <summary>
    /// Singleton instance
    /// </summary>
    public static MusicManager Instance
    {
        get
        {
            if (instance == null)
            {
                // Awake runs inside AddComponent, so the new object is marked DontDestroyOnLoad
                // straight away.
                instance = new GameObject("MusicManager").AddComponent<MusicManager>();
            }
            return instance;
        }
    }
    /// <summary>
    /// Awake
    /// </summary>
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Background music AudioSource
    /// </summary>
    public AudioSource MusicAudio
    {
        get
        {
            if (musicAudio == null)
            {
                musicAudio = gameObject.AddComponent<AudioSource>();
                musicAudio.playOnAwake = false;
            }
            return musicAudio;
        }
    }

    /// <summary>
    /// Sound effect AudioSource
    /// </summary>
    public AudioSource SoundAudio
    {
        get
        {
            if (soundAudio == null)
            {
                // Creates the "SoundAudio" child on first use when it doesn't exist yet.
                if (transform.Find("SoundAudio") == null)
                {
                    new GameObject("SoundAudio").transform.SetParent(transform);
                }
                if (transform.Find("SoundAudio").GetComponent<AudioSource>() == null)
                {
                    soundAudio = transform.Find("SoundAudio").gameObject.AddComponent<AudioSource>();
                    soundAudio.playOnAwake = false;
                }
            }
            return soundAudio;
        }
    }


    /// <summary>
    /// Sound Effect Playback
    /// </summary>
    /// <param name="_clip"></param>
    public void PlaySound(string _clip)
    {
        AudioClip clip = Resources.Load<AudioClip>("Music/" + _clip);
        if (clip != null)
        {
            SoundAudio.PlayOneShot(clip);
        }
    }


    /// <summary>
    /// Designated music playback
    /// </summary>
    /// <param name="_clip"></param>
    public void PlayMusic(string _clip)
    {
        // Loop is set even when the clip is missing, so whatever clip is already assigned keeps
        // looping.
        MusicAudio.loop = true;
        AudioClip clip = Resources.Load<AudioClip>("Music/" + _clip);
        if (clip != null)
        {
            MusicAudio.clip = clip;
            MusicAudio.Play();
        }
    }

    /// <summary>
    /// Get the current music
    /// </summary>
    public AudioClip GetCurrMusic()
    {
        return MusicAudio.clip;
    }


    /// <summary>
    /// Random music playback
    /// </summary>
    public void PlayMusic()
    {
        // Random.Range with ints excludes the upper bound, so this picks bgm1, bgm2 or bgm3.
        PlayMusic("bgm" + Random.Range(1, 4));
        AudioClip clip = GetCurrMusic();
        if (clip != null)
        {
            // If no clip is loaded, no follow-up is scheduled and the track cycle stops.
            StartCoroutine(IEPlayMusic(clip.length));
        }
    }

    IEnumerator IEPlayMusic(float _second)
    {
        yield return new WaitForSeconds(_second);
        // The next pick is random, so the same track may play again.
        PlayMusic();
    }

    /// <summary>
    /// Refresh volume
    /// </summary>
    public void RefreshVolume()
    {
        SoundAudio.volume = PlayerPrefs.GetFloat(PlayerConfig.SoundVolume);
        MusicAudio.volume = PlayerPrefs.GetFloat(PlayerConfig.MusicVolume);
    }
}
