using UnityEngine;

// Token: 0x0200074B RID: 1867
public class SecretPlaceMark : MonoBehaviour
{
	public int id { get; private set; }

	// Token: 0x060044B8 RID: 17592 RVA: 0x0016D00E File Offset: 0x0016B20E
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

	// Token: 0x060044B9 RID: 17593 RVA: 0x0016D04E File Offset: 0x0016B24E
	public void Initialize(GameSprite gs, int id)
	{
		this._gs = gs;
		this.id = id;
	}

	// Token: 0x060044BA RID: 17594 RVA: 0x0016D060 File Offset: 0x0016B260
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

	// Token: 0x060044BB RID: 17595 RVA: 0x0016D0D5 File Offset: 0x0016B2D5
	public void Stop()
	{
		this._bStopped = true;
		this._gs.Stop();
		this._gs.color = new Color(1f, 1f, 1f, 0f);
	}

	// Token: 0x04002948 RID: 10568
	private float _fTime;

	// Token: 0x04002949 RID: 10569
	private GameSprite _gs;

	private bool _bStopped;
}
