using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class NewMapRoad
{
    private const float ScheduleMeshLength = 2;

    #region attribute

    private MapInfo _mapInfo;
    private List<Vector3> _autoPoints;
    private Vector3 _startPos;
    private float _curTotalLength;
    private float _levelTotalLength;
    private float _defaultFinishLength;
    private int _lastGridIndex;
    public RoadItem finishItem;
    private int _startGroup;
    private MapGrid _firstGrid;
    private float _posZ;
    private float _posX;
    private readonly MapGrid _originGrid;
    private static NewMapRoad _inst = null;

    private GameObject m_MapRoot;
    #endregion

    #region get

    public MapInfo mapInfo
    {
        get { return _mapInfo; }
    }


    public float TotalLength
    {
        get { return _curTotalLength; }
    }

    public float LevelTotalLength
    {
        get { return _levelTotalLength; }
    }

    public float DefaultFinishLength
    {
        get { return _defaultFinishLength; }
    }

    #endregion

    public NewMapRoad()
    {
        _originGrid = new OriginMapGrid(E_MapGridDir.Auto);
    }

    public static NewMapRoad Inst()
    {
        if (_inst == null)
        {
            _inst = new NewMapRoad();
        }

        return _inst;
    }

    private GameObject MapRoot
    {
        get
        {
            if (m_MapRoot == null)
            {
                m_MapRoot = new GameObject();
                m_MapRoot.name = "MapRoot";
                m_MapRoot.transform.position = Vector3.zero;
            }

            return m_MapRoot;
        }
    }

    /// <summary>
    /// 生成地图
    /// </summary>
    /// <param name="dieGridIndex">是否复活</param>
    public void CreateMap(int dieGridIndex = 0)
    {
        if (dieGridIndex > 0)
        {
            SetStartGroup(GetGroupId(dieGridIndex));
        }
        else
        {
            _levelTotalLength = 0;
            ResetStartGroup();
        }

        _defaultFinishLength = 0;
        _mapInfo = CreateMapInfo(Global.gPlayerData.iMapLevel);
        ShowRoad();
        if (CameraMgr.g_Init != null)
        {
            CameraMgr.g_Init.ChangeSkyColor();
        }

        CarMgr.GetInstance().UpdateCarMoveSpeed();
        if (CameraMgr.g_Init)
        {
            CameraMgr.g_Init.UpdateRunPos();
        }
    }


    public float GetOneGridWidth()
    {
        return _mapInfo.roadGrids[0].width;
    }

    public Vector4 skyColor()
    {
        return _mapInfo.skyColor;
    }


    /// <summary>
    /// 显示赛道
    /// </summary>
    public void ShowRoad()
    {
        DoShowRoad();
        ShowSchedules();
    }

    ///进度
    private void ShowSchedules()
    {
    }

    private void SetRateMeshPosition(MapGrid grid, RoadItem rateObject, float scheduleLength, float nearEndLength,
        float farEndLength)
    {
        if (farEndLength - scheduleLength < ScheduleMeshLength)
        {
            scheduleLength = farEndLength - ScheduleMeshLength;
        }
        else if (scheduleLength - nearEndLength < ScheduleMeshLength)
        {
            scheduleLength = nearEndLength + ScheduleMeshLength;
        }

        float gridStart = scheduleLength - nearEndLength + 1;
        float posX, posZ;
        if (grid.dir == E_MapGridDir.Forward)
        {
            posX = grid.GetPosX() - grid.width / 2;
            posZ = grid.GetPosZ() - gridStart;
            rateObject.transform.localEulerAngles = new Vector3(-90, 0, 0);
        }
        else
        {
            posX = grid.GetPosX() - gridStart;
            posZ = grid.GetPosZ() - grid.width / 2;
            rateObject.transform.localEulerAngles = new Vector3(-90, 0, 90);
        }

        rateObject.transform.position = new Vector3(posX, 0, posZ);
    }

    public Vector3 GetNextAutoPoint(int index)
    {
        if (index >= _autoPoints.Count)
        {
            return Vector3.zero;
        }
        else
        {
            return _autoPoints[index];
        }
    }

    public Vector3 GetOriginVector()
    {
        return _startPos;
    }

    public float GetStartLength()
    {
        return Math.Abs(_startPos.x) + Math.Abs(_startPos.z);
    }

    public bool IsLeft()
    {
        return (_firstGrid.dir == E_MapGridDir.Forward);
    }

    public float getRunLength(Vector3 curPos)
    {
        return Math.Abs(curPos.x) + Math.Abs(curPos.z);
    }

    public decimal GetCurMapSucceedReward()
    {
        int mapLevel = Global.gPlayerData.iMapLevel;
        RoadDesc roaddesc = Game.TableMgr.GetInstance().GetRoadDesc(mapLevel);
        decimal strength = PowerUpMgr.getEarnings(UIGameMain.Instance.m_MergeCarMgr._curArrItem);
#if UNITY_EDITOR
        Debug.LogWarning("reward=" + roaddesc.reward + "----" + strength);
#endif
        return strength * 3 * roaddesc.reward;
    }

    public decimal GetCurMapFailReward()
    {
        decimal reward = GetCurMapSucceedReward();
        float thisLength = CarMgr.GetInstance().GetCarRunLength();
        float ratio = (thisLength + _defaultFinishLength) / _levelTotalLength * 0.8f;
        return reward * (decimal) ratio;
    }

    public void PlayFinishEffect()
    {
        PageMgr.ShowPage<UIPlayEffect>();
    }

    private int GetGroupId(int gridIndex)
    {
        return _mapInfo.roadGrids[gridIndex].groupId;
    }

    public void ResetStartGroup()
    {
        _startGroup = 0;
    }

    public void SetStartGroup(int groupId)
    {
        _startGroup = Math.Max(_startGroup, groupId - GameDefine.Resurgence_Offset);
    }

    private void DestoryMapRoad()
    {
        if (m_MapRoot != null)
        {
            Object.Destroy(this.m_MapRoot);
            this.m_MapRoot = null;
        }
    }

    private void DoShowRoad()
    {
        _autoPoints = new List<Vector3>();
        _firstGrid = null;
        _posZ = 0;
        _posX = 0;
        MapGrid lastGrid = _originGrid;
        float gridGap = GameDefine.Edit_Grid_Gap;
        bool needCreateTranceGrid = false;
        DestoryMapRoad();
        for (int i = 0, size = _mapInfo.roadGrids.Count; i < size; i++)
        {
            MapGrid grid = _mapInfo.roadGrids[i];
            if (grid.groupId < _startGroup)
            {
                needCreateTranceGrid = true;
                continue;
            }

            if (needCreateTranceGrid)
            {
                needCreateTranceGrid = false;
                MapGrid createGrid;
                if (grid.dir == E_MapGridDir.Forward)
                {
                    createGrid = CreateResurgenceGrid(grid, grid.width, GameDefine.Resurgence_Left_Length);
                }
                else
                {
                    createGrid =
                        CreateResurgenceGrid(grid, Math.Max(GameDefine.Resurgence_Right_Width_Min, grid.width),
                            GameDefine.Resurgence_Right_Length);
                }

                lastGrid = ShowMapGrid(createGrid, lastGrid, gridGap);
            }

            lastGrid = ShowMapGrid(grid, lastGrid, gridGap, i == size - 1);
        }
    }

    private MapGrid ShowMapGrid(MapGrid grid, MapGrid lastGrid, float gridGap, bool isEnd = false)
    {
        RoadItem ob = null;
        if (isEnd)
        {
            ob = ResourceMgr.LoadRoad(_mapInfo.finalTexture);
            ob.name = _mapInfo.finalTexture;
            ob.transform.SetParent(MapRoot.transform);
            ob.gameObject.AddMissingComponent<RoadFinish>();
            ob.gameObject.layer = LayerMask.NameToLayer("Road");
            SetEndGrid(ob, grid, lastGrid, _posX, _posZ, gridGap);
            finishItem = ob;
        }
        else
        {
            if (grid.name != "undefined")
            {
                ob = ResourceMgr.LoadRoad(grid.name);
                ob.name = grid.index.ToString();
                ob.gameObject.layer = LayerMask.NameToLayer("Road");
                ob.transform.SetParent(MapRoot.transform);
            }

            if (grid.dir == E_MapGridDir.Forward)
            {
                if (lastGrid.dir == E_MapGridDir.Right)
                {
                    _posX -= lastGrid.length - grid.width;
                    _posZ -= lastGrid.width + gridGap;
                    PushAutoTurnPoints(lastGrid.roadTrans.localPosition);
                    CreateRoadComponent(lastGrid.roadTrans);
                }
                else
                {
                    _posZ -= lastGrid.length + gridGap;
                    if (_firstGrid != null && grid.aligne == E_MapGridAligne.Right)
                    {
                        float fix = lastGrid.width - grid.width;
                        _posX -= fix;
                    }
                }
            }
            else
            {
                if (lastGrid.dir == E_MapGridDir.Forward)
                {
                    _posX -= (lastGrid.width + gridGap);
                    _posZ -= (lastGrid.length - grid.width);
                    PushAutoTurnPoints(lastGrid.roadTrans.localPosition);
                    CreateRoadComponent(lastGrid.roadTrans);
                }
                else
                {
                    _posX -= lastGrid.length + gridGap;
                    if (_firstGrid != null && grid.aligne == E_MapGridAligne.Left)
                    {
                        float fix = lastGrid.width - grid.width;
                        _posZ -= fix;
                    }
                }
            }

            grid.SetPositon(_posX, _posZ, lastGrid.liftHeight);
            if (ob != null)
            {
                ob.transform.position = grid.position();
                SetGridMat(ob, grid, lastGrid, -_posZ, _posX);
            }

            lastGrid = grid;
        }

        if (ob != null)
        {
            grid.roadTrans = ob.transform;
        }

        if (_firstGrid == null)
        {
            _firstGrid = grid;
            _startPos = new Vector3(-_firstGrid.width / 2, 0, GameDefine.OriginLength);
        }

        return grid;
    }

    private void CreateRoadComponent(Transform parent)
    {
    }

    private readonly float Grid_Texture_Width = 12;

    private void SetGridMat(RoadItem road, MapGrid grid, MapGrid lastGrid, float curUvZ, float curUvX)
    {
        MeshRenderer[] renderers = road.GetComponentsInChildren<MeshRenderer>();
        Texture texture = ResourceMgr.LoadRoadTexture(_mapInfo.roadTexture);
        road.transform.localScale = new Vector3(grid.scaleZ, 1, grid.scaleX);
        foreach (MeshRenderer renderer in renderers)
        {
            if (renderer != null)
            {
                renderer.material.SetTexture("_MainTex", texture);
                float curTextureIndexZ = curUvZ % Grid_Texture_Width / Grid_Texture_Width;
                float curTextureIndexX = curUvX % Grid_Texture_Width / Grid_Texture_Width - grid.scaleX;
                renderer.material.mainTextureOffset = new Vector2(curTextureIndexZ, curTextureIndexX);
                renderer.material.mainTextureScale = new Vector2(grid.scaleZ, grid.scaleX);
            }
        }
    }

    private void PushAutoTurnPoints(Vector3 autoPoint)
    {
        _autoPoints.Add(autoPoint);
    }

    private void SetEndGrid(RoadItem road, MapGrid grid, MapGrid lastGrid, float posX, float posZ, float gridGap)
    {
        MeshRenderer[] renderers = road.GetComponentsInChildren<MeshRenderer>();
        Texture texture = ResourceMgr.LoadRoadTexture(_mapInfo.finalTexture);
        _curTotalLength = Math.Abs(posX) + Math.Abs(posZ) + lastGrid.length + lastGrid.width / 2 - GetStartLength();
        _levelTotalLength = Math.Max(_curTotalLength, _levelTotalLength);
        _defaultFinishLength = _levelTotalLength - _curTotalLength;
        foreach (MeshRenderer renderer in renderers)
        {
            if (renderer != null)
            {
                renderer.material.SetTexture("_MainTex", texture);
                road.transform.localScale = new Vector3(grid.scaleX, grid.scaleZ, 1);
                renderer.material.mainTextureScale = new Vector2(grid.scaleX, grid.scaleZ);
                float gridLen = lastGrid.length + gridGap;
                float lastGridFix = (lastGrid.width - grid.length) / 2;
                float z = posZ - ((lastGrid.dir == E_MapGridDir.Forward) ? gridLen : lastGridFix);
                float x = posX - ((lastGrid.dir == E_MapGridDir.Forward) ? lastGridFix : gridLen);
                road.transform.position = new Vector3(x, lastGrid.liftHeight, z);
            }
        }
    }

    #region static

    /// <summary>
    /// 创建制定大关的地图数据
    /// </summary>
    /// <param name="mapLevel">中关卡</param>
    /// <returns>地图信息</returns>
    private static MapInfo CreateMapInfo(int mapLevel)
    {
        List<MapGrid> mapGrids = new List<MapGrid>();
        int gridTotal = 0;
        RoadDesc roadinfo = Game.TableMgr.GetInstance().GetRoadDesc(mapLevel);
        WeatherMgr.GetInstance().ChangeWeather(roadinfo.weatherID);
        MapGrid lastGrid = null;
        for (int i = 0; i < roadinfo.blocks.Count; i++)
        {
            MapGrid grid = null;
            CreateGroupGrid(mapGrids, ref lastGrid, ref grid, ref gridTotal, i, roadinfo.blocks[i]);
        }

        mapGrids.Add(new FinalMapGrid(lastGrid, GameDefine.FinalGridMinWidth, GameDefine.FinalGridMinWidth));
        return new MapInfo(roadinfo.sceneColor, "zhongdian", mapGrids);
    }

    public static MapInfo CreateEditorGroupGrid(int groupId, int sceneTypeId)
    {
        List<MapGrid> mapGrids = new List<MapGrid>();
        MapGrid lastGrid = null;
        MapGrid grid = null;
        int gridTotal = 1, i = 1;
        CreateGroupGrid(mapGrids, ref lastGrid, ref grid, ref gridTotal, i, groupId);

        return new MapInfo(sceneTypeId, "zhongdian", mapGrids);
    }

    private static void CreateGroupGrid(List<MapGrid> mapGrids, ref MapGrid lastGrid, ref MapGrid grid,
        ref int gridTotal, int i, int groupId)
    {
        GridGroupDesc data = Game.TableMgr.GetInstance().GetGridGroupDesc(groupId);
        for (int j = 0; j < data.blocks.Count; j++)
        {
            GridDesc gridInfo = Game.TableMgr.GetInstance().GetGridDesc(data.blocks[j]);
            grid = CreateMapGrid(gridTotal, i, j, data.blocks[j], gridInfo);
            mapGrids.Add(grid);
            if (grid != null)
            {
                lastGrid = grid;
            }

            gridTotal++;
        }
    }

    private static MapGrid CreateMapGrid(int index, int groupId, int innerIndex, int gridIndex, GridDesc gridinfo)
    {
        return new MapGrid(index, groupId, innerIndex, gridIndex, gridinfo.resId, (E_MapGridDir) gridinfo.dir,
            gridinfo.width, gridinfo.length, gridinfo.height, (E_MapGridAligne) gridinfo.align, gridinfo.liftHeight);
    }

    private MapGrid CreateResurgenceGrid(MapGrid firstGrid, float width, float length)
    {
        return new MapGrid(firstGrid.index, firstGrid.groupId, firstGrid.innerIndex, firstGrid.gridIndex, GameDefine.Left_Normal_Grid_ResId,
            E_MapGridDir.Forward,
            width, length, firstGrid.height, firstGrid.aligne, firstGrid.liftHeight);
    }

    private void CreateAICorner(Transform road)
    {
        if (road == null)
        {
            return;
        }

        GameObject ob = ResourceMgr.LoadWayPoint("AICorner");
        ob.transform.SetParent(road.transform);
        ob.transform.localPosition = Vector3.zero;
        ob.transform.localScale = Vector3.one;
        ob.transform.localEulerAngles = Vector3.zero;
    }

    public void FindPosAndFwd(Transform PosObj, out Vector3 vpos, out Vector3 vDir)
    {
        vDir = Vector3.zero;
        vpos = vDir;
        var gridArr = _mapInfo.roadGrids;
        for (int i = 0; i < gridArr.Count; i++)
        {
            if (gridArr[i].roadTrans == PosObj)
            {
                if (i == gridArr.Count - 1)
                {
                    return;
                }

                var dx = Mathf.Abs(gridArr[i].roadTrans.position.x - gridArr[i + 1].roadTrans.position.x);
                var dz = Mathf.Abs(gridArr[i].roadTrans.position.z - gridArr[i + 1].roadTrans.position.z);
                if (dx > dz)
                {
                    vDir = Vector3.left;
                    vpos = gridArr[i].roadTrans.position + Vector3.Cross(vDir, Vector3.up) * gridArr[i].width * 0.5f;
                }
                else
                {
                    vDir = Vector3.back;
                    vpos = gridArr[i].roadTrans.position - Vector3.Cross(vDir, Vector3.up) * gridArr[i].width * 0.5f;
                }

                vpos = vpos + vDir * 2f;
                return;
            }
        }
    }

    public int GetCurMaplRewardDiamonds()
    {
        int mapLevel = Global.gPlayerData.iMapLevel;
        return Game.TableMgr.GetInstance().GetRoadDesc(mapLevel).diamonds;
    }
    #endregion
}
