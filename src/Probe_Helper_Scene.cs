/*
 * Scene-side lookup service for a restaurant layout: it holds inspector-assigned tables, stoves,
 * serve and order tables, queue anchors, a radio and a board, and turns flat indices into
 * positions, directions and sorting orders. Seats are numbered globally by walking _tables in list
 * order and each table's Seats in order, and GetSeatMap and GetTableAndIndexBySeatIndex use that
 * same numbering, so every seat-based getter agrees. Waypoints are gathered once in Awake from the
 * WayPos child and later searched by distance, by exact axis alignment and by a 2D raycast that
 * treats table colliders as obstacles. Queue, spawn and leave positions come from a horizontal
 * window centred on _cameraPos.
 */
using System;
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.U2D;
using UnityEngine.UI;
public class Probe_Helper_Scene : MonoBehaviour
{
    [SerializeField] private GameObject _sceneUp;
    /// <summary>
    /// Name of the direct child whose descendants become waypoints in Awake; Transform.Find needs
    /// an exact name match.
    /// </summary>
    const string WAY_POINT = "WayPos";
    /// <summary>
    /// Replaced in Awake, so anything assigned in the inspector is discarded; list order is
    /// hierarchy order and defines the indices every waypoint method uses.
    /// </summary>
    [SerializeField] List<Transform> wayPointTransforms;
    /// <summary>
    /// Order matters: seat numbering, unlocking and all index lookups follow this list's order.
    /// </summary>
    [SerializeField] List<Probe_Helper_Table> _tables;
    [SerializeField] List<Probe_Helper_Table> _stoves;
    [SerializeField] Probe_Helper_Table _serveTable;
    [SerializeField] Probe_Helper_Table _orderTable;
    [SerializeField] Probe_Helper_Table _specialStove;
    [SerializeField] Transform _cameraPos;
    [SerializeField] Transform _queStartPos;
    /// <summary>
    /// The queue methods only compare against Vector2Int.left and Vector2Int.right; any other value
    /// takes the right-hand branch in GetCustomerBornPos and GetCustomerQueuePos, and yields zero
    /// length in GetQueVisibleDistance.
    /// </summary>
    [SerializeField] Vector2Int _queDirection;
    [SerializeField] Transform _waiterQueStartPos;
    [SerializeField] Vector2Int _waiterQueDirection;
    /// <summary>
    /// Full spread of the random vertical jitter: customers get up to half of it either way,
    /// waiters a quarter.
    /// </summary>
    [SerializeField] float _queWidth;
    [SerializeField] float _queInterval;
    [SerializeField] Transform _leavPos;
    [SerializeField] Transform _waiterGroupPos;
    [SerializeField] Transform _speedUpRadio;
    [SerializeField] Probe_Helper_Board _board;
    public float QueInterval { get { return _queInterval; } }
    public Vector3 QueStartPos { get { return _queStartPos.position; } }
    public Vector2Int QueDirection { get { return _queDirection; } }
    public Vector3 LeavePos { get { return _leavPos.position; } }
    public Vector3 CameraPos { get { return _cameraPos.transform.position; } }
    public Vector3 WaiterGroupPos { get { return _waiterGroupPos.position; } }
    public List<Probe_Helper_Table> Tables { get { return _tables; } }
    public List<Probe_Helper_Table> Stoves { get { return _stoves; } }
    public Probe_Helper_Table DishTable { get { return _serveTable; } }
    public Probe_Helper_Table OrderTable { get { return _orderTable; } }
    public Probe_Helper_Table SpecialStove { get{ return _specialStove;} }
    /// <summary>
    /// Global seat index to seat object, built lazily by the first GetSeat call and not rebuilt
    /// afterwards.
    /// </summary>
    private Dictionary<int, GameObject> seatMap;
    public Vector2 WaiterQueDirection { get { return _waiterQueDirection; } }
    public Probe_Helper_Radio Radio
    {
        get
        {
            // Looks the component up on every access instead of caching it.
            return _speedUpRadio.GetComponent<Probe_Helper_Radio>();
        }
    }
    public Probe_Helper_Board Board
    {
        get { return _board; }
    }
    public float Top
    {
        // Measured from this object's current y with offsets from ConstAmounts, so the value
        // follows SetPos.
        get { return this.transform.position.y + ConstAmounts.SceneSizeTopToCenter; }
    }
    public float Bottom
    {
         get { return this.transform.position.y - ConstAmounts.SceneSizeBottomToCenter; }
    }
    void Awake()
    {
        //找寻waypoint
        wayPointTransforms = new List<Transform>();
       
        // The loop below needs this child to exist; Find returns null when no direct child is
        // named WayPos.
        Transform waypointParentTransform = this.transform.Find(WAY_POINT);
        // GetComponentsInChildren returns the parent's own Transform plus every nested descendant
        // (active ones by default) in hierarchy order, so the parent has to be filtered out.
        foreach (Transform fromchild in waypointParentTransform.GetComponentsInChildren<Transform>())
        {            
            if (fromchild != waypointParentTransform) // unity's bizarre behavior
                wayPointTransforms.Add(fromchild);
           
        }


    }
    /// <summary>
    /// 设置平移后的坐标
    /// </summary>
    /// <param name="pos"></param>
    public void SetPos(Vector3 pos)
    {
        // Moving the scene changes world positions, so sorting orders are recomputed right away.
        this.transform.position = pos;
        SetSortingOrders();
    }
    /// <summary>
    /// 设置sorting order
    /// </summary>
    public void SetSortingOrders()
    {
        // Every Probe_Helper_Table under this object is refreshed first; the explicit calls below
        // cover the serve table, order table, special stove, radio and board whether or not they
        // sit under this object.
        var tables = this.transform.GetComponentsInChildren<Probe_Helper_Table>();
        foreach (Probe_Helper_Table table in tables)
        {
            table.SetSortingOrders();
        }
        var roadBlocks = this.transform.GetComponentsInChildren<Probe_Helper_RoadBlock>();
        foreach (var item in roadBlocks)
        {
            item.SetSortingOrders();
        }
        _serveTable.SetSortingOrders();
        _orderTable.SetSortingOrders();
        _specialStove.SetSortingOrders();
        // Needs a Probe_Helper_Radio component on _speedUpRadio.
        _speedUpRadio.GetComponent<Probe_Helper_Radio>().SetSortingOrders();
        _board.SetSortingOrders();

    }
    /// <summary>
    /// 根据顾客index获取座位
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public GameObject GetSeat(int index)
    {
        // The map is built from the tables as they are at the first call; seats added to a table
        // later are not picked up.
        if(seatMap == null)
        {
            GetSeatMap();
        }
        // The dictionary indexer throws KeyNotFoundException for an index outside 0 to total seats
        // minus one.
        return seatMap[index];    
    }
    /// <summary>
    /// 通过座位的index获取桌子对应的索引以及该桌子上的座位索引
    /// </summary>
    /// <param name="index_seat"></param>
    /// <returns></returns>
    public void GetTableAndIndexBySeatIndex(int index_seat,ref int index_table,ref int index_seatInTable)
    {
        // Values left when index_seat lies past the last seat: index_seatInTable stays -1 and
        // index_table ends equal to _tables.Count.
        index_seatInTable = -1;
        index_table = 0;
        int seatNum = 0;
        // Keeps a running seat total; e.g. seat counts 4, 2, 4 and index_seat 5: table 0 ends at 4
        // (5 is not below it), table 1 ends at 6, so index_table = 1 and index_seatInTable = 5 - 4
        // = 1.
        foreach(Probe_Helper_Table table in _tables)
        {
            int seatNumAfterTable = seatNum + table.Seats.Count;
            if(index_seat < seatNumAfterTable)
            {
                index_seatInTable = index_seat - seatNum;
                break;
            }
            seatNum = seatNumAfterTable;
            index_table++;
        }
    }
    public int GetSeatNumByTableNum(int tableNum)
    {
        int seatNum = 0;
        // Sums seats of the first tableNum tables, capped at the table count; e.g. counts 4, 2, 4
        // with tableNum 2 give 6, and tableNum 0 or less gives 0.
        for (int i = 0; i < tableNum && i < _tables.Count; i++)
            seatNum += _tables[i].Seats.Count;
        return seatNum;
    }
    /// <summary>
    /// 获取座位图
    /// </summary>
    private void GetSeatMap()
    {
        seatMap = new Dictionary<int, GameObject>();
        foreach(Probe_Helper_Table table in _tables)
        {
            foreach(GameObject seat in table.Seats)
            {
                // Keys come from the current Count, so they run 0, 1, 2 and on in the same
                // table-then-seat order GetTableAndIndexBySeatIndex uses.
                int index = seatMap.Count;
                seatMap.Add(index,seat);
            }
        }
    }
    /// <summary>
    /// 根据桌子索引获取桌子
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public Probe_Helper_Table GetTable(int index)
    {
        // No range check; list indexing throws for an index outside _tables.
        return _tables[index];
    }
    /// <summary>
    /// 根据索引获取灶台
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public Probe_Helper_Table GetStove(int index_stove)
    {
        return _stoves[index_stove];
    }
    /// <summary>
    /// 获取对应的座位layer
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public int GetSeatOrderInLayer(int index)
    {
        // The 0 fallback only applies when the stored seat object is null; an unknown index throws
        // inside GetSeat. The seat needs a SpriteRenderer.
        GameObject seat = GetSeat(index);
        if(seat!=null)
            return seat.GetComponent<SpriteRenderer>().sortingOrder;
        return 0;
    }
    /// <summary>
    /// 获取厨师对应灶台的位置
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public Vector3 GetChefPos(int index)
    {
        // An index at or past the stove count gives the origin; negative values are not caught
        // here.
        if (index < _stoves.Count)
        {
            return _stoves[index].ChefPos();
        }
        return Vector3.zero;
    }
    /// <summary>
    /// 获取当前座位队服务员走的方向
    /// </summary>
    /// <param name="index_seat"></param>
    /// <returns></returns>
    public Vector2 GetWaiterVerticalDirection(int index_seat)
    {
        // Only the seat's position within its own table matters; an index past all seats leaves
        // index_seatInTable at -1, which takes the upward branch.
        int index_table = 0, index_seatInTable = 0;
        GetTableAndIndexBySeatIndex(index_seat, ref index_table, ref index_seatInTable);
        if(index_seatInTable < 2) //为0或者1让上走
        {
            return Vector2.up;
        }
        else//为2或者3让下走
        {
            return Vector2.down;
        }
    }
    /// <summary>
    /// 获取服务员对当前餐位的服务的水平方向
    /// </summary>
    /// <param name="index_seat"></param>
    /// <returns></returns>
    public Vector2 GetWaiterHorizontalDirection(int index_seat)
    {
        int index_table = 0, index_seatInTable = 0;
        GetTableAndIndexBySeatIndex(index_seat, ref index_table, ref index_seatInTable);
        // Together with the vertical rule this gives seat 0 up-left, 1 up-right, 2 down-right and
        // 3 down-left; any other in-table index goes right.
        if (index_seatInTable == 0|| index_seatInTable == 3)
        {
            return Vector2.left;
        }
        else
        {
            return Vector2.right;
        }
    }
    /// <summary>
    /// 根据座位获取到坐的方向
    /// </summary>
    /// <param name="index_seat"></param>
    /// <returns></returns>
    public Vector2 GetSitDirectionBySeatIndex(int index_seat)
    {
        int index_table = 0, index_seatInTable = 0;
        GetTableAndIndexBySeatIndex(index_seat, ref index_table, ref index_seatInTable);
        // Even in-table indices face right, odd ones left; -1 gives -1 under C#'s remainder
        // operator, so it lands on left.
        if (index_seatInTable % 2 == 0)
        {
            return Vector2.right;
        }
        else
        {
            return Vector2.left;
        }
    }
    /// <summary>
    /// 通过索引获取出餐台的餐点的位置
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public Vector3 GetOrderTablePos(int index)
    {
        // Returns the origin when no order table is assigned.
        if (_orderTable != null)
            return _orderTable.GetDishPosByIndex(index);
        return Vector3.zero;
    }
    /// <summary>
    /// 获取出餐台的排序层级
    /// </summary>
    /// <returns></returns>
    public int GetOrderTableSortingOrder()
    {
        if (_orderTable != null)
            return _orderTable.GetTableSortingOrder();
        return 0;
    }
    /// <summary>
    /// 通过座位获取其桌面
    /// </summary>
    /// <param name="index_seat"></param>
    /// <returns></returns>
    public Probe_Helper_Table GetTableBySeatIndex(int index_seat)
    {
        int index_table = 0, index_seatInTable = 0;
        GetTableAndIndexBySeatIndex(index_seat, ref index_table, ref index_seatInTable);
        // index_seat must be inside the total seat count; otherwise index_table equals
        // _tables.Count and this indexing throws.
        return _tables[index_table];
    }
    /// <summary>
    /// 通过座位索引获取其对应的摆菜点
    /// </summary>
    /// <param name="index_seat"></param>
    /// <returns></returns>
    public Vector3 GetDishPosBySeatIndex(int index_seat)
    {
        // Same split as the other seat getters: the global index becomes a table plus an in-table
        // index, and the table resolves the actual position.
        int index_table = 0, index_seatInTable = 0;
        GetTableAndIndexBySeatIndex(index_seat, ref index_table, ref index_seatInTable);
        return _tables[index_table].GetDishPosByIndex(index_seatInTable);
    }
    public Vector3 GetServePosBySeatIndex(int index_seat)
    {
        int index_table = 0, index_seatInTable = 0;
        GetTableAndIndexBySeatIndex(index_seat, ref index_table, ref index_seatInTable);
        return _tables[index_table].GetServePosByIndex(index_seatInTable);
    }
    /// <summary>
    /// 通过座位索引获取超级食客点餐位置
    /// </summary>
    /// <param name="index_seat"></param>
    /// <returns></returns>
    public Vector3 GetSuperEaterServePosBySeatIndex(int index_seat)
    {
        int index_table = 0, index_seatInTable = 0;
        GetTableAndIndexBySeatIndex(index_seat, ref index_table, ref index_seatInTable);
        return _tables[index_table].GetSuperEaterServePosByIndex(index_seatInTable);
    }
    /// <summary>
    /// 通过索引获取收菜点
    /// </summary>
    /// <param name="index_seat"></param>
    /// <returns></returns>
    public Vector3 GetCleanPosBySeatIndex(int index_seat)
    {
        int index_table = 0, index_seatInTable = 0;
        GetTableAndIndexBySeatIndex(index_seat, ref index_table, ref index_seatInTable);
        return _tables[index_table].GetCleanPosByIndex(index_seatInTable);
    }
    /// <summary>
    /// 通过索引获取顾客的坐的位置
    /// </summary>
    /// <param name="index_seat"></param>
    /// <returns></returns>
    public Vector3 GetSitPosBySeatIndex(int index_seat)
    {
        int index_table = 0, index_seatInTable = 0;
        GetTableAndIndexBySeatIndex(index_seat, ref index_table, ref index_seatInTable);
        return _tables[index_table].GetSeatPosByIndex(index_seatInTable);
    }
    /// <summary>
    /// 通过索引获取超级食客的坐的位置
    /// </summary>
    /// <param name="index_seat"></param>
    /// <returns></returns>
    public Vector3 GetSuperEaterSitPosBySeatIndex(int index_seat)
    {
        int index_table = 0, index_seatInTable = 0;
        GetTableAndIndexBySeatIndex(index_seat, ref index_table, ref index_seatInTable);
        return _tables[index_table].GetSESeatPosByIndex(index_seatInTable);
    }
    /// <summary>
    /// 通过索引获取菜品的SortingOrder
    /// </summary>
    /// <param name="index_seat"></param>
    /// <returns></returns>
    public int GetDishSortingOrderBySeatIndex(int index_seat)
    {
        // Repeats the running-total split inline but returns 0 instead of indexing out of range
        // when index_seat is past the last seat.
        int index_seatInTable = 0;
        int seatNum = 0;
        foreach (Probe_Helper_Table table in _tables)
        {
            int seatNumAfterTable = seatNum + table.Seats.Count;
            if (index_seat < seatNumAfterTable)
            {
                index_seatInTable = index_seat - seatNum;
                return table.GetDishSortingOrderByIndex(index_seatInTable);
            }
            seatNum = seatNumAfterTable;
        }
        return 0;
    }
    /// <summary>
    /// 获取固定waypoint的位置
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public Vector3 GetWayPointPosition(int index)
    {
        // An index at or past the count gives the origin; a negative index throws.
        if (index < wayPointTransforms.Count)
            return wayPointTransforms[index].position;
        return Vector3.zero;
    }
    /// <summary>
    /// 获取与给定坐标系最近的waypoint
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public int GetWayPointNearestTo(Vector3 thePos)
    {
        // Squared distances are compared because only their order matters, avoiding square roots.
        float minDis = float.MaxValue;
        int minIndex = -1;
        for (int i = 0; i < wayPointTransforms.Count; i++)
        {
            float dis = (thePos - wayPointTransforms[i].position).sqrMagnitude;
            // The raycast runs only for a waypoint closer than the current best; the result stays
            // -1 when the list is empty or every waypoint is blocked by a table.
            if (minDis > dis && IsTowPositionDirectThrough(thePos,wayPointTransforms[i].position))
            {
                minDis = dis;
                minIndex = i;
            }
        }
        return minIndex;
    }
    /// <summary>
    /// 从某方向上找到最近的waypoint位置
    /// </summary>
    /// <param name="index"></param>
    /// <param name="direction"></param>
    /// <returns></returns>
    public int GetWayPointInDirection(int index,Vector2 direction)
    {
        float minDis = float.MaxValue;
        int minIndex = -1;
        //朝上找)
        if(direction == Vector2.up)
        {
            for (int i = 0; i < wayPointTransforms.Count; i++)
            {
                if (i == index) continue;
                // Candidates must share x exactly (float equality), so waypoints meant to line up
                // need identical coordinates; the nearest one above wins.
                if(wayPointTransforms[i].position.x == wayPointTransforms[index].position.x &&
                    wayPointTransforms[i].position.y > wayPointTransforms[index].position.y) //同坐标系
                {
                    float dis = wayPointTransforms[i].position.y - wayPointTransforms[index].position.y;
                    if(dis < minDis)
                    {
                        minDis = dis;
                        minIndex = i;
                    }
                }
            }
        }else if(direction == Vector2.down)
        {
            for (int i = 0; i < wayPointTransforms.Count; i++)
            {
                if (i == index) continue;
                // Same exact-x rule, keeping the nearest waypoint below.
                if (wayPointTransforms[i].position.x == wayPointTransforms[index].position.x &&
                    wayPointTransforms[i].position.y < wayPointTransforms[index].position.y) //同坐标系
                {
                    float dis = wayPointTransforms[index].position.y - wayPointTransforms[i].position.y;
                    if (dis < minDis)
                    {
                        minDis = dis;
                        minIndex = i;
                    }
                }
            }
        }else if(direction == Vector2.right)
        {
            for (int i = 0; i < wayPointTransforms.Count; i++)
            {
                if (i == index) continue;
                // Alignment here needs identical y; the nearest waypoint to the right wins, and
                // the left branch mirrors it.
                if (wayPointTransforms[i].position.y == wayPointTransforms[index].position.y &&
                   wayPointTransforms[i].position.x > wayPointTransforms[index].position.x )//同坐标系
                {
                    float dis = wayPointTransforms[i].position.x - wayPointTransforms[index].position.x ;
                    if (dis < minDis)
                    {
                        minDis = dis;
                        minIndex = i;
                    }
                }
            }
        }else if(direction == Vector2.left)
        {
            for (int i = 0; i < wayPointTransforms.Count; i++)
            {
                if (i == index) continue;
                if (wayPointTransforms[i].position.y == wayPointTransforms[index].position.y &&
                    wayPointTransforms[i].position.x < wayPointTransforms[index].position.x)//同坐标系
                {
                    float dis = wayPointTransforms[index].position.x - wayPointTransforms[i].position.x;
                    if (dis < minDis)
                    {
                        minDis = dis;
                        minIndex = i;
                    }
                }
            }
        }
        return minIndex;
    }

    /// <summary>
    /// 判断两个坐标位置是否是直线可走的，即两个位置之间没有障碍
    /// </summary>
    /// <param name="pos1"></param>
    /// <param name="pos2"></param>
    /// <returns></returns>
    public bool IsTowPositionDirectThrough(Vector2 pos1,Vector2 pos2)
    {
        // Vector3 arguments are converted to Vector2 at the call, so z is dropped.
        Vector2 direction = (pos2 - pos1).normalized;
        float distance = (pos1 - pos2).magnitude;
        // RaycastAll reports every collider along the segment, not just the first.
        RaycastHit2D[] raycasts = Physics2D.RaycastAll(pos1,direction, distance);

        foreach(RaycastHit2D raycast in raycasts)
        {      

            // Only colliders carrying Probe_Helper_Table block the path; any other collider hit is
            // ignored.
            if (raycast.collider != null && raycast.collider.GetComponent<Probe_Helper_Table>() != null)
                return false;
        }
        
        return true;
    }
    /// <summary>
    /// 将下一个可以解锁的桌子解锁
    /// </summary>
    /// <param name="tableIndexToUnlock"></param>
    public void SetTableLockState(int tableIndexToUnlock,int unlockConsume)
    {
        // e.g. 5 tables and tableIndexToUnlock 2: tables 0 and 1 unlocked, 2 to 4 locked, and only
        // table 2 shows the button with unlockConsume; an index at or past the count unlocks every
        // table and shows no button.
        for (int i = 0; i < _tables.Count; i++)
        {
            if (i < tableIndexToUnlock)
                _tables[i].SetTableLock(false);
            else
                _tables[i].SetTableLock(true);
            if(i == tableIndexToUnlock)
                _tables[i].ShowUnlockButton(true,unlockConsume);
            else
                _tables[i].ShowUnlockButton(false,0);
        }
    }

    /// <summary>
    /// 设置灶台触发到的回调方法
    /// </summary>
    /// <param name="callback"></param>
    public void SetSpeedUpAreaPressCall(UnityAction callback)
    {
        // Stoves without Probe_Helper_SpeedUpArea are skipped; the radio receives the same press
        // callback when it has that component.
        foreach(Probe_Helper_Table stove in _stoves)
        {
            if (stove.gameObject.GetComponent<Probe_Helper_SpeedUpArea>() != null)// != 属性面板可视化抓取组件没使用 == 运算符! 之前会空引用
            {
                stove.gameObject.GetComponent<Probe_Helper_SpeedUpArea>().SetCallBackPress(callback);
            }
        }
        if (_speedUpRadio.GetComponent<Probe_Helper_SpeedUpArea>() != null)
        {
            _speedUpRadio.GetComponent<Probe_Helper_SpeedUpArea>().SetCallBackPress(callback);
        }
    }
    /// <summary>
    /// 设置灶台触发到的回调方法
    /// </summary>
    /// <param name="callback"></param>
    public void SetSpeedUpAreaUpCall(UnityAction callback)
    {
        // Mirrors the press setup for the release callback, with the same skip for stoves and
        // radio lacking the component.
        foreach (Probe_Helper_Table stove in _stoves)
        {
            if (stove.gameObject.GetComponent<Probe_Helper_SpeedUpArea>() != null)
            {
                stove.gameObject.GetComponent<Probe_Helper_SpeedUpArea>().SetCallBackUp(callback);
            }
        }
        if (_speedUpRadio.GetComponent<Probe_Helper_SpeedUpArea>() != null)
        {
            _speedUpRadio.GetComponent<Probe_Helper_SpeedUpArea>().SetCallBackUp(callback);
        }
    }

    public void showUnlockEffect(int index)
    {
        // Shows the fx_shengji_04 child under the chosen table, and the callback given to
        // TimerManager.Register with 2.0f and 1 hides it again; the lambda captures this table, so
        // a later call for another index doesn't disturb it.
        Probe_Helper_Table tabel = _tables[index];
        tabel.transform.Find("fx_shengji_04").gameObject.SetActive(true);
        TimerManager.Register(2.0f,1, (o) => {
            tabel.transform.Find("fx_shengji_04").gameObject.SetActive(false);
        }, null);
    }

    /// <summary>
    /// Right and left edges lie the same fixed distance either side of _cameraPos.x and bound the
    /// queue, spawn and leave calculations below.
    /// </summary>
    public float GetRight() { return _cameraPos.position.x + 3.655f; }

    public float GetLeft() { return _cameraPos.position.x - 3.655f; }

    public float GetQueVisibleDistance()
    {
        float length = 0;
        // e.g. camera x 0 and queue start x 1 facing right give 3.655 - 1 = 2.655; a start beyond
        // the edge gives a negative length, clamped to 0 below.
        if (QueDirection == Vector2Int.right)
        {
            length = GetRight() - QueStartPos.x;
        }
        else if (QueDirection == Vector2Int.left)
        {
            length = QueStartPos.x - GetLeft();
        }
        if (length < 0) length = 0;
        return length;
    }

    public Vector3 GetCustomerBornPos()
    {
        Vector3 result = QueStartPos;
        // One queue interval beyond the edge on the queue's side, keeping the start's y and z;
        // e.g. facing left with left edge -3.655 and interval 0.5 gives x -4.155.
        result.x = QueDirection == Vector2Int.left ? GetLeft() - _queInterval : GetRight() + _queInterval;
        return result;
    }

    public Vector3 GetCustomerQueuePos(int index)
    {
        Vector3 basePos = _queStartPos.position;
        // e.g. index 3, interval 0.5, facing left: x moves by -1.5.
        basePos.x += (index * _queInterval) * (QueDirection == Vector2Int.left ? -1 : 1);
        // Random on every call, so the same index yields a different y each time; callers needing
        // a stable spot must keep the returned value.
        float offsetY = UnityEngine.Random.Range(-_queWidth / 2, _queWidth / 2);
        basePos.y += offsetY;
        return basePos;
    }

    public Vector3 GetWaiterQueuePos(int index)
    {
        Vector3 basePos = _waiterQueStartPos.position;
        // Always steps toward +x using the customer interval; _waiterQueDirection is not read
        // here.
        basePos.x += (index * _queInterval);
        // Half the customer spread: up to a quarter of _queWidth either way.
        float offsetY = UnityEngine.Random.Range(-_queWidth / 4, _queWidth / 4);
        basePos.y += offsetY;
        return basePos;
    }

    public Vector3 GetLeavePos(Vector3 curPos)
    {
        Vector3 result = curPos;
        // Only x strictly inside the window is changed, pushed 2 units past the nearer edge with
        // the exact centre going right; positions already outside come back unchanged.
        if (curPos.x < GetRight() && curPos.x > GetLeft())
        {
            if (curPos.x >= _cameraPos.position.x)
            {
                result.x = GetRight() + 2f;
            } else
            {
                result.x = GetLeft() - 2f;
            }
        }
        return result;
    }

    /// <summary>
    /// 播放背景点播机声音
    /// </summary>
    public void PlayRadio()
    {
        // Null-checked, so a scene without a radio simply does nothing.
        if (_speedUpRadio != null && _speedUpRadio.GetComponent<Probe_Helper_Radio>() != null)
        {
            _speedUpRadio.GetComponent<Probe_Helper_Radio>().Play();
        }
    }
    /// <summary>
    /// 关闭背景点播机声音
    /// </summary>
    public void CloseRadio()
    {
        if (_speedUpRadio != null && _speedUpRadio.GetComponent<Probe_Helper_Radio>() != null)
        {
            _speedUpRadio.GetComponent<Probe_Helper_Radio>().Stop();
        }
    }
    /// <summary>
    /// 设置排队人数
    /// </summary>
    /// <param name="n"></param>
    public void SetCustomerQueueNumber(int n)
    {
        _board.SetQueNumber(n);
    }
    /// <summary>
    /// 设置扩大队列按钮的回调
    /// </summary>
    /// <param name="callback"></param>
    public void SetBoardClickListener(UnityAction callback)
    {
        _board.SetCallBack(callback);
    }
    /// <summary>
    /// 给完成解锁的时候播放烟花
    /// </summary>
    public void PlayFireWork()
    {
        // Each child of _sceneUp must have a first child carrying a ParticleSystem; all of them
        // are started in one pass.
        for (int i = 0; i < _sceneUp.transform.childCount; i++)
        {
            GameObject child = _sceneUp.transform.GetChild(i).gameObject;
            child.transform.GetChild(0).GetComponent<ParticleSystem>().Play();
        }
    }
}
