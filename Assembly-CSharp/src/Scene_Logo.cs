/*
 * Calls ShowBannerAd with false on start, then loads the next scene when the logo animation ends.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using lesiam;

public class Scene_Logo : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        AndroidManager.ShowBannerAd(false);
    }

    public void OnAnimationEnd()
    {
        SceneManager.LoadScene(lf.ip(Protected.p2w(this)));
    }
}
