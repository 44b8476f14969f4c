////////////////////////////////////////////////////////////////////////

using UnityEngine;

////////////////////////////////////////////////////////////////////////
public class TPSingleton<T> : TPBehavior where T : TPSingleton<T>
{
    private static T _instance;

    protected override void Awake()
    {
        base.Awake();
        _instance = this as T;
    }

    /// <summary>
    /// Returns the scene's instance, looking for it when unset; logs an error when there is none,
    /// unless canBeNull.
    /// </summary>
    public static T Get(bool canBeNull = false)
    {
        if (_instance == null)
        { _instance = FindObjectOfType<T>(); }
        if (_instance == null && !canBeNull)
        { TPDebug.LogError(string.Format("No {0} found in the scene!", typeof(T).Name), null); }
        return _instance;
    }
}
