/*
 * Displays a score of up to six digits with one sprite per decimal place. SetScore stores the
 * value and, when showing, has RefreshScore set each digit's sprite and hide leading zero places
 * before the whole display is toggled.
 */
using UnityEngine;

public class Defense2Score : MonoBehaviour
{
	[SerializeField] private GameObject _gameObject;
	[SerializeField] private UISprite _score1;
	[SerializeField] private UISprite _score10;
	[SerializeField] private UISprite _score100;
	[SerializeField] private UISprite _score1000;
	[SerializeField] private UISprite _score10000;
	[SerializeField] private UISprite _score100000;

	private int _score;

	public void SetScore(bool show, int score = 0)
	{
		_score = score;
		// A hidden display skips the refresh, though the score is still stored.
		if (show)
			RefreshScore();
		_gameObject.SetActive(show);
	}

	private void RefreshScore()
	{
		// Each place is that power of ten's remainder divided down, so only the lowest six digits
		// of the score appear; the ones sprite is never hidden.
		var n1 = _score % 10;
		_score1.spriteName = GetSpriteName(n1);
		var n10 = (_score % 100 - n1) / 10;
		var n100 = (_score % 1000 - n10) / 100;
		var n1000 = (_score % 10000 - n100) / 1000;
		var n10000 = (_score % 100000 - n1000) / 10000;
		var n100000 = (_score % 1000000 - n1000) / 100000;

		// isZero stays true until the first non-zero place from the top, after which every lower
		// place shows, so 4020 displays 4, 0, 2, 0.
		var isZero = true;
		if (n100000 == 0)
		{
			Utility.SetActive(_score100000, false);
		}
		else
		{
			isZero = false;
			Utility.SetActive(_score100000, true);
			_score100000.spriteName = GetSpriteName(n100000);
		}
		if (isZero == true && n10000 == 0)
		{
			Utility.SetActive(_score10000, false);
		}
		else
		{
			isZero = false;
			Utility.SetActive(_score10000, true);
			_score10000.spriteName = GetSpriteName(n10000);
		}
		if (isZero == true && n1000 == 0)
		{
			Utility.SetActive(_score1000, false);
		}
		else
		{
			isZero = false;
			Utility.SetActive(_score1000, true);
			_score1000.spriteName = GetSpriteName(n1000);
		}
		if (isZero == true && n100 == 0)
		{
			Utility.SetActive(_score100, false);
		}
		else
		{
			isZero = false;
			Utility.SetActive(_score100, true);
			_score100.spriteName = GetSpriteName(n100);
		}
		if (isZero == true && n10 == 0)
		{
			Utility.SetActive(_score10, false);
		}
		else
		{
			Utility.SetActive(_score10, true);
			_score10.spriteName = GetSpriteName(n10);
		}
	}

	private string GetSpriteName(int n)
	{
		return "num_" + n;
	}
}
