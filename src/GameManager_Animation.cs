/*
 * Plays DOTween fly-to animations for order items on pooled nodes made by
 * GameManager.M_Prefab.NewOrder, parented under an "ActionNodes" child created in Awake. Each Add
 * method takes a node, shows a sprite from the "food" atlas and tweens it from start to end. When
 * the tween completes, the callback runs and DestroyNode recycles the node. At most 30 inactive
 * nodes are kept; extras are destroyed. Awake must run before GetNode creates new nodes, because
 * nodesParent is set there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

public class GameManager_Animation : MonoBehaviour
{
    private Transform nodesParent;

   

    List<GameObject> moveNodes = new List<GameObject>();
    /// <summary>
    /// Inactive nodes waiting for reuse, filled by DestroyNode and drained by GetNode.
    /// </summary>
    Queue<GameObject> pool = new Queue<GameObject>();
    const int sizeMax = 30;
    private void Awake()
    {
        GameObject obj = new GameObject("ActionNodes");
        obj.transform.parent = gameObject.transform;
        obj.transform.position = Vector3.zero;

        nodesParent = obj.transform;
    }



    public void AddMotionReceiveOrder(Vector2 startPos, Vector2 endPos, string spriteId, UnityAction callback = null)
    {

        var newNode = GetNode();
        Sprite sprite = GameManager.M_SpriteAtlas.GetSprite("food", spriteId);
        newNode.GetComponent<Probe_Helper_Order>().SetMotionNode(MotionType.ReceiveOrder, sprite);
        newNode.GetComponent<Probe_Helper_Order>().SetSortingOrder(1000);
        newNode.GetComponent<Probe_Helper_Order>().ShowEffect(true);

        newNode.transform.position = startPos;

        // Reused nodes keep the shrunken, rotated transform from an earlier ReceiveOrder tween, so
        // scale and rotation are reset before animating.
        newNode.transform.localScale = Vector3.one;
        newNode.transform.localRotation = Quaternion.identity;
        var seq = DOTween.Sequence();
        // Append starts the sequence, and each Join runs alongside it: the move, the shrink to 0.2
        // and the 180° spin all last 1 second together.
        seq.Append(newNode.transform.DOMove(endPos, 1));
        seq.Join(newNode.transform.DOScale(Vector3.one * 0.2f, 1));
        seq.Join(newNode.transform.DOLocalRotateQuaternion(Quaternion.Euler(0,0,180), 1));
        seq.onComplete = () =>
        {
            // The callback runs before the node goes back to the pool.
            if (callback != null) callback();
            DestroyNode(newNode);
            
        };
        seq.Play();
    }

    public void AddMotionBeginCook(Vector2 startPos, Vector2 endPos, string spriteId, UnityAction callback = null)
    {
        var newNode = GetNode();
        Sprite sprite = GameManager.M_SpriteAtlas.GetSprite("food", spriteId);
        newNode.transform.localScale = Vector3.one;
        newNode.transform.localRotation = Quaternion.identity;
        newNode.GetComponent<Probe_Helper_Order>().SetMotionNode(MotionType.BeginCook, sprite);
        newNode.GetComponent<Probe_Helper_Order>().SetSortingOrder(1000);
        newNode.GetComponent<Probe_Helper_Order>().ShowEffect(true);
        newNode.transform.position = startPos;

        // A plain 0.7 second move with no scale or spin.
        newNode.transform.DOMove(endPos, 0.7f).onComplete = () =>
        {
            if (callback != null) callback();
            DestroyNode(newNode);
        };
    }

    public void AddMotionCookOver(Vector2 startPos, Vector2 endPos, string spriteId, int dishLevel, UnityAction callback = null)
    {
        var newNode = GetNode();
        newNode.transform.localScale = Vector3.one;
        Sprite sprite = GameManager.M_SpriteAtlas.GetSprite("food", spriteId);
        newNode.transform.localScale = Vector3.one;
        newNode.transform.localRotation = Quaternion.identity;
        newNode.GetComponent<Probe_Helper_Order>().SetMotionNode(MotionType.CookOver, sprite);
        newNode.GetComponent<Probe_Helper_Order>().SetSortingOrder(1000);
        newNode.GetComponent<Probe_Helper_Order>().ShowEffect(true);
        newNode.transform.position = startPos;

        newNode.transform.DOMove(endPos, 0.7f).onComplete = () =>
        {
            if (callback != null) callback();
            DestroyNode(newNode);
        };
    }


    public void ClearAnimationByBarId(long id)
    {

    }


    /// <summary>
    /// 带缓冲池的
    /// </summary>
    /// <returns></returns>
    private GameObject GetNode()
    {
        if (pool.Count > 0)
        {
            var node = pool.Dequeue();

            // Dequeued nodes are reactivated with their old transform; the callers set position,
            // scale and rotation.
            node.SetActive(true);
            return node;
        }
        else
        {
            var gameobject = GameManager.M_Prefab.NewOrder(nodesParent);
            gameobject.SetActive(true);
            return gameobject;
        }
    }

    public void DestroyNode(GameObject theNode)
    {
        theNode.SetActive(false);

        // The node is deactivated in every case; it is only destroyed when the pool already holds
        // 30.
        if (pool.Count < sizeMax)
            pool.Enqueue(theNode);
        else
        {
            Object.Destroy(theNode);
        }
    }




}
