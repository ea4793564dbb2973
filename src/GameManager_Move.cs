/*
 * Moves objects along waypoint paths. The Add methods attach or reuse a WayFinding component,
 * build a point list and register it, and FixedUpdate steps every registered entry until it
 * reports arrival. Arrived entries are collected first and removed after the loop, because
 * removing from a List inside its own foreach throws. An object already moving is rejected with
 * null unless reset is true. ProductPath plans over the scene's waypoints: a direct line when
 * possible, otherwise vertical then horizontal steps between neighbours.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// manager staff position and moving
/// </summary>
public class GameManager_Move : MonoBehaviour
{
    // self
    [SerializeField] private List<WayFinding> wayFindingList = new List<WayFinding>();
    /// <summary>
    /// Scratch list refilled on each FixedUpdate with the entries that arrived.
    /// </summary>
    private List<WayFinding> reachList = new List<WayFinding>();

    void Start()
    {
    }
    
   
    /// <summary>
    /// if this gameObject in wayFinding ?
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public bool ObjMoving(GameObject obj)
    {
        // An object without a WayFinding counts as not moving.
        WayFinding wayf = obj.GetComponent<WayFinding>();
        if (wayf != null)
        {
            return wayFindingList.Contains(wayf);
        }
        return false;
    }
    void FixedUpdate()
    {
        reachList.Clear();
        foreach (WayFinding item in wayFindingList)
        {
            if (!item.ReachAimPoint())
                item.UpdatePos();
            else
                reachList.Add(item);
        }
        foreach (WayFinding item in reachList)
        {
            wayFindingList.Remove(item);
            // The callback runs after removal, so it can start a new path for the same object
            // without being rejected as a repeat.
            item.CallBackAfter();
            
        }
    }
    public WayFinding AddWayFinding(Probe_Helper_Scene _scene,GameObject _obj,Vector2 aimPos,UnityAction callback = null,bool reset = false)
    {
        WayFinding wf = _obj.gameObject.GetComponent<WayFinding>();
        if (wf == null)
        {
            wf = _obj.gameObject.AddComponent<WayFinding>();
        }
        //repeat effect
        if (wayFindingList.Contains(wf) )
        {
            if(reset)
            {
                wayFindingList.Remove(wf);
            }
            else
            {
                return null;
            }
            
        }
        List<Vector2> _wayPoints = ProductPath(_scene,_obj.transform.position,aimPos);
        
        wf.StartWayFinding(_wayPoints,callback);
        // When the object already stands at aimPos the path is empty; the WayFinding still
        // receives it but is not registered, so FixedUpdate never steps it.
        if(_wayPoints.Count > 0)
            wayFindingList.Add(wf);
        return wf;
    }

    public WayFinding AddWayFindingOutQueue(Probe_Helper_Scene _scene,GameObject _obj,Vector3 queStartPos,Vector2 aimPos,UnityAction callback = null,bool reset = false)
    {
        WayFinding wf = _obj.GetComponent<WayFinding>();
        if (wf == null)
            wf = _obj.gameObject.AddComponent<WayFinding>();
        //repeat effect
        if (wayFindingList.Contains(wf) )
        {
            if(reset)
            {
                wayFindingList.Remove(wf);
            }
            else
            {
                return null;
            }
        }
        
        // Planned from the queue start, with the current position put in front when it differs, so
        // the object walks to queStartPos first. Unity compares vectors approximately here, and
        // this entry is registered even when the path is empty.
        List<Vector2> _wayPoints = ProductPath(_scene,queStartPos,aimPos);
        if(_obj.transform.position != queStartPos)
            _wayPoints.Insert(0, _obj.transform.position);
        
        wf.StartWayFinding(_wayPoints,callback);
        wayFindingList.Add(wf);
        return wf;
    }
    /// <summary>
    /// let obj straight to a points obj.pos->aimPos
    /// </summary>
    /// <param name="_obj"></param>
    /// <param name="aimPos"></param>
    /// <param name="callback"></param>
    /// <returns></returns>
    public WayFinding AddStraightWayFinding(GameObject _obj,Vector2 aimPos,UnityAction callback = null,bool reset = false)
    {
        WayFinding wf = _obj.gameObject.GetComponent<WayFinding>();
        if (wf == null)
        {
            wf = _obj.gameObject.AddComponent<WayFinding>();
        }
        //repeat effect
        if (wayFindingList.Contains(wf) )
        {
            if(reset)
            {
                wayFindingList.Remove(wf);
            }
            else
            {
                return null;
            }
            
        }
        // Just two points, current position and target, with no waypoint or scene lookup.
        List<Vector2> _wayPoints = new List<Vector2>();
        _wayPoints.Add(_obj.transform.position);
        _wayPoints.Add(aimPos);
        wf.StartWayFinding(_wayPoints,callback);
        wayFindingList.Add(wf);
        return wf;
    }

    public void RemoveWayFinding(GameObject _obj)
    {
        WayFinding wf = _obj.GetComponent<WayFinding>();
        
        // Stops movement without running the callback; the component stays on the object.
        if (wf != null && wayFindingList.Contains(wf))
        {
            wayFindingList.Remove(wf);
        }
    }
    
    
    /// <summary>
    /// 生成路线
    /// </summary>
    /// <param name="curPos"></param>
    /// <param name="aimPos"></param>
    /// <returns></returns>
    List<Vector2> ProductPath(Probe_Helper_Scene _scene,Vector2 curPos, Vector2 aimPos)
    {
        // Empty when already at the target, since Unity's Vector2 == compares approximately;
        // otherwise the list starts with curPos.
        List<Vector2> wayPoints = new List<Vector2>();
        if (curPos == aimPos)
        {
            return wayPoints;
        }

        wayPoints.Add(curPos);

        // A clear straight line needs only the start and the end.
        if (_scene.IsTowPositionDirectThrough(curPos, aimPos))
        {
            wayPoints.Add(aimPos);
            return wayPoints;
        }

        int wpCur, wpAim;

        // Both ends snap to their nearest waypoint indices; when they share one, the path passes
        // through that single waypoint.
        wpCur = _scene.GetWayPointNearestTo(curPos);
        wpAim = _scene.GetWayPointNearestTo(aimPos);
        // 判断靠近
        if (wpCur == wpAim)
        {
            wayPoints.Add(_scene.GetWayPointPosition(wpCur));
            wayPoints.Add(aimPos);
            return wayPoints;
        }
        int tempWp = wpCur;
        // Each pass tries one vertical step, then one horizontal step toward wpAim, adding the
        // waypoint being left. A negative index from GetWayPointInDirection means no neighbour,
        // and that step is skipped. Example: from a waypoint at (0,0) toward (1,1), the first pass
        // adds (0,0) and moves up to (0,1), then adds (0,1) and moves right to (1,1), ending the
        // loop.
        while (tempWp != wpAim)
        {
            // 判断y轴
            if (_scene.GetWayPointPosition(tempWp).y < _scene.GetWayPointPosition(wpAim).y)
            {
                int upWp = _scene.GetWayPointInDirection(tempWp, Vector2.up);
                if (upWp >= 0)
                {
                    wayPoints.Add(_scene.GetWayPointPosition(tempWp));
                    tempWp = upWp;
                }
            }
            else if (_scene.GetWayPointPosition(tempWp).y > _scene.GetWayPointPosition(wpAim).y)
            {
                int downWp = _scene.GetWayPointInDirection(tempWp, Vector2.down);
                if (downWp >= 0)
                {
                    wayPoints.Add(_scene.GetWayPointPosition(tempWp));
                    tempWp = downWp;
                }
            }
            // 判断x轴
            if (_scene.GetWayPointPosition(tempWp).x > _scene.GetWayPointPosition(wpAim).x)
            {
                int leftWp = _scene.GetWayPointInDirection(tempWp, Vector2.left);
                if (leftWp >= 0)
                {
                    wayPoints.Add(_scene.GetWayPointPosition(tempWp));
                    tempWp = leftWp;
                }
            }
            else if (_scene.GetWayPointPosition(tempWp).x < _scene.GetWayPointPosition(wpAim).x)
            {
                int rightWp = _scene.GetWayPointInDirection(tempWp, Vector2.right);
                if (rightWp >= 0)
                {
                    wayPoints.Add(_scene.GetWayPointPosition(tempWp));
                    tempWp = rightWp;
                }
            }
        }
        // The loop adds each waypoint only as it leaves it, so the final waypoint is added here,
        // followed by the exact target.
        wayPoints.Add(_scene.GetWayPointPosition(wpAim));
        wayPoints.Add(aimPos);
        return wayPoints;
    }
    
    public void Destroy()
    {
        // Clears without running any callbacks; the WayFinding components stay on their objects.
        wayFindingList.Clear();
        reachList.Clear();
    }
}
