////////////////////////////////////////////////////////////////////////

using UnityEngine;
using System;

////////////////////////////////////////////////////////////////////////
[Serializable]
public class DataFloatToColor
{
    /// <summary>
    /// Inclusive upper bound of this entry's range. Tables pick the first entry where val &lt;=
    /// ValueThreshold.
    /// </summary>
    public float ValueThreshold = 1f;
    public Color ColorValue = Color.white;
}
