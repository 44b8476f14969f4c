////////////////////////////////////////////////////////////////////////

using UnityEngine;
using System;

////////////////////////////////////////////////////////////////////////
[Serializable]
public class DataFloatToString
{
    /// <summary>
    /// Inclusive upper bound; StringValue is returned for inputs up to it that earlier entries
    /// miss.
    /// </summary>
    public float ValueThreshold = 1f;
    public string StringValue = "TmpString";
}
