/*
 * Forwards simple int or string arguments to the scene's follow camera, its players and the camera
 * shaker. Each method first checks that Scene_Game.Get() and, where used, followCamera exist. Ints
 * act as indexes, sizes or flags, and CameraShaking parses comma-separated numbers.
 */
using UnityEngine;
using System.Globalization;

public class CameraTargeter : MonoBehaviour {

	[SerializeField]
	GameObject[] _tagets;

	public void SetTarget(int index){
		// Indexes at or past the array length are ignored.
		if(index>=_tagets.Length){
			return;
		}
		if(Scene_Game.Get()==null)return;
		if(Scene_Game.Get().followCamera==null)return;
		Scene_Game.Get().followCamera.SetTarget(_tagets[index]);
	}

	public void SetTargetToNull(){
		if(Scene_Game.Get()==null)return;
		if(Scene_Game.Get().followCamera!=null)
		Scene_Game.Get().followCamera.SetTarget(null);
	}

	public void StopCameraMove()
	{
		if(Scene_Game.Get()==null)return;
		if(Scene_Game.Get().followCamera!=null)
		Scene_Game.Get().followCamera.SetFix(
			transform!=null,
			transform.localPosition);
	}

	public void SetCameraSize(int size)
	{
		if(Scene_Game.Get()==null)return;
		if(Scene_Game.Get().followCamera!=null)
		Scene_Game.Get().followCamera
			.GetComponent<Camera>().orthographicSize = size;
	}

	public void ResetCameraSize()
	{
		SetCameraSize(200);
	}

	public void SetTargetToPlayer()
	{
		if(Scene_Game.Get()==null)return;
		if(Scene_Game.Get().followCamera!=null)
			Scene_Game.Get().followCamera.
			SetTarget(Scene_Game.Get().player.gameObject);
	}

	public void ShowPlayers(int set)
	{
		if(Scene_Game.Get()==null)return;
		// This check guards the whole if/else below, so players are shown or hidden only when
		// followCamera exists; 1 shows them, any other value hides them.
		if(Scene_Game.Get().followCamera!=null)

		if(set == 1)
		{
			Scene_Game.Get().ShowPlayers();
			return;
		}else{
			Scene_Game.Get().HidePlayers();
			return;
		}
	}

	public void CameraShaking(string timeAndPower){
		if(Scene_Game.Get()==null)return;
		string[] paraArray = timeAndPower.Split(',');
		// Two values "a,b" call Shake(b, a), one value calls Shake(5, value), and an empty string
		// calls Shake(5, 0.3); a parse failure is caught, so no shake happens.
		try{
			if(!Utility.IsNullOrEmpty(timeAndPower))
			{
				if(paraArray.Length==2)
				{
					ShakeCamera.Shake(float.Parse (paraArray[1].Trim(), CultureInfo.InvariantCulture),
						float.Parse (paraArray[0].Trim(), CultureInfo.InvariantCulture));
				}else if(paraArray.Length==1)
				{
					ShakeCamera.Shake(5f,float.Parse (paraArray[0].Trim(), CultureInfo.InvariantCulture));
				}
			}else{
				ShakeCamera.Shake(5f, 0.3f);
			}
		}catch(System.Exception){

		}
	}
}
