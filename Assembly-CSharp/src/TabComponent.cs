/*
 * Tab button that reports its index to the TabManager found among its parents and holds an
 * arbitrary resource object set from outside.
 */
using UnityEngine;
using UnityEngine.UI;


public class TabComponent : MonoBehaviour
{
    private TabManager _tabManager;

    private object _resource;

    public int index;

    public Image targetImage;

    public Text targetText;

    public Sprite normalImage;

    public Sprite selectedImage;

    public TabManager tabManager
    {
        get
        {
            // Looked up on first use and cached afterwards.
            if(_tabManager == null)
            {
                _tabManager = GetComponentInParent<TabManager>();
            }

            return _tabManager;
        }
    }

    public object resource
    {
        get
        {
            return _resource;
        }
    }

	public void SetSelected(bool selected)
    {
	}

    public void OnClickButton()
    {
        tabManager.OnClick(index, true);
    }

    public void SetResource(object o)
    {
        _resource = o;
    }
}
