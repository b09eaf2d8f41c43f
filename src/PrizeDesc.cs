/*
 * Row of prize data: id, type, amount, draw weight, icon and text.
 */
using UnityEngine;

public struct PrizeDesc
{
    public int ID;
    public int type;
    public int num;
    public int weight;
    public string icon;
    public string text;
}
