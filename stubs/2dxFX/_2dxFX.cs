// Stand-in for 2DxFX's shared settings (_2DxFX) and its ColorRGB effect: plain components that keep what is set on them.
using UnityEngine;

public static class _2DxFX
{
	public static bool ActiveShadow;
}

public class _2dxFX_ColorRGB : MonoBehaviour
{
	public bool ActiveChange;
	public float _ColorR = 1f, _ColorG = 1f, _ColorB = 1f;

	public void SetRGB(bool active, float r, float g, float b)
	{
		ActiveChange = active;
		_ColorR = r;
		_ColorG = g;
		_ColorB = b;
	}
}
