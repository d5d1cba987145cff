#region
using System;
using System.Text;
using UnityEngine;
#endregion

namespace CodeStage.AntiCheat.ObscuredTypes
{
	/// <summary>
	/// Use as a replacement for string to keep it's value encrypted in memory.
	/// </summary>
	public sealed class ObscuredString
	{
		/// <summary>
		/// Key that hiddenValue was encrypted with. It is compared against the shared key so an
		/// instance notices a SetNewCryptoKey call and re-encrypts itself on its next read.
		/// </summary>
		private string currentCryptoKey;
		private string hiddenValue;

		/// <summary>
		/// Stores the value as given, so callers must pass text already encrypted with the current
		/// shared key.
		/// </summary>
		private ObscuredString(string value)
		{
			currentCryptoKey = cryptoKey;
			hiddenValue = value;
		}

		private static string cryptoKey = Module1.pr<string>(3867132617u);

		/// <summary>
		/// Sets the new crypto key to use to encrypt and decrypt strings.
		/// </summary>
		/// <param name="newKey">Key to replace current with.</param>
		public static void SetNewCryptoKey(string newKey)
		{
			// Existing instances are not touched here. Each one moves to the new key lazily, the
			// first time it is read.
			cryptoKey = newKey;
		}

		/// <summary>
		/// Copies internal encrypted value to use in creating of the encrypted game saves.
		/// Value decryption is possible as encryption is symmetrical.
		/// </summary>
		/// <returns>Encrypted value</returns>
		public string GetEncrypted()
		{
			return hiddenValue;
		}

		/// <summary>
		/// Used to set previously encrypted value to deserialize it from the save.
		/// Use it only if you have to. 
		/// </summary>
		/// <param name="encrypted">Encrypted value</param>
		public void SetEncrypted(string encrypted)
		{
			hiddenValue = encrypted;
		}

		/// <summary>
		/// Encrypts or decrypts value using Xor <see cref="EncryptDecrypt(string,string)"/> method.
		/// </summary>
		/// <param name="value">Value to encrypt or decrypt.</param>
		/// <returns>Decrypted or encrypted string.</returns>
		public static string EncryptDecrypt(string value)
		{
			return EncryptDecrypt(value, string.Empty);
		}

		/// <summary>
		/// Encrypts or decrypts value using Xor algorithm.
		/// </summary>
		/// <param name="value">Value to encrypt or decrypt.</param>
		/// <param name="key">Key to encrypt or decrypt value with.</param>
		/// <returns>Decrypted or encrypted string.</returns>
		public static string EncryptDecrypt(string value, string key)
		{
			StringBuilder result;
			int kl;
			int vl;
			int k;

			// Null and empty input both return empty, so a null value comes back as empty rather
			// than null.
			if (string.IsNullOrEmpty(value))
			{
				return string.Empty;
			}

			// An empty key falls back to the shared key. The one-argument overload relies on this.
			if (string.IsNullOrEmpty(key))
			{
				key = cryptoKey;
			}

			result = new StringBuilder();

			kl = key.Length;
			vl = value.Length;
			k = 0;

			// The key repeats cyclically. With a 3-character key and a 7-character value, the key
			// indexes run 0,1,2,0,1,2,0. Applying the same key twice restores the input, so one
			// method both encrypts and decrypts.
			for (var i = 0; i < vl; ++i)
			{
				if (k >= kl)
				{
					k = 0;
				}
				result.Append((char)(value[i] ^ key[k]));
				++k;
			}

			return result.ToString();
		}

		private string InternalEncryptDecrypt()
		{
			var key = cryptoKey;

			// Re-keying path. It decrypts with the old key, records the new one, stores a
			// re-encryption and returns the plaintext. A read can therefore change hiddenValue.
			if (currentCryptoKey != cryptoKey)
			{
				var value = EncryptDecrypt(hiddenValue, currentCryptoKey);
				currentCryptoKey = cryptoKey;
				hiddenValue = EncryptDecrypt(value);
				return value;
			}

			return EncryptDecrypt(hiddenValue, key);
		}

		/// <summary>
		/// Returns a System.String that represents the current System.String.
		/// </summary>
		/// <returns>A System.String that represents the current System.String.</returns>
		public override string ToString()
		{
			return InternalEncryptDecrypt();
		}

		/// <summary>
		/// Determines whether the specified object contains the same value as the current ObscuredString.
		/// </summary>
		/// <param name="obj">An object to compare to the current ObscuredString.</param>
		/// <returns>Returns true if the specified object contains the same value as the current ObscuredString, and false otherwise.</returns>
		public override bool Equals(object obj)
		{
			var other = obj as ObscuredString;
			// Compares the stored encrypted forms directly, without decrypting.
			var result = other != null ? other.hiddenValue : null;
			return string.Equals(hiddenValue, result);
		}

		/// <summary>
		/// Determines whether the specified ObscuredString contains the same value as the current ObscuredString.
		/// </summary>
		/// <param name="value">An ObscuredString to compare to the current ObscuredString.</param>
		/// <returns>Returns true if the specified ObscuredString contains the same value as the current ObscuredString, and false otherwise.</returns>
		public bool Equals(ObscuredString value)
		{
			var result = value != (ObscuredString)null ? value.hiddenValue : null;
			return string.Equals(hiddenValue, result);
		}

		/// <summary>
		/// Determines whether the specified ObscuredString contains the same value as the current ObscuredString using the specified StringComparison option.
		/// </summary>
		/// <param name="value">An ObscuredString to compare to the current ObscuredString.</param>
		/// <param name="comparisonType">One of the values that specifies the rules to use in the comparison.</param>
		/// <returns>true if the specified ObscuredString contains the same value as the current ObscuredString, and false otherwise.</returns>
		public bool Equals(ObscuredString value, StringComparison comparisonType)
		{
			// This overload works on plaintext, because rules such as ignoring case only apply to
			// the real characters.
			var result = value != (ObscuredString)null ? value.InternalEncryptDecrypt() : null;
			return string.Equals(InternalEncryptDecrypt(), result, comparisonType);
		}

		/// <summary>
		/// Returns the hash code of the current ObscuredString.
		/// </summary>
		/// <returns>A 32-bit signed integer hash code</returns>
		public override int GetHashCode()
		{
			// The hash comes from the plaintext.
			return InternalEncryptDecrypt().GetHashCode();
		}

		#region operators and overrides
		/// <summary>
		/// Encrypts value and constructs new ObscuredString instance.
		/// </summary>
		/// <param name="value">Value to encrypt.</param>
		/// <returns>New ObscuredString instance with encrypted value.</returns>
		public static implicit operator ObscuredString(string value)
		{
			// A null string maps to a null reference, not to an instance holding empty text.
			return value == null ? null : new ObscuredString(EncryptDecrypt(value));
		}

		/// <summary>
		/// Decrypts value and outputs it from ObscuredString instance.
		/// </summary>
		/// <param name="value">Value to decrypt.</param>
		/// <returns>Decrypted string value.</returns>
		public static implicit operator string(ObscuredString value)
		{
			return value == (ObscuredString)null ? null : value.InternalEncryptDecrypt();
		}

		/// <summary>
		/// Returns a value indicating whether two instances of <see cref="ObscuredString"/> represent the same string value.
		/// </summary>
		/// <param name="a">An <see cref="ObscuredString"/> to compare.</param>
		/// <param name="b">The other <see cref="ObscuredString"/> to compare.</param>
		/// <returns>true if a and b are both null or have the same value; otherwise, false.</returns>
		public static bool operator ==(ObscuredString a, ObscuredString b)
		{
			// Covers the same instance and both being null.
			if (ReferenceEquals(a, b))
			{
				return true;
			}

			if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
			{
				return false;
			}

			var x = ReferenceEquals(a, null) ? null : a.hiddenValue;
			var y = ReferenceEquals(b, null) ? null : b.hiddenValue;
			return string.Equals(x, y);
		}

		/// <summary>
		/// Returns a value indicating whether two instances of <see cref="ObscuredString"/> represent different string values.
		/// </summary>
		/// <param name="a">An <see cref="ObscuredString"/> to compare.</param>
		/// <param name="b">The other <see cref="ObscuredString"/> to compare.</param>
		/// <returns>true if a and b have different values; otherwise, false.</returns>
		public static bool operator !=(ObscuredString a, ObscuredString b)
		{
			return !(a == b);
		}
		#endregion
	}
}
