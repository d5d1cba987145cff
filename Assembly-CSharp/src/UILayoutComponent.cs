/*
 * Empty marker that UILayout finds among its children and arranges.
 */
using UnityEngine;

public class UILayoutComponent : MonoBehaviour 
{	
	void Start () 
	{
	
	}

	void Update () 
	{
	
	}
}
