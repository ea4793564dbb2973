/*
 * Controls a Spine-animated radio prop and an optional world-space progress canvas. Awake finds
 * the skeleton under Visible/Model/radio, sets its draw order and then calls Init to build the
 * canvas. The icon and progress methods use that canvas, so they need _processTrans to be
 * assigned. Play and Stop switch between two looping idle animations and turn the effect on or
 * off.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class Probe_Helper_Radio : MonoBehaviour
{
    /// <summary> 特效  </summary>
    [SerializeField] GameObject effect;
    [SerializeField] Transform _processTrans;
    SkeletonAnimation skeAnim;
    Slider processBar;
    Image chargeIcon;
    Image ADIcon;

    private void Awake()
    {
        skeAnim = this.transform.Find("Visible/Model/radio").GetComponent<SkeletonAnimation>();
        SetSortingOrders();
        Init();
    }

    public void Init()
    {
        // Without _processTrans no canvas is built, and processBar, chargeIcon and ADIcon stay
        // null.
        if (_processTrans != null) {
            var spCanvas = GameManager.M_Prefab.NewProcessCanvas2(transform);
            spCanvas.transform.position = _processTrans.position;
            spCanvas.GetComponent<Canvas>().worldCamera = GameManager.MainCamera;
            spCanvas.SetActive(true);
            processBar = spCanvas.transform.Find("Slider").GetComponent<Slider>();

            chargeIcon = spCanvas.transform.Find("chargeIcon").GetComponent<Image>();
            ADIcon = spCanvas.transform.Find("ADIcon").GetComponent<Image>();
        }
    }

    public void Play() {
        skeAnim.AnimationState.SetAnimation(0, "idle2", true);
        effect.SetActive(true);
    }

    public void Stop() {
        skeAnim.AnimationState.SetAnimation(0, "idle1", true);
        effect.SetActive(false);
    }


    /// <summary>
    /// Each state setter leaves at most one icon visible: charge shows chargeIcon, auto shows
    /// ADIcon, and normal hides both.
    /// </summary>
    public void SetChargeState() {
        chargeIcon.gameObject.SetActive(true);
        ADIcon.gameObject.SetActive(false);
    }
    public void SetNormalState() {
        chargeIcon.gameObject.SetActive(false);
        ADIcon.gameObject.SetActive(false);
    }
    public void SetAutoState() {
        chargeIcon.gameObject.SetActive(false);
        ADIcon.gameObject.SetActive(true);
    }

    public void UpdateChargingState(float chargeProcess)
    {
        // Charging and speed-up progress both write to the same slider, so the bar shows whichever
        // was updated last.
        processBar.gameObject.SetProcess_Slider(chargeProcess);
    }

    public void UpdateSpeedUpProcess(float process)
    {
        processBar.gameObject.SetProcess_Slider(process);
    }

    public void SetSortingOrders()
    {
        skeAnim.GetComponent<MeshRenderer>().sortingLayerName = "ForeGround";
        // The order is taken from the y position only when this runs, which is in Awake, so a
        // radio that moves later needs another call.
        skeAnim.GetComponent<MeshRenderer>().sortingOrder = Util_Normal.Y2SortingOrder(this.transform.position.y);
    }
}
