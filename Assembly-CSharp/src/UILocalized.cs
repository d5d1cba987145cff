using UnityEngine;

public class UILocalized : MonoBehaviour
{
	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// Called once the localizer is ready; subclasses fill in their text here.
	/// </summary>
	public virtual void handleLocalizerInitialized()
	{
	
	}
}
