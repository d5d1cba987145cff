/*
 * The attribute stores a name for a field. ComponentConnector is an empty component that also runs
 * in edit mode.
 */
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Field)]
public class ComponentConnectAttribute : Attribute
{
	private string _name;

	public string name { get { return _name; } }

	public ComponentConnectAttribute(string name)
	{
		_name = name;
	}
}

[Serializable]
[ExecuteInEditMode]
public class ComponentConnector : MonoBehaviour {}
