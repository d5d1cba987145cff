/*
 * Drives a confession popup. Init either plays the accepted-confession animation directly or takes
 * over a separate UI object's buttons and text, fills in localized text and fades that UI in.
 * Every path ends in ShowDirectionAndEnd, which destroys the UI object and plays the animator
 * triggers for the chosen outcome. It sends an answer packet where one applies, then sends a
 * request with the post's id and destroys this object. Init must run first, since the coroutines
 * read _post, _ui and _animator set there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Panel_Confession : MonoBehaviour
{
    /// <summary>
    /// Seconds waited after each outcome's animator trigger before the next step; the IN path waits
    /// IN_PLAYTIME and then a further fixed 1.0 second.
    /// </summary>
    const float IN_PLAYTIME = 0.5f;
    const float YES_PLAYTIME = 1.0f;
    const float NO_PLAYTIME = 0.6f;

    public Button acceptBtn;
    public Button rejectBtn;

    public Text content;

    /// <summary>
    /// The post being answered; its sender id and post id go into the outgoing packets.
    /// </summary>
    lesiam.TPost _post;

    Panel_Confession_UI _ui ;
    Animator _animator;

    public void Init(Panel_Confession_UI ui, lesiam.TPost post)
    {
        Scene_Lobby scene = Scene_Lobby.Get();
        _post = post;
        _ui = ui;

        _animator = GetComponent<Animator>();

        // A couple-accept post needs no answer, so the buttons are skipped and the IN outcome runs
        // at once.
        if(post.type == (int)lesiam.Packet.Type.PKT_GS_SE_COUPLE_ACCEPT)
        {
            StartCoroutine(ShowDirectionAndEnd(DirectionType.IN)) ;
            return;
        }

        _animator.SetTrigger("couple_in");
        // These assignments replace any references set in the inspector with the UI object's own.
        acceptBtn = ui.acceptBtn;
        rejectBtn = ui.rejectBtn;
        content = ui.content;
        // Each button's label is read from its first child.
        Text acceptText = acceptBtn.transform.GetChild(0).GetComponent<Text>();
        Text rejectText = rejectBtn.transform.GetChild(0).GetComponent<Text>();

        acceptBtn.onClick.AddListener(()=>
        {
            StartCoroutine(ShowDirectionAndEnd(DirectionType.YES)) ;
        });

        rejectBtn.onClick.AddListener(()=>
        {
            StartCoroutine(ShowDirectionAndEnd(DirectionType.NO));
        }) ;

        acceptText.text = LocalizerUtility.Localized("label_confession_accept");
        rejectText.text = LocalizerUtility.Localized("btn_cancel");
        // The template receives the sender name, stripped of NGUI symbols, as the first argument
        // and the msg1 text as the second.
        content.text = string.Format(LocalizerUtility.Localized("label_confession_msg2"), Utility.RemoveNGUISymbols(_post.fromPlayerName),  LocalizerUtility.Localized("label_confession_msg1") );
        StartCoroutine(this.UIAppearance());
    }

    IEnumerator UIAppearance()
    {
        // Alpha is set to 0 before the controls are activated, so they appear invisible and then
        // fade in.
        yield return new WaitForSeconds(0.5f);

        CanvasGroup canvasGroup=_ui.GetComponent<CanvasGroup>();
        canvasGroup.alpha = 0f;

        Utility.SetActive(acceptBtn, true);
        Utility.SetActive(rejectBtn, true);
        Utility.SetActive(content,true);

        while(canvasGroup.alpha < 1.0f)
        {
            // At 10 per second, the fade from 0 to 1 takes about 0.1 seconds.
            canvasGroup.alpha += 10.0f * Time.deltaTime;

            yield return null;
        }
    }

    enum DirectionType
    {
        IN = 0 ,
        YES = 1 ,
        NO = 2 ,
    }

    IEnumerator ShowDirectionAndEnd(DirectionType type)
    {
        // Removes the buttons and text before the outcome animation plays.
        if (_ui != null)
        {
            Destroy(_ui.gameObject);
        }

        if(type == DirectionType.IN) // 상대방이 수락할 경우
        {
            _animator.SetTrigger("couple_accept_in");
            yield return new WaitForSeconds(IN_PLAYTIME);

            _animator.SetTrigger("couple_accept_out");
            yield return new WaitForSeconds(1.0f);
        }
        else if(!Scene_Lobby.Get().canGetCoupleAccept && type == DirectionType.YES)
        {
            _animator.SetTrigger("couple_yes");
            yield return new WaitForSeconds(YES_PLAYTIME);

            lesiam.AnswerConfession req = new lesiam.AnswerConfession();
            req.playerID = _post.fromPlayerID;
            req.accept = true;
            ClientManager.SendPacket(lesiam.Packet.Type.PKT_CL_AW_COUPLE_REQACCEPT, req);

            Scene_Lobby.Get().canGetCoupleAccept = true;
        }
        else if(type == DirectionType.NO)
        {
            _animator.SetTrigger("couple_no");
            yield return new WaitForSeconds(NO_PLAYTIME);

            lesiam.AnswerConfession req2 = new lesiam.AnswerConfession();
            req2.playerID = _post.fromPlayerID;
            req2.accept = false;
            ClientManager.SendPacket(lesiam.Packet.Type.PKT_CL_AW_COUPLE_REQACCEPT, req2);
        }

        // This step runs for every outcome, including a YES that skipped the answer.
        lesiam.RequestGetPost postReq = new lesiam.RequestGetPost();
        postReq.postID = _post.postID;
        ClientManager.SendPacket(lesiam.Packet.Type.PKT_CL_AW_COUPLE_ACCEPT, postReq);

        Destroy(this.gameObject);
    }
}
