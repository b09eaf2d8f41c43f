/*
 * Builds the finish grid right after a given grid, passing on its group, direction, alignment and
 * lift height.
 */
using UnityEngine;
public class FinalMapGrid : MapGrid {
	 /// <summary>
	 /// 终点格：接在最后一格后面（同组，序号加一），按普通路面(资源 1)的标准尺寸缩放
	 /// </summary>
	 public FinalMapGrid(MapGrid last, float width, float length):base(last.index + 1, last.groupId, last.innerIndex + 1, 0, 1, last.dir, width, length, 0, last.aligne, last.liftHeight) {

	 }
}
