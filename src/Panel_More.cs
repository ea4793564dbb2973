/*
 * Slides the bear animation 2000 units left over 12 seconds. After a one-second timer it shows
 * panel_show with a pulsing image. OnExit unregisters that timer and kills the current fade tween.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class Panel_More : BasePanel
{
    private Tween shadeTween;

    protected override void OnEnter(params object[] objs)
    {
        InitUI(objs);
    }

    protected override void OnExit()
    {
        TimerManager.UnRegister("showMore");
        if (shadeTween != null) shadeTween.Kill();
    }

    public void InitUI(params object[] objs)
    {
        GetNode("close").SetListener_Button(CloseUI);
        var posStartX = GetNode("skeAni_bear").transform.localPosition.x;
        GetNode("skeAni_bear").transform.DOLocalMoveX(posStartX - 2000f, 12f);
        TimerManager.Register("showMore", 1f, (object[] p) => {
            GetNode("panel_show").SetActive(true);
            shadeEffect(0.3f, 1f, 1f);
        });
    }
    /// <summary>
    /// Fades image_pleaseExpect's alpha from fromValue to toValue over duration, then starts again
    /// with the bounds swapped, so the image pulses between 0.3 and 1 without end. shadeTween
    /// always holds the newest tween, which is the one OnExit kills.
    /// </summary>
    private void shadeEffect(float fromValue, float toValue, float duration)
    {
        Color temColor = GetNode("image_pleaseExpect").GetComponent<Image>().color;
        temColor.a = fromValue;
        var tween = DOTween.ToAlpha(() => temColor, x => temColor = x, toValue, duration);
        shadeTween = tween;
        tween.onUpdate = () =>
        {
            GetNode("image_pleaseExpect").SetColor_Image(temColor);
        };
        tween.onComplete = () =>
        {
            shadeEffect(toValue, fromValue, duration);
        };
    }
    public void CloseUI()
    {
        GameManager.M_UI.PopPanel();
    }
}
