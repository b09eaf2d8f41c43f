/*
 * Row of free bonus data: id, type, time, weigth, rate, description and hint image and text.
 */
using UnityEngine;

public struct FreeFonusDesc
{
    public int id;
    public int type;
    public int time;
    public int weigth;
    public int rate;
    public string desc;
    public string hintImage;
    public string hintText;
}
