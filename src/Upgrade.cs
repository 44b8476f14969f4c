/*
 * Holds one purchasable upgrade's name, description, price, icon and id, and orders upgrades by
 * price.
 */
using UnityEngine;
using AnimationOrTween;
using System;
using Constants;

public class Upgrade : IComparable<Upgrade>
{
	public string name;

	public string desc;

	public int price;

    public string icon;

    public int id;

    public Upgrade(string paramName, string paramDesc, int paramPrice, string paramIcon, int paramId)
	{
		name = paramName;
		desc = paramDesc;
		price = paramPrice;
        icon = paramIcon;
        id = paramId;
	}

    public int CompareTo(Upgrade other)
    {
        // Ascending by price, so sorting places the cheapest upgrade first.
        return price.CompareTo(other.price);
    }
}
