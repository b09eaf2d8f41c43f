/*
 * Describes one road cell. The constructor looks up its resource in the grid table and derives its
 * size and scale. A length or width of -1 means the table's standard size, and each scale is
 * actual over standard, mapped onto X or Z by direction. SetPositon later sets the position, which
 * position() and the GetPos accessors read.
 */
using Game;
using UnityEngine;

public class MapGrid
{
    public int index;
    public readonly int groupId;
    public readonly int innerIndex;

    public int gridIndex;
    public E_MapGridDir dir;
    public E_MapGridAligne aligne;

    public int resId;
    public string name;
    public float width;
    public float height;
    public float length;
    public float standLength;
    public float standWidth;

    public float scaleLength;
    public float scaleWidth;
    public float scaleX;
    public float scaleZ;

    public float liftHeight;

    public Transform roadTrans;

    Vector3 _basePos;

    /// <summary>
    /// Stays at the origin until SetPositon is called; position() returns a copy because Vector3 is
    /// a struct.
    /// </summary>
    Vector3 _position = new Vector3();

    public MapGrid(int index, int groupId, int innerIndex, int gridIndex, int resId, E_MapGridDir dir, float width, float length = -1, float height = 0, E_MapGridAligne aligne = E_MapGridAligne.Left, float liftHeight = 0)
    {
        this.index = index;

        this.groupId = groupId;
        this.innerIndex = innerIndex;

        this.gridIndex = gridIndex;
        this.dir = dir;
        this.aligne = aligne;

        this.resId = resId;

        var gridDesc = Game.TableMgr.GetInstance().GetGridResDesc(resId);
        this.name = gridDesc.name;
        this.standLength = gridDesc.length;
        this.standWidth = gridDesc.width;

        this.length = length == -1 ? standLength : length;
        this.width = width == -1 ? standWidth : width;

        // For example, with a standard length of 10, a length of -1 gives 10 and a scale of 1,
        // while a length of 25 gives 2.5. A standard size of 0 yields infinity or NaN rather than
        // an exception.
        this.scaleLength = this.length / standLength;
        this.scaleWidth = this.width / standWidth;

        // For Right, length scales Z and width scales X; every other direction maps length to X.
        if (this.dir == E_MapGridDir.Right)
        {
            this.scaleZ = this.scaleLength;
            this.scaleX = this.scaleWidth;
        }
        else
        {
            this.scaleX = this.scaleLength;
            this.scaleZ = this.scaleWidth;
        }

        // A height of -1 is stored as 0.
        this.height = height != -1 ? height : 0;
        this.liftHeight = liftHeight;
    }

    public void SetPositon(float x, float z, float height = -1)
    {
        _position.x = x;

        _position.z = z;

        _position.y = this.height != -1 ? this.height : height;
    }

    public float GetPosX()
    {
        return _position.x;
    }

    public float GetPosZ()
    {
        return _position.z;
    }

    public Vector3 position()
    {
        return _position;
    }
}
