using UnityEngine;

// Plays a clip baked at bakeFrame frames a second, totalFrame frames long, one frame every duration
// seconds; lv picks the clip set.
public class animator : MonoBehaviour
{
	public int bakeFrame = 30;
	public int totalFrame;
	public float duration;
	public int lv;

	private int _frame;
	private float _time;

	public int frame
	{
		get { return _frame; }
	}

	public void resetClipArray()
	{
		_frame = 0;
		_time = 0f;
	}

	private void Update()
	{
		if (duration <= 0f)
			return;
		_time += Time.deltaTime;
		while (_time >= duration && _frame < totalFrame)
		{
			_time -= duration;
			_frame++;
		}
	}
}
