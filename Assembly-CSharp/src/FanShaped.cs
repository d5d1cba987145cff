using UnityEngine;

// The fan-shaped view of the circle mask: a sector mRange long and mWidthRange degrees wide,
// turned to the player's facing.
public class FanShaped : MonoBehaviour
{
	private static FanShaped _singleton;

	public float mRange;
	public float mWidthRange = 90f;

	public static FanShaped Get()
	{
		return _singleton;
	}

	private void Awake()
	{
		_singleton = this;
	}

	public void refresh()
	{
		transform.localScale = new Vector3(mRange, mRange, 1f);
	}

	public void Rotate(float rotation)
	{
		transform.localRotation = Quaternion.AngleAxis(rotation, Vector3.forward);
	}

	public void OnInactive()
	{
		transform.localRotation = Quaternion.identity;
	}

	// True when the collider's centre lies inside the sector.
	public bool IsOverlapWithCollider(Collider2D collider)
	{
		if (!gameObject.activeInHierarchy)
			return false;
		Vector3 local = transform.InverseTransformPoint(collider.transform.position);
		float angle = Mathf.Abs(Mathf.Atan2(local.y, local.x) * Mathf.Rad2Deg);
		return new Vector2(local.x, local.y).magnitude <= 1f && angle <= mWidthRange * 0.5f;
	}
}
