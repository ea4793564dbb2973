/*
 * Relays Unity mouse press and release on this object's collider to two optional callbacks that
 * other code registers; each setter replaces any earlier callback.
 */
using UnityEngine;

public class Probe_Helper_SpeedUpArea:MonoBehaviour
{
    private UnityEngine.Events.UnityAction callbackPress;
    private UnityEngine.Events.UnityAction callbackUp;

    public void SetCallBackPress(UnityEngine.Events.UnityAction callBack)
    {
        this.callbackPress = callBack;
    }

    public void SetCallBackUp(UnityEngine.Events.UnityAction callBack)
    {
        this.callbackUp = callBack;
    }

    protected void OnMouseDown()
    {
        // A press before any callback is set is ignored.
        if (callbackPress!=null) callbackPress();
    }

    protected void OnMouseUp()
    {
        if (callbackUp != null) callbackUp();
    }
}
