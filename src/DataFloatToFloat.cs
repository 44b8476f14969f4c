////////////////////////////////////////////////////////////////////////

using UnityEngine;
using System;

////////////////////////////////////////////////////////////////////////
[Serializable]
public class DataFloatToFloat
{
    /// <summary>
    /// Inclusive upper bound; FloatValue is returned for inputs up to it that earlier entries miss.
    /// </summary>
    public float ValueThreshold = 1f;
    public float FloatValue = 0f;
}
