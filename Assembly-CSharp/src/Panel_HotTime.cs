/*
 * Builds the hot-time event popup from the login result. It shows the comment and event texture,
 * plus a gold cell and an experience cell for each ratio above 1. The number of shown cells sets
 * the background size and the positions of the cells and the close button. If neither ratio is
 * above 1, the panel is never activated.
 */
using Global;
using UnityEngine;

public class Panel_HotTime : PopupPanel
{
    [SerializeField]
    private UILabel _comment = null;
    [SerializeField]
    private UITexture _eventTexture = null;
    [SerializeField]
    private UISprite _background = null;
    [SerializeField]
    private GameObject _expCell = null;
    [SerializeField]
    private UILabel _expLabel = null;
    [SerializeField]
    private GameObject _goldCell = null;
    [SerializeField]
    private UILabel _goldLabel = null;
    [SerializeField]
    private GameObject _closeBtn = null;

    public void Show()
    {
        lesiam.LoginResult data = GameManager.Get().loginResult;
        float goldRatio = data.hottimeGoldRatio;
        float expRatio = data.hottimeEXPRatio;
        _comment.text = data.hottimeComment;

        _eventTexture.mainTexture = (Utility.LoadResource(GlobalUtility.GlobalAssetFullName("UI/Textures/Letter/event"), typeof(Texture2D), true) as Texture2D);

        int cellCount = 0;
        if(goldRatio > 1f)
        {
            cellCount++;
            _goldCell.SetActive(true);
            // The ratio is shown as a percent, so a ratio of 1.5 fills the template with 150.
            _goldLabel.text = string.Format(LocalizerUtility.Localized("hottime_gold_desc"), (goldRatio * 100f)) ;
        }
        else
        {
            _goldCell.SetActive(false);
        }

        if(expRatio > 1f)
        {
            cellCount++;
            _expCell.SetActive(true);
            _expLabel.text = string.Format(LocalizerUtility.Localized("hottime_exp_desc"), (expRatio * 100f));
        }
        else
        {
            _expCell.SetActive(false);
        }

        // Returning here leaves the panel inactive, because activation happens only at the end.
        if(cellCount == 0)
            return ;

        // Both cells go to the origin, but only the active one is visible, on the narrower
        // background.
        if(cellCount == 1)
        {
            _background.SetDimensions(384,362);
            _goldCell.transform.localPosition = Vector3.zero ; 
            _expCell.transform.localPosition = Vector3.zero ; 
            _closeBtn.transform.localPosition = new Vector3(210f, 140f);
        }
        else if(cellCount == 2)
        {
            // Two cells sit 120 units either side of centre, gold on the right and experience on
            // the left.
            _background.SetDimensions(524,362);
            _goldCell.transform.localPosition = new Vector3(120f, 0f, 0f);
            _expCell.transform.localPosition = new Vector3(-120f, 0f, 0f);
            _closeBtn.transform.localPosition = new Vector3(290f, 140f);
        }

        Utility.SetActive(this,true);
    }

    public void OnClose()
    {
        Utility.SetActive(this,false);
    }

    public override bool OnBack () {
        if (isOpen)
        {
            OnClose();
            return false;
        }
        return true;
    }
}
