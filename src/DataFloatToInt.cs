////////////////////////////////////////////////////////////////////////

using UnityEngine;
using System;

////////////////////////////////////////////////////////////////////////
[Serializable]
public class DataFloatToInt
{
    /// <summary>
    /// Inclusive upper bound; IntValue applies to inputs at or below it that earlier entries miss.
    /// </summary>
    public float ValueThreshold = 1f;
    public int IntValue = 0;
}
