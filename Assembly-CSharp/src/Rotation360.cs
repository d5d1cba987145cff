/*
 * Sets local rotation from Euler angles blended between from and to with Vector3.Slerp.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/360Rotation")]
public class Rotation360 : TweenRotation
{
	protected override void OnUpdate(float factor, bool isFinished)
	{
		cachedTransform.localRotation = Quaternion.Euler(Vector3.Slerp(from, to, factor));
	}
}
