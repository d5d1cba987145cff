// Stand-in for the obfuscator's string runtime (Module1, lf, Protected, Common, Module): decodes nothing, hands back the key or the literal as text.
public static class Module1
{
	public static T po<T>(uint key) { return Key<T>(key); }
	public static T pp<T>(uint key) { return Key<T>(key); }
	public static T pq<T>(uint key) { return Key<T>(key); }
	public static T pr<T>(uint key) { return Key<T>(key); }
	public static T ps<T>(uint key) { return Key<T>(key); }

	static T Key<T>(uint key)
	{
		if (typeof(T) == typeof(string)) return (T)(object)key.ToString();
		return default(T);
	}
}

public static class Protected
{
	public static object p2w(object owner) { return owner; }
}

public static class lf
{
	public static string ip(object key) { return key == null ? null : key.ToString(); }
}

public static class Common
{
	public static string STR(string literal) { return literal; }
}

public static class Module
{
	public static string CommonDate { get { return "CommonDate"; } }
}
