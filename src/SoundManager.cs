using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays sound effects on one AudioSource. An id is a SoundClip value, and its clip is
/// Resources/Sound/&lt;SoundClip name&gt;.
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
                GameObject.DontDestroyOnLoad(go);
                _audioSource = go.AddComponent<AudioSource>();
            }
            return _audioSource;
        }
    }

    Dictionary<int, AudioClip> clipDic;

    SoundManager()
    {
        clipDic = new Dictionary<int, AudioClip>();
    }

    public void playEffectById(int id)
    {
        if (!clipDic.ContainsKey(id))
        {
            clipDic.Add(id, Resources.Load<AudioClip>("Sound/" + (SoundClip)id));
        }
        audioSource.PlayOneShot(clipDic[id]);
    }
}
