// A hero of the story modes; its pet floats off in a balloon when it dies.
public class Hero : MovableUnit
{
	public void LoadPetToBalloonSprite()
	{
		Scene_Game.Get().SpawnBalloonItem(this);
	}
}
