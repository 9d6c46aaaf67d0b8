using System;

/// <summary>
/// Plain singleton for managers. Manage is made once, on first use, with the manager's own
/// non-public constructor.
/// </summary>
public class BaseManage<T> where T : class
{
    static T _manage = null;
    public static T Manage
    {
        get
        {
            if (_manage == null)
            {
                _manage = (T)Activator.CreateInstance(typeof(T), true);
            }
            return _manage;
        }
    }
}
