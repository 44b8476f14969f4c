////////////////////////////////////////////////////////////////////////

using UnityEngine;
using System;

////////////////////////////////////////////////////////////////////////
[Serializable]
public class DataResource
{
    public string ID;
    public string DisplayName;

    [SerializeField] protected int _quantity;

    public event Constants.IntDelegate OnQuantityChanged;

    /// <summary>
    /// Setting it tells every listener the new quantity.
    /// </summary>
    public int Quantity
    {
        get { return _quantity; }
        set
        {
            _quantity = value;
            if (OnQuantityChanged != null)
            { OnQuantityChanged(_quantity); }
        }
    }
}
