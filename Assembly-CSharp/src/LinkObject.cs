/*
 * Each frame, places this object at the midpoint of two transforms, stretches it along x by their
 * distance, and turns it to point from the first to the second. The pair comes from SetLink or the
 * inspector, and nothing moves while either is missing.
 */
using UnityEngine;

public class LinkObject : MonoBehaviour
{
	public Transform _obj1;
	public Transform _obj2;
	private Transform _transform;

	void Awake()
	{
		_transform=transform;
	}

	public void SetLink(Transform obj1,Transform obj2)
	{
		_obj1=obj1;
		_obj2=obj2;
	}

	void Update()
	{
		float num;
		if(_obj1!=null && _obj2!=null)
		{
			// Example: ends at (0,0) and (88,0) give midpoint (44,0), x-scale 88/44 = 2 and angle
			// 0 degrees.
			_transform.localPosition=new Vector3((_obj1.localPosition.x+_obj2.localPosition.x)/2f,(_obj1.localPosition.y+_obj2.localPosition.y)/2f,_transform.localPosition.z);
			num=Mathf.Sqrt((_obj1.localPosition.x-_obj2.localPosition.x)*(_obj1.localPosition.x-_obj2.localPosition.x)+(_obj1.localPosition.y-_obj2.localPosition.y)*(_obj1.localPosition.y-_obj2.localPosition.y));
			float num2=44f;
			_transform.localScale=new Vector3(num/num2,_transform.localScale.y,transform.localScale.z);
			_transform.localRotation=Quaternion.Euler(new Vector3(0f,0f,Mathf.Rad2Deg*Mathf.Atan2(_obj2.localPosition.y-_obj1.localPosition.y,_obj2.localPosition.x-_obj1.localPosition.x)));
		}
	}
}
