/*
 * Builds a horizontal row of page-indicator sprites and highlights the current page. MakeIndicator
 * must run before Set, because Set reads the array that MakeIndicator fills.
 */
using UnityEngine;

public class Panel_Indicator : MonoBehaviour
{
    const string IndicatorOn = "inform_navi_p";
    const string IndicatorOff = "inform_navi_n";

    public GameObject indicatorPrefab;
    UISprite[] _indicators;

    public void MakeIndicator(int count)
    {
        _indicators = new UISprite[count];
        // Centers the row on the parent. For count 3, the first sprite sits at -25, and the others
        // follow at 0 and 25, each 25 units apart.
        float startLocalPosX = -(count - 1) * 25f / 2f;
        for (int i = 0; i < count; i++)
        {
            var indicator = NGUITools.AddChild(this.gameObject, indicatorPrefab);
            _indicators[i] = indicator.GetComponent<UISprite>();
            // The first sprite starts highlighted.
            _indicators[i].spriteName = (i == 0) ? IndicatorOn : IndicatorOff;
            indicator.transform.localPosition = new Vector3(startLocalPosX, 0);
            indicator.SetActive(true);
            startLocalPosX += 25f;
        }
    }

    public void Set(int idx)
    {
        // Indices past the end are ignored. A negative index turns every sprite off.
        if (idx >= _indicators.Length)
            return;

        for (int i = 0; i < _indicators.Length; i++)
        {
            _indicators[i].spriteName = (i == idx) ? IndicatorOn : IndicatorOff;
        }
    }
}
