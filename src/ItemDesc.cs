/*
 * Row of item data: id, name, level, description, type, value, price and icon.
 */
using UnityEngine;

public struct ItemDesc
{
    public int ID;
    public string name;
    public int level;
    public string desc;
    public int type;
    public int value;
    public decimal price;
    public string icon;
}
