/*
 * Base for resources, holding an id set by the constructor and a name that it leaves unset.
 */
using UnityEngine;

public class ResourceBase
{
	public int id;
	public string name;

	public ResourceBase(int id)
	{
		this.id = id;
	}
}
