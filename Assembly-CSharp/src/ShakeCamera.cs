/*
 * Shakes a camera by jittering its position around a saved rest point. The last ShakeCamera to
 * wake becomes the instance that Shake uses, and Shake does nothing before one exists.
 * CameraShaking runs every 0.01 s until StopShaking, which is scheduled after the shake time,
 * cancels it and restores the camera.
 */
using UnityEngine;

public class ShakeCamera : MonoBehaviour
{
	[SerializeField] protected Transform _camera;

	private bool      _isShaking;
	private Vector3   _cameraPosition;
	
	[SerializeField] protected float _shakeAmount = 0.75f;
	[SerializeField] protected float _shakeTime = 0.3f;
	
	private static ShakeCamera _singleton = null;
	
	public bool      isShaking { get { return _isShaking; } }
	public Vector3   cameraPosition { get { return _cameraPosition; } set { _cameraPosition = value; } }
	
	public static ShakeCamera Get()
	{
		return _singleton;
	}
	
	void Awake()
	{
		_singleton = this;
	}
	
	public static void Shake(float shakeAmount = 12, float shakeTime = 0.7f)
	{
		if (_singleton != null)
		{
			_singleton.StartShaking(shakeAmount, shakeTime);
		}
	}
	
	private void StartShaking(float shakeAmount, float shakeTime)
	{
		_shakeAmount = shakeAmount;
		_shakeTime = shakeTime;
		// During a running shake, only the amount is updated; the rest point and stop timer are
		// kept.
		if (!_isShaking)
		{
			_cameraPosition = _camera.position;
			
			_isShaking = true;
			
			InvokeRepeating("CameraShaking", 0.0f, 0.01f);
			Invoke("StopShaking", _shakeTime);
		}
	}
	
	void CameraShaking()
	{
		// x is uniform in [-amount, amount]. Both axes get the same size offset with random signs,
		// so each jitter lies on a diagonal.
		float x = (Random.value * _shakeAmount * 2) - _shakeAmount;
		
		int signed = 1;
		if (Random.value < 0.5f)
			signed = -1;
		
		int y_signed = 1;
		if (Random.value < 0.5f)
			y_signed = -1;
		
		Vector3 position = _cameraPosition;
		position.x += x * signed;
		position.y += x * y_signed;
		
		_camera.position = position;
	}
	
	public void StopShaking()
	{
		if (_isShaking)
		{
			CancelInvoke();
			_camera.position = _cameraPosition;
		}
		_isShaking = false;
	}
}
