/*
 * Looks up the skin model's tail child and its Animation only on first use and caches them. Later
 * calls to tailSetActive and playBottomAnim reuse those references.
 */
using UnityEngine;

/// <summary>
/// One ball skin's model: its tail and its bounce animation.
/// </summary>
public class OS_Ball : MonoBehaviour
{
    GameObject _tail;
    GameObject tail
    {
        get
        {
            if (_tail == null)
            {
                // Throws if the model has no child named tail, because Find then returns null
                // before .gameObject is read.
                _tail = transform.Find("tail").gameObject;
            }
            return _tail;
        }
    }

    Animation _anim;
    Animation anim
    {
        get
        {
            if (_anim == null)
            {
                _anim = transform.GetComponent<Animation>();
            }
            return _anim;
        }
    }

    public void tailSetActive(bool isShow)
    {
        tail.SetActive(isShow);
    }

    public void playBottomAnim()
    {
        anim.Play();
    }
}
