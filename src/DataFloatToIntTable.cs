////////////////////////////////////////////////////////////////////////

using UnityEngine;
using System.Collections.Generic;

////////////////////////////////////////////////////////////////////////
public class DataFloatToIntTable : ScriptableObject
{
    /// <summary>
    /// Scanned in order, so thresholds should ascend. GetIntForValue needs at least one entry for
    /// its fallback.
    /// </summary>
    [SerializeField] protected List<DataFloatToInt> Table;

    /// <summary>
    /// Returns IntValue of the first entry whose threshold is &gt;= val. With thresholds 10, 20,
    /// 30, the value 20 hits the second entry and 31 falls back to the third.
    /// </summary>
    public int GetIntForValue(float val)
    {
        for (int i = 0; i < Table.Count; ++i)
        {
            if ( val <= Table[i].ValueThreshold)
            {
                return Table[i].IntValue;
            }
        }
        TPDebug.LogWarning(string.Format("No entry found for value '{0}' => using the last value of the list.",val),this);
        return Table[Table.Count-1].IntValue;
    }

    /// <summary>
    /// Returns (lower, upper): the previous entry's threshold, or 0 for the first entry, then the
    /// matched threshold. With thresholds 10, 20, 30, val 15 gives (10, 20) and val 5 gives (0,
    /// 10).
    /// </summary>
    public Vector2 GetEncapsulatingThresholdsForValue(float val)
    {
        for (int i = 0; i < Table.Count; ++i)
        {
            if (val <= Table[i].ValueThreshold)
            {
                return new Vector2(i > 0 ? Table[i-1].ValueThreshold : 0f,Table[i].ValueThreshold);
            }
        }
        TPDebug.LogWarning(string.Format("No entry found for value '{0}' => using the last value of the list.",val),this);
        // Past the end, the last two thresholds are returned; with a single entry the lower bound
        // is 0.
        return new Vector2(Table.Count - 2 >= 0 ? Table[Table.Count - 2].ValueThreshold : 0f,Table.Count > 0 ? Table[Table.Count - 1].ValueThreshold : 0f);
    }
}
