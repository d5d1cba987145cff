using System;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

namespace CodeStage.AntiCheat
{
	/// <summary>
	/// Use as a substitution for regular PlayerPrefs.
	/// </summary>
	[Obsolete("Please consider using ObscuredPrefs instead of PlayerPrefsObscured!", false)]
	public class PlayerPrefsObscured
	{
		/// <summary>
		/// Changes both the stored key names and the value bytes. Entries saved with the other
		/// setting are neither found nor decoded.
		/// </summary>
		private static bool lockToDevice;
		private static string encryptionKey = Module1.pr<string>(3689288907u);
		private static String uniqueHash;

		/// <summary>
		/// The device identifier is read once and cached for the rest of the process.
		/// </summary>
		private static string UniqueHash
		{
			get
			{
				if (string.IsNullOrEmpty(uniqueHash))
				{
					uniqueHash = SystemInfo.deviceUniqueIdentifier;
				}

				return uniqueHash;
			}
		}

		/// <summary>
		/// Determines if lock to device functionality is used to create a unique keys to encrypt keys and values in PlayerPrefs.
		/// </summary>
		/// <value>Use lock to device or not.</value>
		public static bool LockToDevice
		{
			get { return lockToDevice; }
			set { lockToDevice = value; }
		}

		/// <summary>
		/// Sets the new encryption key to use to encrypt/decrypt values saved in PlayerPrefs.
		/// </summary>
		/// <param name="newKey">Key to replace current with.</param>
		public static void SetNewCryptoKey(string newKey)
		{
			// Only values use this key. Key names use ObscuredString's shared key, so after a
			// change old entries are still found but decode to different text.
			encryptionKey = newKey;
		}

		/// <summary>
		/// Creates unique hash for the current device. Use it when you need your encrypted prefs to work after
		/// the user changes the device or scratched it's system.
		/// </summary>
		public static void ForceLockToDeviceInit()
		{
			// Loads the identifier up front instead of on first use. It logs a warning on every
			// call.
			if (string.IsNullOrEmpty(uniqueHash))
			{
				uniqueHash = SystemInfo.deviceUniqueIdentifier;
			}

			Debug.LogWarning("Please use " + typeof(ObscuredPrefs) + " class instead of " + typeof(PlayerPrefsObscured));
		}

		#region mimic PlayerPrefs methods
		/// <summary>
		/// Encrypts key and saves it's value in PlayerPrefs.
		/// </summary>
		/// <param name="key">Key to encrypt and save.</param>
		/// <param name="value">Integer value to encrypt and save.</param>
		public static void SetInt(string key, int value)
		{
			ProcessKey(ref key);
			PlayerPrefs.SetString(key, EncryptValue(value.ToString()));
		}

		/// <summary>
		/// Decrypts key and loads it's value from PlayerPrefs.
		/// </summary>
		/// <param name="key">Key to decrypt and load.</param>
		/// <param name="defaultValue">Integer default value to return if key wasn't find.</param>
		/// <returns>Decrypted integer value.</returns>
		public static int GetInt(string key, int defaultValue = 0)
		{
			ProcessKey(ref key);
			// The default is encrypted so a missing entry goes through the same decode path as a
			// stored one. Text that does not parse as an int throws.
			var value = PlayerPrefs.GetString(key, EncryptValue(defaultValue.ToString()));
			var result = int.Parse(DecryptValue(value));
			return result;
		}

		/// <summary>
		/// Encrypts key and saves it's value in PlayerPrefs.
		/// </summary>
		/// <param name="key">Key to encrypt and save.</param>
		/// <param name="value">String value to encrypt and save.</param>
		public static void SetString(string key, string value)
		{
			ProcessKey(ref key);
			PlayerPrefs.SetString(key, EncryptValue(value));
		}

		/// <summary>
		/// Decrypts key and loads it's value from PlayerPrefs.
		/// </summary>
		/// <param name="key">Key to decrypt and load.</param>
		/// <param name="defaultValue">String default value to return if key wasn't find.</param>
		/// <returns>Decrypted string value.</returns>
		public static string GetString(string key, string defaultValue = "")
		{
			ProcessKey(ref key);
			var value = PlayerPrefs.GetString(key, EncryptValue(defaultValue));
			return DecryptValue(value);
		}

		/// <summary>
		/// Encrypts key and saves it's value in PlayerPrefs.
		/// </summary>
		/// <param name="key">Key to encrypt and save.</param>
		/// <param name="value">Float value to encrypt and save.</param>
		public static void SetFloat(string key, float value)
		{
			ProcessKey(ref key);
			// The text form follows the current culture, and so does float.Parse in GetFloat.
			// Writing and reading must run under the same culture.
			PlayerPrefs.SetString(key, EncryptValue(value.ToString()));
		}

		/// <summary>
		/// Decrypts key and loads it's value from the PlayerPrefs.
		/// </summary>
		/// <param name="key">Key to decrypt and load.</param>
		/// <param name="defaultValue">Float default value to return if key wasn't find.</param>
		/// <returns>Decrypted float value.</returns>
		public static float GetFloat(string key, float defaultValue = 0.0f)
		{
			ProcessKey(ref key);
			var value = PlayerPrefs.GetString(key, EncryptValue(defaultValue.ToString()));
			var result = float.Parse(DecryptValue(value));
			return result;
		}

		/// <summary>
		/// Encrypts key and saves it's value in PlayerPrefs.
		/// </summary>
		/// <param name="key">Key to encrypt and save.</param>
		/// <param name="value">Double value to encrypt and save.</param>
		public static void SetDouble(string key, double value)
		{
			ProcessKey(ref key);
			PlayerPrefs.SetString(key, EncryptValue(value.ToString()));
		}

		/// <summary>
		/// Decrypts key and loads it's value from the PlayerPrefs.
		/// </summary>
		/// <param name="key">Key to decrypt and load.</param>
		/// <param name="defaultValue">Double default value to return if key wasn't find.</param>
		/// <returns>Decrypted double value.</returns>
		public static double GetDouble(string key, double defaultValue = 0.0)
		{
			ProcessKey(ref key);
			var value = PlayerPrefs.GetString(key, EncryptValue(defaultValue.ToString()));
			var result = double.Parse(DecryptValue(value));
			return result;
		}

		/// <summary>
		/// Decrypts the key and checks if it is present in the PlayerPrefs.
		/// </summary>
		/// <param name="key">Key to decrypt and tell about.</param>
		/// <returns>Boolean value indicating if value associated with key is present or not.</returns>
		public static bool HasKey(string key)
		{
			ProcessKey(ref key);
			return PlayerPrefs.HasKey(key);
		}

		/// <summary>
		/// Decrypts the key and removes it value pair from the PlayerPrefs.
		/// </summary>
		/// <param name="key">Key to decrypt.</param>
		public static void DeleteKey(string key)
		{
			ProcessKey(ref key);
			PlayerPrefs.DeleteKey(key);
		}

		/// <summary>
		/// Deletes all encrypted keys and its values.
		/// </summary>
		public static void DeleteAll()
		{
			// Clears every PlayerPrefs entry, including ones not written through this class.
			PlayerPrefs.DeleteAll();
		}

		/// <summary>
		/// Writes all modified preferences to disk.
		/// </summary>
		public static void Save()
		{
			PlayerPrefs.Save();
		}
		#endregion

		/// <summary>
		/// A given key always maps to the same stored name, which is what lets HasKey and DeleteKey
		/// find entries. The name is XOR with ObscuredString's shared key, then optionally with the
		/// device id, then Base64 of the UTF-8 bytes.
		/// </summary>
		private static void ProcessKey(ref string key)
		{
			// always encrypt keys
			key = ObscuredString.EncryptDecrypt(key);

			if (lockToDevice)
			{
				key = ObscuredString.EncryptDecrypt(key, UniqueHash);
			}

			// serialize
			key = Convert.ToBase64String(Encoding.UTF8.GetBytes(key));
		}

		private static string EncryptValue(string value)
		{
			value = ObscuredString.EncryptDecrypt(value, encryptionKey);

			// Both layers are per-character XOR, so removing them in either order gives the same
			// text.
			if (lockToDevice)
			{
				value = ObscuredString.EncryptDecrypt(value, UniqueHash);
			}

			// serialize
			value = Convert.ToBase64String(Encoding.UTF8.GetBytes(value));
			return value;
		}

		private static string DecryptValue(string value)
		{
			// deserialize
			value = Encoding.UTF8.GetString(Convert.FromBase64String(value));

			if (lockToDevice)
			{
				value = ObscuredString.EncryptDecrypt(value, UniqueHash);
			}

			// decrypt
			value = ObscuredString.EncryptDecrypt(value, encryptionKey);
			return value;
		}
	}
}
