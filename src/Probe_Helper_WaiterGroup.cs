/*
 * Keeps a left and a right waiter in step. SetRole creates or replaces both by name through the
 * waiter factory and places them on their anchor transforms. The other commands pass each speed,
 * time-scale, walk, carry or turn request on to both. SetRole must run before Walk, Carry, Turn or
 * SortingOrder, because these use both waiters without null checks; SetSpeed and SetTimeScale skip
 * missing ones.
 */
using UnityEngine;

public class Probe_Helper_WaiterGroup : MonoBehaviour
{
    [SerializeField] private Transform leftPos;
    [SerializeField] private Transform rightPos;
    [SerializeField] private Transform midPos;

    DataRt_Waiter leftWaiter;
    DataRt_Waiter rightWaiter;
    // 是否空手
    bool emptyHands;

    public Transform DishPos { get { return midPos; } }

    /// <summary>
    /// Reports the left waiter's sorting order for the whole pair.
    /// </summary>
    public int SortingOrder { get { return leftWaiter.SortingOrder; } }

    /// <summary>
    /// A waiter whose prototype ID already matches its requested name is kept. For example,
    /// SetRole("A","B") after SetRole("A","C") destroys and recreates only the right waiter.
    /// </summary>
    public void SetRole(string leftWaiterName, string rightWaiterName)
    {
        if (leftWaiter != null && leftWaiter.ProtoID != leftWaiterName)
        {
            GameManager.M_Database.Productor_Waiter.DestoryWaiter(leftWaiter);
            leftWaiter = null;
        }

        if (rightWaiter != null && rightWaiter.ProtoID != rightWaiterName)
        {
            GameManager.M_Database.Productor_Waiter.DestoryWaiter(rightWaiter);
            rightWaiter = null;
        }

        if(leftWaiter == null)
        {
            leftWaiter = GameManager.M_Database.Productor_Waiter.CreateWaiterByName(leftWaiterName);
            leftWaiter.Role.transform.SetParent(leftPos);
            leftWaiter.SetPos(leftPos.transform.position);
        }

        if(rightWaiter == null)
        {
            rightWaiter = GameManager.M_Database.Productor_Waiter.CreateWaiterByName(rightWaiterName);
            rightWaiter.Role.transform.SetParent(rightPos);
            rightWaiter.SetPos(rightPos.transform.position);
        }
    }

    public void SetSpeed(float speed)
    {
        if(leftWaiter != null)
        {
            leftWaiter.SetSpeed(speed);
        }
        if(rightWaiter != null)
        {
            rightWaiter.SetSpeed(speed);
        }
    }

    public void SetTimeScale(float timeScale)
    {
        if (leftWaiter != null)
        {
            leftWaiter.SetActionTimeScale(timeScale);
        }
        if (rightWaiter != null)
        {
            rightWaiter.SetActionTimeScale(timeScale);
        }
    }

    public void Walk()
    {
        emptyHands = true;

        leftWaiter.Role.WalkEmptyHanded();
        rightWaiter.Role.WalkEmptyHanded();
    }

    public void Carry()
    {
        emptyHands = false;

        leftWaiter.Role.WalkWithDish();
        rightWaiter.Role.WalkWithDish();
        // Carrying forces opposite facings: the left waiter ends up facing forward and the right
        // one facing away, each turned only when needed.
        if (!leftWaiter.Role.IsForward()) leftWaiter.Role.Turn();
        if (rightWaiter.Role.IsForward()) rightWaiter.Role.Turn();
    }

    public void Turn(Vector2 direct)
    {
        // Turn only has an effect after Walk; once Carry has run, the facings it set are kept.
        if(emptyHands)
        {
            leftWaiter.Role.Turn(direct);
            rightWaiter.Role.Turn(direct);
        }
    }

    public void OnDestroy()
    {
    }
}
