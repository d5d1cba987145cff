/*
 * Sets up ObscuredPrefs detection callbacks and its crypto key in Awake. ReadSavedGame then writes
 * a text dump of the saved values into gameData, read either through ObscuredPrefs or through
 * PlayerPrefs. On quit, the keys are deleted from both stores, so the saved values do not outlast
 * the application run.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Reads game data saved with ObscuredPrefs and with UnityEngine.PlayerPrefs.
/// </summary>
public partial class ObscuredPrefsTest : MonoBehaviour
{
	/// <value>
	/// Encryption key which will be used by ObscuredPrefs to convert game data to safe for cheating form.
	/// </value>
	public string encryptionKey = "YOUR_ENCRYPTION_KEY";

	/// <summary>
	/// Holds the text from the latest ReadSavedGame call, and stays empty until the first call.
	/// </summary>
	internal string gameData = string.Empty;

	private void OnApplicationQuit()
	{
		PlayerPrefs.DeleteKey(INT_KEY);
		PlayerPrefs.DeleteKey(FLOAT_KEY);
		PlayerPrefs.DeleteKey(STRING_KEY);

		ObscuredPrefs.DeleteKey(INT_KEY);
		ObscuredPrefs.DeleteKey(FLOAT_KEY);
		ObscuredPrefs.DeleteKey(STRING_KEY);
		ObscuredPrefs.DeleteKey(BOOL_KEY);
		ObscuredPrefs.DeleteKey(LONG_KEY);
		ObscuredPrefs.DeleteKey(DOUBLE_KEY);
		ObscuredPrefs.DeleteKey(VECTOR_KEY);
		ObscuredPrefs.DeleteKey(BYTE_ARRAY_KEY);
	}

	private void Awake()
	{
		ObscuredPrefs.onAlterationDetected = AlterationDetected;
		ObscuredPrefs.onPossibleForeignSavesDetected = ForeignSavesDetected;
		// This runs in Awake so that the key is in place before ReadSavedGame reads anything
		// through ObscuredPrefs.
		ObscuredPrefs.SetNewCryptoKey(encryptionKey);
	}

	private void AlterationDetected()
	{
		Debug.Log("Ouch!");
	}

	private void ForeignSavesDetected()
	{
		Debug.Log("Possible foreign savegame recognized.");
	}

	public void ReadSavedGame(bool obscured = false)
	{
		if (obscured)
		{
			// Each branch starts with a plain assignment, which replaces the previous dump instead
			// of adding to it.
			gameData = string.Concat("int: ", ObscuredPrefs.GetInt(INT_KEY), "\n");
			gameData += string.Concat("float: ", ObscuredPrefs.GetFloat(FLOAT_KEY), "\n");
			gameData = gameData + "string: " + ObscuredPrefs.GetString(STRING_KEY) + "\n";
			gameData += string.Concat("bool: ", ObscuredPrefs.GetBool(BOOL_KEY), "\n");
			gameData += string.Concat("long: ", ObscuredPrefs.GetLong(LONG_KEY), "\n");
			gameData += string.Concat("double: ", ObscuredPrefs.GetDouble(DOUBLE_KEY), "\n");

			// Asks for a default of 0 and a length of 4, matching the indexes 0 to 3 used below.
			byte[] byteData = ObscuredPrefs.GetByteArray(BYTE_ARRAY_KEY, 0, 4);
			gameData += string.Concat("Vector3: ", ObscuredPrefs.GetVector3(VECTOR_KEY), "\n");
			gameData += "byte[] array: " + byteData[0] + ", " + byteData[1] + ", " + byteData[2] + ", " + byteData[3] + "\n";
		}
		else
		{
			gameData = string.Concat("int: ", PlayerPrefs.GetInt(INT_KEY), "\n");
			gameData += string.Concat("float: ", PlayerPrefs.GetFloat(FLOAT_KEY), "\n");
			// The plain branch reads only int, float and string, and its last entry has no
			// trailing newline.
			gameData = gameData + "string: " + PlayerPrefs.GetString(STRING_KEY);
		}
	}
}
