////////////////////////////////////////////////////////////////////////

using System;

////////////////////////////////////////////////////////////////////////
public static class TPFlagsHelper
{
    public static void SetToZero<T>(ref T flags) where T : struct, Enum
    {
        flags = default(T);
    }

    public static void Set<T>(ref T flags, T flag) where T : struct, Enum
    {
        flags = (T)Enum.ToObject(typeof(T), Convert.ToInt64(flags) | Convert.ToInt64(flag));
    }
}
