/*
 * Shows one notice entry, either text or image, and remembers its index and link. A caller sets it
 * up with InitText or InitImage. For image notices, the texture is shown only after SetImage is
 * called. A click on the image opens the stored URL.
 */
using System;
using System.Text;
using lesiam;
using UnityEngine;

public class NoticeCell : MonoBehaviour
{
    public const int TextNotice = 1;
    public const int ImageNotice = 2;

    [SerializeField] GameObject _textNoticeFormat;
    [SerializeField] UILabel _textNoticeTitleLabel;
    [SerializeField] UILabel _textNoticeLabel;

    [SerializeField] UITexture _texture;

    int _idx;
    int _noticeType;
    string _noticeUrl;

    public int index { get { return _idx; } }

    public void InitText(int idx, string text, string url = null)
    {
        _idx = idx;

        _textNoticeFormat.SetActive(true);
        // Splits on Environment.NewLine and drops empty lines. For example, "Title", NewLine, "A",
        // NewLine, NewLine, "B" gives the parts Title, A and B.
        string[] noticeStrings = text.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
        var sb = new StringBuilder();

        // Joins every part after the first, with one blank line between them. From the example,
        // the body becomes "A", a blank line, then "B", with nothing after the last part.
        for (int i = 1; i < noticeStrings.Length; i++)
        {
            sb.Append(noticeStrings[i]);
            if (i == noticeStrings.Length - 1)
                break;

            sb.AppendLine();
            sb.AppendLine();
        }

        _textNoticeTitleLabel.text = noticeStrings[0];
        _textNoticeLabel.text = sb.ToString();

        _noticeType = TextNotice;
        _noticeUrl = url;
    }

    public void InitImage(int idx, string url = null)
    {
        _idx = idx;
        _noticeType = ImageNotice;

        _noticeUrl = url;
        // The texture stays hidden until SetImage supplies one.
        Utility.SetActive(_texture, false);
        _textNoticeFormat.SetActive(false);
    }

    public void SetImage(Texture2D texture)
    {
        _texture.mainTexture = texture;
        Utility.SetActive(_texture, true);
    }

    public void OnClickImage()
    {
        // Opens whatever URL was given to InitText or InitImage.
        Application.OpenURL(_noticeUrl);
    }
}
