using UnityEngine;

public class SecretPlaceMark : MonoBehaviour
{
	public int id { get; private set; }

	private void Update()
	{
		this._fTime += Time.deltaTime;
		// Every frame this forces the sprite fully opaque and playing again, which ends the
		// transparent state that Play sets; after Stop the mark stays hidden until the next Play.
		if (this._bStopped)
		{
			return;
		}
		this._gs.color = new Color(1f, 1f, 1f, 1f);
		this._gs.Play(-1);
	}

	public void Initialize(GameSprite gs, int id)
	{
		this._gs = gs;
		this.id = id;
	}

	public void Play()
	{
		if (this._gs == null)
		{
			return;
		}
		// Play resets the timer and hides the sprite. It returns early when no sprite is set, but
		// Stop has no such check.
		this._fTime = 0f;
		this._gs.Stop();
		this._gs.color = new Color(1f, 1f, 1f, 0f);
		this._bStopped = false;
	}

	public void Stop()
	{
		this._bStopped = true;
		this._gs.Stop();
		this._gs.color = new Color(1f, 1f, 1f, 0f);
	}

	private float _fTime;

	private GameSprite _gs;

	private bool _bStopped;
}
