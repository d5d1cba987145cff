/*
 * Shows a boss's portrait, localized name and health bar. Init binds a unit from its resource
 * record; afterwards Update redraws the bar only when the unit's current HP changes.
 */
using lesiam;
using UnityEngine;

public class Panel_BossHP : MonoBehaviour
{
	[SerializeField]
	private UIProgressBar _bossHP;

	[SerializeField]
	private UISprite _bossPhoto;

	[SerializeField]
	private UILabel _bossName;

	// The boss whose HP this bar shows.
	public int mstBossID;

	private MovableUnit _boss;

	private int _beforeHP;

	public void Init(MovableUnit boss)
	{
		ResourceUnit resourceUnit = null;
		if (boss == null)
		{
			return;
		}
		resourceUnit = ResourceManager.Get().getUnitByID(boss.resourceUnit);
		// Returning early leaves _boss unset, so Update does nothing.
		if (resourceUnit == null)
		{
			return;
		}
		_boss = boss;
		_bossPhoto.spriteName = resourceUnit.bossPhoto;
		_bossName.text = LocalizerUtility.Localized(resourceUnit.name);
		_bossHP.value = 1f;
		if (resourceUnit.isBoss)
		{
			_beforeHP = resourceUnit.hp;
		}
	}

	private void Update()
	{
		if (!(_boss != null))
		{
			return;
		}
		if (_beforeHP != _boss.unitInfo.hp)
		{
			// For example, 250 of 1000 HP fills the bar to 0.25.
			_bossHP.value = (float)_boss.unitInfo.hp / (float)_boss.unitInfo.maxHP;
			_beforeHP = _boss.unitInfo.hp;
		}
	}
}
