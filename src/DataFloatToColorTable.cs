////////////////////////////////////////////////////////////////////////

using UnityEngine;
using System.Collections.Generic;

////////////////////////////////////////////////////////////////////////
public class DataFloatToColorTable : ScriptableObject
{
    /// <summary>
    /// Scanned in list order, so thresholds should ascend for the first match to be the tightest.
    /// It needs at least one entry, because the fallback reads index Count-1.
    /// </summary>
    [SerializeField] protected List<DataFloatToColor> Table;

    /// <summary>
    /// Returns the color of the first entry whose threshold is at least val. With thresholds 1, 5,
    /// 10, the value 3 gets the second color, and 12 gets the last color after a warning.
    /// </summary>
    public Color GetColorForValue(float val)
    {
        for (int i = 0; i < Table.Count; ++i)
        {
            if ( val <= Table[i].ValueThreshold)
            {
                return Table[i].ColorValue;
            }
        }
        TPDebug.LogWarning(string.Format("No entry found for value '{0}' => using the last value of the list.",val),this);
        return Table[Table.Count-1].ColorValue;
    }

    /// <summary>
    /// Same scan as GetColorForValue but returns the index, and falls back to the last index
    /// without a warning. With an empty table it returns -1.
    /// </summary>
    protected int GetColorIndexForValue(float val)
    {
        for (int i = 0; i < Table.Count; ++i)
        {
            if (val <= Table[i].ValueThreshold)
            {
                return i;
            }
        }
        return Table.Count-1;
    }

    /// <summary>
    /// True for values above the second-to-last threshold, including those past every threshold.
    /// </summary>
    public bool IsLastOfTable(float val)
    {
        return GetColorIndexForValue(val) == (Table.Count-1);
    }

    public bool IsFirstOfTable(float val)
    {
        return GetColorIndexForValue(val) == 0;
    }
}
