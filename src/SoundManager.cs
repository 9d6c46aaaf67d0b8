/*
 * Loads each clip on its first request and caches it by SoundClip. Effects play with PlayOneShot,
 * so overlapping sounds do not cut each other off.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays sound effects on one AudioSource. The clip of a SoundClip is Resources/Sound/&lt;SoundClip name&gt;.
/// </summary>
public class SoundManager : BaseManage<SoundManager>
{
    AudioSource _audioSource;
    AudioSource audioSource
    {
        get
        {
            if (_audioSource == null)
            {
                GameObject go = new GameObject("SoundManager");
                // The source's object is made on first use and kept across scene loads, so one
                // AudioSource serves every later call.
                GameObject.DontDestroyOnLoad(go);
                _audioSource = go.AddComponent<AudioSource>();
            }
            return _audioSource;
        }
    }

    Dictionary<SoundClip, AudioClip> clipDic;

    SoundManager()
    {
        clipDic = new Dictionary<SoundClip, AudioClip>();
    }

    public void playEffectById(SoundClip id)
    {
        if (!clipDic.ContainsKey(id))
        {
            clipDic.Add(id, Resources.Load<AudioClip>("Sound/" + id));
        }
        audioSource.PlayOneShot(clipDic[id]);
    }
}
