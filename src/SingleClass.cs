using UnityEngine;

/// <summary>
/// Scene singleton. Interface is the scene's T when there is one, otherwise a new GameObject that
/// carries T.
/// </summary>
public class SingleClass<T> : MonoBehaviour where T : MonoBehaviour
{
    static T _interface = null;
    public static T Interface
    {
        get
        {
            if (_interface == null)
            {
                _interface = FindObjectOfType<T>();
                if (_interface == null)
                {
                    _interface = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            return _interface;
        }
    }
}
