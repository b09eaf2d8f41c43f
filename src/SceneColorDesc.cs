/*
 * Scene colour row: id, texture name and integer R, G and B values.
 */
using UnityEngine;

public struct SceneColorDesc
{
    public int ID;
    public string texture;
    public int R;
    public int G;
    public int B;
}
