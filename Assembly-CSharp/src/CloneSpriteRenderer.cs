/*
 * Mirrors this object's SpriteRenderer into a UI Image in itself or its children, or else into a
 * UI2DSprite on the same object, copying sprite and colour every frame. The Image takes precedence
 * when both exist. Awake hides the SpriteRenderer when either target exists, disables the
 * UI2DSprite, and runs one Update at once. When the enable flag is set, that Update switches the
 * target on, so it appears already holding the sprite.
 */
using UnityEngine;

//This scripts exists only for convenience when making el prefabs out of editor
//already setted SpriteRenderers and then need to use nGui 2dSprites
public class CloneSpriteRenderer : MonoBehaviour
{
	[SerializeField] private bool _enableImageOnClone;
	
	private UnityEngine.UI.Image _image;
	private UI2DSprite    _ui2DSprite;
	
	private SpriteRenderer _spriteRenderer;
	
	private UIWidget.Pivot _originPivot;

	public void Awake()
	{
		_image = GetComponentInChildren<UnityEngine.UI.Image>();
		_ui2DSprite = GetComponent<UI2DSprite>();
			
		_spriteRenderer = GetComponent<SpriteRenderer>();
		
		if (_image != null || _ui2DSprite != null)
		{
			_spriteRenderer.enabled = false;
		}

		if (_ui2DSprite != null)
		{
			var rectTransform = gameObject.AddComponent<RectTransform>();
			if (rectTransform != null)
			{
				// Remembered so that each Update can restore it after MakePixelPerfect.
				_originPivot = rectTransform.pivot.y == 0 ? UIWidget.Pivot.Bottom : UIWidget.Pivot.Center;
			}

			_enableImageOnClone = true;
			_ui2DSprite.enabled = false;
		}

		Update();
	}

	public void Update()
	{
		if (_image != null)
		{
			_image.color = _spriteRenderer.color;
			_image.sprite = _spriteRenderer.sprite;
			_image.SetNativeSize();
			// SetNativeSize gives pixel size, which is scaled down by 100, so 256x128 becomes
			// 2.56x1.28.
			_image.rectTransform.sizeDelta = new Vector2(_image.rectTransform.sizeDelta.x / 100.0f, _image.rectTransform.sizeDelta.y / 100.0f);
			
			// Enables the target once, then clears the flag.
			if (_enableImageOnClone)
			{
				_image.enabled = true;
				_enableImageOnClone = false;
			}
		}
		else if (_ui2DSprite != null)
		{
			// Saved and restored so that the pixel-perfect and pivot calls leave the position as
			// it was.
			var localPosition = _ui2DSprite.transform.localPosition;
			_ui2DSprite.sprite2D = _spriteRenderer.sprite;
			_ui2DSprite.color = _spriteRenderer.color;
			_ui2DSprite.MakePixelPerfect();
			_ui2DSprite.pivot = _originPivot;
			_ui2DSprite.transform.localPosition = localPosition;
			
			if (_enableImageOnClone)
			{
				_ui2DSprite.enabled = true;
				_enableImageOnClone = false;
			}
		}
	}
}
