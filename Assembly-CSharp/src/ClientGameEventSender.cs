/*
 * Forwards calls from the animator on this GameObject to the game scene. The public methods each
 * take one string, int or float, which is the shape Unity animation events can call. Generic
 * events go through Scene_Game.HandleClientGameEvent, and other methods trigger fades, dialogs and
 * a camera animation prefab. AddCameraPrefab creates the camera animator. SendTriggerToCamera
 * drives it, and OnDestroy removes it. Triggers do nothing until a prefab has loaded.
 */
using UnityEngine;
using System.Collections;

public class ClientGameEventSender : MonoBehaviour {

    private Animator _animator;
    /// <summary>
    /// Looks up the Animator component on first use and caches it.
    /// </summary>
    private Animator animator {
        get {
            return _animator ?? (_animator = GetComponent<Animator>());
        }
    }

    private Animator _cameraAnimator;

    public void AnimationEnd(string param) {
        // A comma-separated argument becomes the event's parameter list, so "a,b" is sent as
        // ["a","b"].
        SendGameEvent(Constants.ClientGameEvent.ANIMATION_END, param.Split(','));
    }

    public void AddCameraPrefab(string prefabName) {
        if (_cameraAnimator != null) {
            _cameraAnimator = null;
        }
        // If no prefab exists at this path, nothing is instantiated. _cameraAnimator then stays
        // null and later triggers are ignored.
        Animator prefab = Resources.Load<Animator>(string.Format("Prefab/Animation/CameraAnimation/{0}", prefabName));
        if (prefab != default(Animator)) {
            _cameraAnimator = Instantiate(prefab);
            if (_cameraAnimator != null) {
                _cameraAnimator.transform.SetParent(Scene_Game.Get().followCamera.transform);
                // Zeroing the local position makes the animation play relative to the follow
                // camera.
                _cameraAnimator.transform.localPosition = Vector3.zero;
            }
        }
    }

    public void SendTriggerToCamera(string trigger) {
        if (_cameraAnimator == null) {
            return;
        }
        _cameraAnimator.SetTrigger(trigger);
    }

    public void SetWarning(string trueOrFalse) {
        SendGameEvent(Constants.ClientGameEvent.SET_WARNING, new string[] { trueOrFalse });
    }

    void SendGameEvent(Constants.ClientGameEvent eventType, string[] paramList) {
        // Events are dropped silently when no game scene is present.
        if (Scene_Game.Get() == null) {
            return;
        }

        Scene_Game.Get().HandleClientGameEvent(eventType, paramList);
    }

    public void ShowDialog(int id) {
        ResourceDialog data = ResourceManager.Get().GetDialogById(id);
        if (data == null)
            return;

        bool shouldPause = data.pauseTime > 0;

        // Prevent animation event work on pausing
        animator.enabled = false;

        // The dialog receives the animator. The flag passed is true when the dialog's pauseTime is
        // zero or less.
        Scene_Game.Get().npcDialog.ShowClientDialog(id, !shouldPause, animator);
    }

    IEnumerator PauseAndResume(float time) {
        yield return new WaitForSeconds(time);
        Utility.SetActive(Scene_Game.Get().npcDialog, false);
        animator.enabled = true;
    }

    public void Fade_In(float time) {
        if (Scene_Game.Get() == null)
            return;

        Scene_Game.Get().FadeIn(time, null);
    }

    public void Fade_Out(float time) {
        if (Scene_Game.Get() == null)
            return;

        Scene_Game.Get().FadeOut(time, null);
    }

    public void ShowDefense2Ending() {
        Utility.SetActive(Scene_Game.Get().defense2_ending, true);
    }

    /// <summary>
    /// The camera animator is parented under the follow camera, not this object. It must be
    /// destroyed here or it would outlive this component.
    /// </summary>
    void OnDestroy() {
        if (_cameraAnimator != null) {
            Destroy(_cameraAnimator.gameObject);
        }
    }
}
