/*
 * Describes one map grid piece: resource id, direction, alignment, size, lift height and block.
 */
using UnityEngine;

public struct GridDesc
{
    public int ID;
    public int resId;
    public int dir;
    public int align;
    public int length;
    public int width;
    public int height;
    public float liftHeight;
    public int block;
}
