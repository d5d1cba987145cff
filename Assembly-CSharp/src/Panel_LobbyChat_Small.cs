using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Start and Update are empty, so the component adds no behavior.
/// </summary>
public class Panel_LobbyChat_Small : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
