/*
 * Scene that hides the banner ad on wake, otherwise using base behavior.
 */
using UnityEngine;

public class Scene_Custom : Scene_Base
{
    public override void Awake()
    {
        base.Awake();

        AndroidManager.ShowBannerAd(false);
    }

    public override void Start()
    {
        base.Start();
    }
}
