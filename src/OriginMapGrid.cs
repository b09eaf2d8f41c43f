/*
 * A zero-sized grid with every id and lift height at 0, facing the given direction.
 */
using UnityEngine;
public class OriginMapGrid : MapGrid {
	 /// <summary>
	 /// With width and length 0, the first placed grid is offset from it only by the grid gap.
	 /// </summary>
	 public OriginMapGrid(E_MapGridDir dir):base(0,0,0,0, GameDefine.None_Grid_ResId, dir, 0, 0, 0, E_MapGridAligne.Left, 0) {

	 }
}
