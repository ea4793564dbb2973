/*
 * Shows total earnings and keeps music and sound toggles in step with AudioManager. Each toggle's
 * label is picked from two texts by its current state. A reset button clears the save and quits,
 * and a second button adds currency.
 */
using UnityEngine;

public class Panel_RoleInfo : BasePanel
{
    protected override void OnEnter(params object[] objs)
    {
        InitUI(objs);
    }

    protected override void OnExit()
    {
    }


    void InitUI(params object[] objs)
    {
        GetNode("close").SetListener_Button(CloseUI);
        GetNode("allEarnings").SetText("x" + BigNum.ToLargeNum(GameManager.M_DataRt.PlayerData.AllEarnings));

        // isOn is assigned here, before the listener below is attached.
        var tog_music = GetNode("toggle_music").GetComponent<UnityEngine.UI.Toggle>();
        tog_music.isOn = AudioManager.Am.BGMOn;
        GetNode("toggle_music").transform.Find("Text").gameObject.SetText(AudioManager.Am.BGMOn?"音乐/关":"音乐/开");

        GetNode("toggle_music").SetListener_Toggle((b) =>
        {
            GetNode("toggle_music").transform.Find("Text").gameObject.SetText(b ? "音乐/关" : "音乐/开");

            // The label is refreshed first. The audio call is then skipped when AudioManager
            // already has that state, so a toggle that matches it causes no sound change and no
            // click.
            if (AudioManager.Am.BGMOn == b)
                return;
            AudioManager.Am.TurnOnMusic(b,true);
            AudioManager.Am.PlaySound("Sound/dianji");
        });

        var tog_sound = GetNode("toggle_sound").GetComponent<UnityEngine.UI.Toggle>();
        tog_sound.isOn = AudioManager.Am.SoundOn;
        GetNode("toggle_sound").transform.Find("Text").gameObject.SetText(AudioManager.Am.SoundOn ? "音效/关" : "音效/开");

        GetNode("toggle_sound").SetListener_Toggle((b) =>
        {
            GetNode("toggle_sound").transform.Find("Text").gameObject.SetText(b ? "音效/关" : "音效/开");

            if (AudioManager.Am.SoundOn == b)
                return;
            AudioManager.Am.TurnOnSound(b,true);
        });

        GetNode("btn_reset").SetListener_Button(() =>
        {
            // The sequence clears the save key, reloads runtime data, closes the panel and
            // broadcasts ResetData, then quits. Application.Quit has no effect in the Unity
            // editor, so there the game keeps running after the reset.
            PlayerPrefs.DeleteKey("chuanchuan_save");
            GameManager.M_DataRt.load();
            GameManager.M_UI.PopPanel();
            EventHelper.Dispatch(GameEventType.ResetData);
            Application.Quit();
        });

        GetNode("btn_reset2").SetListener_Button(() =>
        {
            // Adds a flat 1000000 of DishesLib.BillingCurrency, then closes the panel.
            GameManager.M_Main.GeneralContral.AddMoney(DishesLib.BillingCurrency, 1000000, true);
            GameManager.M_UI.PopPanel();
        });
    }

    public void CloseUI()
    {
        GameManager.M_UI.PopPanel();
    }
}
