// The keys the saved test values go under.
public partial class ObscuredPrefsTest
{
	private const string INT_KEY = "intKey";
	private const string FLOAT_KEY = "floatKey";
	private const string STRING_KEY = "stringKey";
	private const string BOOL_KEY = "boolKey";
	private const string LONG_KEY = "longKey";
	private const string DOUBLE_KEY = "doubleKey";
	private const string VECTOR_KEY = "vectorKey";
	private const string BYTE_ARRAY_KEY = "byteArrayKey";
}
