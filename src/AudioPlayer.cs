using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The game's one sound player: made on first use and kept across scene loads. Each clip plays on a
/// free source of its own, so sounds may overlap, and each source remembers the owner that played it.
/// </summary>
public class AudioPlayer : MonoBehaviour
{
    private static AudioPlayer instance;

    private Dictionary<AudioSource, MonoBehaviour> owners = new Dictionary<AudioSource, MonoBehaviour>();

    public static AudioPlayer GetInstance()
    {
        if (instance == null)
        {
            GameObject go = new GameObject("AudioPlayer");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<AudioPlayer>();
        }
        return instance;
    }

    /// <summary>
    /// length is how long the clip plays, -1 for the whole clip; startTime is the delay in seconds
    /// before it starts. The delay runs on the owner, so it ends with the owner.
    /// </summary>
    public void PlayAudio(MonoBehaviour owner, AudioClip clip, float length = -1, float startTime = 0, float volume = 1)
    {
        owner.StartCoroutine(_PlayAudio(owner, clip, length, startTime, volume));
    }

    IEnumerator _PlayAudio(MonoBehaviour owner, AudioClip clip, float length, float startTime, float volume)
    {
        if (startTime > 0)
        {
            yield return new WaitForSeconds(startTime);
        }

        AudioSource source = GetFreeSource();
        owners[source] = owner;
        source.clip = clip;
        source.loop = false;
        source.volume = volume;
        source.Play();

        if (length > 0)
        {
            yield return new WaitForSeconds(length);
            if (owners[source] == owner && source.clip == clip)
            {
                source.Stop();
            }
        }
    }

    AudioSource GetFreeSource()
    {
        foreach (AudioSource source in owners.Keys)
        {
            if (!source.isPlaying)
            {
                return source;
            }
        }
        return gameObject.AddComponent<AudioSource>();
    }

    /// <summary>
    /// Stops every clip that this owner plays.
    /// </summary>
    public void StopAudio(MonoBehaviour owner)
    {
        foreach (KeyValuePair<AudioSource, MonoBehaviour> pair in owners)
        {
            if (pair.Value == owner)
            {
                pair.Key.Stop();
            }
        }
    }
}
