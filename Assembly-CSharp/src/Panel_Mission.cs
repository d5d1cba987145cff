/*
 * Shows the current mission text and can flash a highlight animation when the text changes.
 * SetMission updates the label and, if asked, lazily creates the animation under the label and
 * raises a flag. The next Update consumes that flag, shows the animation and starts a timer that
 * hides it after two seconds.
 */
using UnityEngine;
using System.Collections;

public class Panel_Mission : MonoBehaviour
{
    [SerializeField]
    private UILabel             _label;

    private GameObject          _missionAnim;
    private bool                _setMissionAnim;

    private void                Update()
    {
        if (_setMissionAnim)
        {
            _missionAnim.SetActive(true);
            Utility.StartCoroutine(MissionAnimDisable());
            _setMissionAnim = false;
        }
    }

    // Public Basic
    public string               GetCurMission()
    {
        return _label.text;
    }

    public void                 SetMission(string text, bool highlight = false)
    {
        if (Utility.IsNullOrEmpty(text))
            return;

        // Same text returns early, so a repeated call never restarts the highlight.
        if (_label.text == text)
            return;

        _label.text = text;

        if (highlight)
        {
            // The prefab is loaded and instanced only once, then reused for later highlights.
            if (_missionAnim == null)
            {
                var Prefab_MissionAnim = Resources.Load<GameObject>("UI/Hotkeys/HowToMove");
                _missionAnim = NGUITools.AddChild(_label.gameObject, Prefab_MissionAnim);
            }

            // The animation is started in Update rather than here, so it begins on the next frame.
            _setMissionAnim = true;
        }
    }

    // Private 
    private IEnumerator         MissionAnimDisable()
    {
        yield return new WaitForSeconds(2f);
        _missionAnim.SetActive(false);
    }
}
