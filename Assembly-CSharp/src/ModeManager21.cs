/// <summary>
/// Mode rules that always return "egg" as the mode music.
/// </summary>
public class ModeManager21:ModeManagerBase
{
	public ModeManager21(Room room):base(room)
	{
	}

	public override string GetModeMusic(bool nearZombie)
	{
		return "egg";
	}
}
