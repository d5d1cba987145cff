/// <summary>
/// Gives a shared T, built by a static field initializer, through Get.
/// </summary>
public class Singleton<T> where T : new()
{
	protected static T _singleton = new T();

	public static T Get()
	{
		return _singleton;
	}
}
