/*
 * Lets the player move and resize three on-screen controls, a controller and two skill buttons,
 * with their positions and scales kept in PlayerPrefs. Init loads the saved values or the
 * defaults. Releasing a drag or enlarging a control tweens it back inside its area. Confirm saves
 * the layout and hides the panel, while reset saves the defaults and reloads them.
 */
using DG.Tweening;
using UnityEngine;


public class Panel_ControllerSetting : PopupPanel
{
	/// <summary>
	/// Indices shared by go, sprite, scale and each default and key array; the loops cover exactly
	/// these three.
	/// </summary>
	public const int	controllerIdx	= 0;
	public const int	skill0BtnIdx	= 1;
	public const int	skill1BtnIdx	= 2;
    
	Scene_Setting	scene;
    static float	MAX_SCALE_RATIO = 1.5f;
    static float	MIN_SCALE_RATIO = 0.5f;
    /// <summary>
    /// Working scale per control, applied to the sprite at once but written to PlayerPrefs only on
    /// confirm.
    /// </summary>
    float[]			scale = new float[3];

    public GameObject[]	go;
    public UISprite[]	sprite;
    
    public static Vector3[] posDefault = new Vector3[] { new Vector3(164.6667f, 151, 0), new Vector3(-203.2564f, 116.4288f, 0), new Vector3(-82.21f, 116, 0) };
    public static float[]	scaleDefault = new float[] { 1, 1, 0.9f };
	public static string[]	keyPosX = new string[] { ConstString.Get(ConstString.Setting_Controller_PosX), ConstString.Get(ConstString.Setting_Skill0_PosX), ConstString.Get(ConstString.Setting_Skill1_PosX) };
	public static string[]	keyPosY = new string[] { ConstString.Get(ConstString.Setting_Controller_PosY), ConstString.Get(ConstString.Setting_Skill0_PosY), ConstString.Get(ConstString.Setting_Skill1_PosY) };
	public static string[]	keyScale = new string[] { ConstString.Get(ConstString.Setting_Controller_Scale), ConstString.Get(ConstString.Setting_Skill0_Scale), ConstString.Get(ConstString.Setting_Skill1_Scale) };
    
    public void Init( Scene_Setting scene )
	{
		this.scene = scene;
        ReloadController();
	}
    
    /// <summary>
    /// Overwrites the layout and the scale array with saved values, using defaults where nothing is
    /// saved; the object is moved, while its sprite is scaled.
    /// </summary>
    public void ReloadController()
    {
        for (int i = 0; i < 3; ++i)
        {
            go[i].transform.localPosition = new Vector3(PlayerPrefs.GetFloat(keyPosX[i], posDefault[i].x), PlayerPrefs.GetFloat(keyPosY[i], posDefault[i].y));
			scale[i] = PlayerPrefs.GetFloat(keyScale[i], scaleDefault[i]);
            sprite[i].transform.localScale = new Vector3(scale[i], scale[i], 1);
        }
    }
    
    public void OnReleaseController()
    {
        OnRelease(controllerIdx);
    }
    public void OnReleaseSkill0()
    {
        OnRelease(skill0BtnIdx);
    }
    public void OnReleaseSkill1()
    {
        OnRelease(skill1BtnIdx);
    }
    
    void OnRelease( int objIdx )
    {
        CheckOverBoundary(objIdx);
    }
    
    /// <summary>
    /// Tweens a control back inside its area over 0.3 s. Width is activeHeight times the camera's
    /// pixel aspect, so a height of 720 on a 1280x720 camera gives 1280.
    /// </summary>
    void CheckOverBoundary( int objIdx )
    {
        GameObject	obj = go[objIdx];
        
		float zoom = scale[objIdx];
        float screenHeight = scene.GetComponent<UIRoot>().activeHeight;
        float rateForThisDevice = (float)scene.camera.pixelRect.width / scene.camera.pixelRect.height;
        float screenWidth = screenHeight * rateForThisDevice;
        
        // In local coordinates the controller stays within 0..screenWidth and the skill buttons
        // within -screenWidth..0; all of them stay within 0..screenHeight.
        float marginL = (objIdx == controllerIdx ? 0 : -screenWidth);
        float marginT = screenHeight;
        float marginR = (objIdx == controllerIdx ? screenWidth : 0);
        float marginB = 0;
        
        // Edges assume a centred sprite of localSize times scale: a controller at x 50 with width
        // 200 has its left edge at -50, so left_offset is 50 and it moves to x 100.
        float left = obj.transform.localPosition.x - (((float)sprite[objIdx].localSize.x) / 2 * zoom);
        float right = obj.transform.localPosition.x + (((float)sprite[objIdx].localSize.x) / 2 * zoom);
        float top = obj.transform.localPosition.y + (((float)sprite[objIdx].localSize.y) / 2 * zoom);
        float bottom = obj.transform.localPosition.y - (((float)sprite[objIdx].localSize.y) / 2 * zoom);
        
        float left_offset = marginL - left;
        float right_offset = right - marginR;
        float top_offset = top - marginT;
        float bottom_offset = marginB - bottom;
        
		
        // Left is checked before right, so a control wider than its area ends up aligned left.
        if (left_offset > 0)                 // aligned left
        {
            obj.transform.DOLocalMoveX(obj.transform.localPosition.x + left_offset, 0.3f);
        }
        else if (right_offset > 0)          // aligned right
        {
            obj.transform.DOLocalMoveX(obj.transform.localPosition.x - right_offset, 0.3f);
        }
        
		
        // Bottom is checked before top, so a control taller than the screen aligns to the bottom.
        if (bottom_offset > 0)               // aligned bottom
        {
            obj.transform.DOLocalMoveY(obj.transform.localPosition.y + bottom_offset, 0.3f);
        }
        else if (top_offset > 0)            // aligned top
        {
            obj.transform.DOLocalMoveY(obj.transform.localPosition.y - top_offset, 0.3f);
        }
    }
    
    public void OnReduceController()
    {
        OnReduce(controllerIdx);
    }
    public void OnReduceSkill0()
    {
        OnReduce(skill0BtnIdx);
    }
    public void OnReduceSkill1()
    {
        OnReduce(skill1BtnIdx);
    }
    
    /// <summary>
    /// Steps down by 0.1 to the 0.5 floor with no bounds check, since shrinking about the centre
    /// only pulls the edges inward.
    /// </summary>
    void OnReduce( int objIdx )
    {
        if (scale[objIdx] <= MIN_SCALE_RATIO)
            return;
        
        scale[objIdx] -= 0.1f;
        sprite[objIdx].transform.localScale = new Vector3(scale[objIdx], scale[objIdx], 1);
    }
    
    public void OnEnlargeController()
    {
        OnEnlarge(controllerIdx);
    }
    public void OnEnlargeSkill0()
    {
        OnEnlarge(skill0BtnIdx);
    }
    public void OnEnlargeSkill1()
    {
        OnEnlarge(skill1BtnIdx);
    }
    
    /// <summary>
    /// Steps up by 0.1 to the 1.5 cap, then rechecks the bounds because the larger edges may now
    /// cross the area.
    /// </summary>
    void OnEnlarge( int objIdx )
    {
        if (scale[objIdx] >= MAX_SCALE_RATIO)
            return;
        
        scale[objIdx] += 0.1f;
        sprite[objIdx].transform.localScale = new Vector3(scale[objIdx], scale[objIdx], 1);
        
        CheckOverBoundary(objIdx);
    }

	public void OnClickConfirm()
    {
        for (int i = 0; i < 3; ++i)
        {
            PlayerPrefs.SetFloat(keyPosX[i], go[i].transform.localPosition.x);
            PlayerPrefs.SetFloat(keyPosY[i], go[i].transform.localPosition.y);
            PlayerPrefs.SetFloat(keyScale[i], scale[i]);
        }
        
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Defaults are written to PlayerPrefs at once, without confirm, and then reloaded onto the
    /// screen.
    /// </summary>
    public void OnClickReset()
    {
        for (int i = 0; i < 3; ++i)
        {
            PlayerPrefs.SetFloat(keyPosX[i], posDefault[i].x);
			PlayerPrefs.SetFloat(keyPosY[i], posDefault[i].y);
			PlayerPrefs.SetFloat(keyScale[i], scaleDefault[i]);
        }
        
        ReloadController();
    }

    public override bool OnBack()
    {
        if (isOpen)
        {
            // Reloading first replaces unsaved edits with the stored layout, so the confirm that
            // follows discards them; when closed, false reports the back press unhandled.
            ReloadController();
            OnClickConfirm();
            return true;
        }
        else
        {
            return false;
        }
    }
}
