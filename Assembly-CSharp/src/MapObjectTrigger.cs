/*
 * Holds one map object entry in a public component field.
 */
using UnityEngine;

public class MapObjectTrigger : MonoBehaviour
{
	public MapData.MapObject mObject;
}
