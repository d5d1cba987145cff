/*
 * Keeps this object active only when development mode is on.
 */
using UnityEngine;

public class Development : MonoBehaviour {

	void Awake () {
        Utility.SetActive(this, Constants.DEVELOPMENT_MODE);
	}

    void Start () {
        
	}
	
	void Update () {
	
	}
}
