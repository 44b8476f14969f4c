////////////////////////////////////////////////////////////////////////

using UnityEngine;

////////////////////////////////////////////////////////////////////////
public static class TPDebug
{
    public static void LogError(string message, Object context)
    {
        Debug.LogError(message, context);
    }

    public static void LogWarning(string message, Object context)
    {
        Debug.LogWarning(message, context);
    }
}
