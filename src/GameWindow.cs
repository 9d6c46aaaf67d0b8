using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Base of every window that WindowManage opens.
/// </summary>
public class GameWindow : MonoBehaviour
{
    /// <summary>
    /// Called once, when WindowManage first creates the window.
    /// </summary>
    public virtual void init()
    {
    }

    /// <summary>
    /// Plays the clip and calls back once it has stopped.
    /// </summary>
    public void playFinishAnimation(Animation anim, string clip, Action callBack)
    {
        anim.Play(clip);
        StartCoroutine(waitFinishAnimation(anim, callBack));
    }

    IEnumerator waitFinishAnimation(Animation anim, Action callBack)
    {
        while (anim.isPlaying)
        {
            yield return null;
        }
        if (callBack != null)
        {
            callBack();
        }
    }
}
