/*
 * A sound singleton that plays looping music and one-shot effects by clip name. OnAwake builds a
 * name-to-clip table and a pool of ten inactive AudioSources cloned from sfxSourceTemplate.
 * PlaySFX takes a source from the pool and plays the clip. A coroutine returns the source to the
 * pool once the clip's length has passed. Because OnAwake fills the table, Start can play "bgm"
 * right away.
 */
using System.Collections;
using System.Collections.Generic;
using Base.Singleton;
using UnityEngine;

public class SoundManager : Singleton<SoundManager>
{
    [SerializeField] private AudioSource musicSource;
    [SerializeField] private AudioSource sfxSourceTemplate;
    [SerializeField] private List<AudioClip> audioClips;

    private Dictionary<string, AudioClip> soundLibrary;
    private Queue<AudioSource> sfxPool;
    private int initialPoolSize = 10;

    protected override void OnAwake()
    {
        soundLibrary = new Dictionary<string, AudioClip>();
        sfxPool = new Queue<AudioSource>();

        InitializePool();
        LoadSoundsFromList();
    }

    void Start()
    {
        PlayMusic("bgm");
    }

    void InitializePool()
    {
        for (int i = 0; i < initialPoolSize; i++)
        {
            AudioSource newSource = Instantiate(sfxSourceTemplate, transform);
            newSource.gameObject.SetActive(false);
            sfxPool.Enqueue(newSource);
        }
    }

    void LoadSoundsFromList()
    {
        foreach (var clip in audioClips)
        {
            // Null entries are skipped. When two clips share a name, only the first one counts.
            if (clip != null && !soundLibrary.ContainsKey(clip.name))
            {
                soundLibrary.Add(clip.name, clip);
            }
        }
    }

    public void PlayMusic(string clipName, bool loop = true)
    {
        if (soundLibrary.TryGetValue(clipName, out AudioClip clip))
        {
            musicSource.clip = clip;
            musicSource.loop = loop;
            musicSource.Play();
        }
        else
        {
            Debug.LogWarning("Music clip not found: " + clipName);
        }
    }

    public void StopMusic()
    {
        musicSource.Stop();
    }

    public void PlaySFX(string clipName, float volume = 1f)
    {
        if (!soundLibrary.TryGetValue(clipName, out AudioClip clip))
        {
            Debug.LogWarning("SFX clip not found: " + clipName);
            return;
        }

        // When no source is free, a new one is made. It is queued too when it finishes, so the
        // pool grows.
        AudioSource source = GetAudioSourceFromPool();
        source.clip = clip;
        source.volume = volume;
        source.Play();

        StartCoroutine(ReturnToPoolAfterPlay(source));
    }

    IEnumerator ReturnToPoolAfterPlay(AudioSource source)
    {
        // WaitForSeconds uses scaled time, so changing Time.timeScale moves the return earlier or
        // later.
        yield return new WaitForSeconds(source.clip.length);

        source.Stop();
        source.gameObject.SetActive(false);
        sfxPool.Enqueue(source);
    }

    AudioSource GetAudioSourceFromPool()
    {
        if (sfxPool.Count > 0)
        {
            AudioSource source = sfxPool.Dequeue();
            source.gameObject.SetActive(true);
            return source;
        }

        return Instantiate(sfxSourceTemplate, transform);
    }
}
