/*
 * A modal message panel whose layout depends on which of two message classes arrives as the first
 * OnEnter argument. Title_Content_Msg gives a title, content and a single confirm button.
 * Confirm_Cancel_Msg hides the title and shows confirm and cancel according to its flags. Each
 * button runs its optional callback and then pops the panel through the UI manager.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Callbacks may be left null; the button handlers check before invoking.
/// </summary>
public class Confirm_Cancel_Msg
{
    public string content;
    public bool showConfirmBtn;
    public bool showCancelBtn;
    public UnityAction confirmCall;
    public UnityAction cancelCall;
}

public class Title_Content_Msg
{
    public string title;
    public string content;
    public UnityAction confirmCall;

    public Title_Content_Msg(string title, string content,
        UnityAction confirmCall)
    {
        this.title = title;
        this.content = content;
        this.confirmCall = confirmCall;
    }
}



public class Panel_Msg : BasePanel
{
    protected override void OnEnter(params object[] objs)
    {
        // Matching uses exact GetType equality, so a subclass of either message class matches
        // neither branch. An empty objs throws, and so does a null first element, when GetType is
        // called.
        if (objs[0].GetType()== typeof(Title_Content_Msg))
        {
            Title_Content_Msg msgDada = (Title_Content_Msg)objs[0];
            InitUI(msgDada);
        }

        if (objs[0].GetType() == typeof(Confirm_Cancel_Msg))
        {
            Confirm_Cancel_Msg msgDada = (Confirm_Cancel_Msg)objs[0];
            InitUI(msgDada);
        }
    }

    protected override void OnExit()
    {

    }

    void InitUI(Title_Content_Msg msgDada)
    {
        if (msgDada != null)
        {
           
            // The callback runs before PopPanel, so it executes while this panel is still showing.
            GetNode("btn_confirm").SetListener_Button(() => 
            {
                if (msgDada.confirmCall != null)
                    msgDada.confirmCall.Invoke();
                GameManager.M_UI.PopPanel();
            });


            GetNode("txt_title").SetText(msgDada.title);

            GetNode("txt_content").SetText(msgDada.content);

            // Cancel is hidden because this message class offers only a confirm action.
            GetNode("btn_cancel").SetActive(false);
        }
    }
    void InitUI(Confirm_Cancel_Msg msgDada)
    {
        if (msgDada != null)
        {

            // This message class carries no title, so the title node is hidden rather than left
            // showing old text.
            GetNode("txt_title").SetActive(false);


            GetNode("btn_confirm").SetActive(msgDada.showConfirmBtn);
            // The listener is attached even when the button is hidden by showConfirmBtn.
            GetNode("btn_confirm").SetListener_Button(() =>
            {
                if (msgDada.confirmCall != null)
                msgDada.confirmCall.Invoke();
                GameManager.M_UI.PopPanel();
            });

            GetNode("btn_cancel").SetActive( msgDada.showCancelBtn);
            GetNode("btn_cancel").SetListener_Button(() =>
            {
                if (msgDada.cancelCall != null)
                    msgDada.cancelCall.Invoke();
                // Same order as confirm: the optional callback runs first, then the panel is
                // popped.
                GameManager.M_UI.PopPanel();
            });

            GetNode("txt_content").SetText(msgDada.content);            
        }
    }






}
