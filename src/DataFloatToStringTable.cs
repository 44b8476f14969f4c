////////////////////////////////////////////////////////////////////////

using UnityEngine;
using System.Collections.Generic;

////////////////////////////////////////////////////////////////////////
public class DataFloatToStringTable : ScriptableObject
{
    /// <summary>
    /// Scanned in order, so thresholds should ascend. At least one entry is needed for the
    /// fallback.
    /// </summary>
    [SerializeField] protected List<DataFloatToString> Table;

    /// <summary>
    /// Returns the string of the first entry with val &lt;= threshold. Values beyond all thresholds
    /// log a warning and reuse the last entry.
    /// </summary>
    public string GetStringForValue(float val)
    {
        for (int i = 0; i < Table.Count; ++i)
        {
            if ( val <= Table[i].ValueThreshold)
            {
                return Table[i].StringValue;
            }
        }
        TPDebug.LogWarning(string.Format("No entry found for value '{0}' => using the last value of the list.",val),this);
        return Table[Table.Count-1].StringValue;
    }
}
