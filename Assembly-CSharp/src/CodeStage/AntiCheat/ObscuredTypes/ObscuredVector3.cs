#region
using System;
using UnityEngine;
#endregion
namespace CodeStage.AntiCheat.ObscuredTypes
{
	/// <summary>
	/// Use as a replacement for Vector3 to keep its values encrypted in memory.
	/// </summary>
	public struct ObscuredVector3
	{
		/// <summary>
		/// Zero in a default-constructed struct, since only the private constructor sets it.
		/// </summary>
		private int currentCryptoKey;
		private Vector3 hiddenValue;

		private ObscuredVector3(Vector3 value)
		{
			currentCryptoKey = cryptoKey;
			hiddenValue = value;
		}

		/// <summary>
		/// Shared by all instances. Values already stored keep the key they were encrypted with
		/// until they are re-keyed.
		/// </summary>
		private static int cryptoKey = 120205;

		/// <summary>
		/// Sets the new crypto key to use to encrypt and decrypt Vector3 values.
		/// </summary>
		/// <param name="newKey">Key to replace current with.</param>
		public static void SetNewCryptoKey(int newKey)
		{
			cryptoKey = newKey;
		}

		/// <summary>
		/// Copy internal encrypted value to use outside of the class.
		/// </summary>
		/// <returns>Encrypted value</returns>
		public Vector3 GetEncrypted()
		{
			// Re-keys before exporting, so the returned value is always under the current key.
			// Because this is a struct, calling it on a copy updates only that copy.
			if (currentCryptoKey != cryptoKey)
			{
				var value = InternalDecrypt();
				hiddenValue = Encrypt(value, cryptoKey);
				currentCryptoKey = cryptoKey;
			}

			return hiddenValue;
		}

		/// <summary>
		/// Used to set previously encrypted value fro outside the struct.
		/// Use it only if you have to. 
		/// </summary>
		/// <param name="encrypted">Encrypted value</param>
		public void SetEncrypted(Vector3 encrypted)
		{
			currentCryptoKey = cryptoKey;
			hiddenValue = encrypted;
		}

		/// <summary>
		/// Encrypts Vector3 value by XOR-ing the bits of each component with the key.
		/// </summary>
		/// <param name="value">Vector3 value to encrypt.</param>
		/// <returns>Encrypted Vector3 value.</returns>
		public static Vector3 Encrypt(Vector3 value)
		{
			return Encrypt(value, 0);
		}

		/// <summary>
		/// Encrypts Vector3 value by XOR-ing the bits of each component with the key.
		/// </summary>
		/// <param name="value">Vector3 value to encrypt.</param>
		/// <param name="key">Key to encrypt value with.</param>
		/// <returns>Encrypted Vector3 value.</returns>
		public static Vector3 Encrypt(Vector3 value, int key)
		{
			// Zero means "use the shared key", so zero can never act as an explicit key.
			if (key == 0)
			{
				key = cryptoKey;
			}
			// The 32 bits of each component are XOR-ed with the key and kept as a float.
			value.x = XorBits(value.x, key);
			value.y = XorBits(value.y, key);
			value.z = XorBits(value.z, key);
			return value;
		}

		/// <summary>
		/// Decrypts Vector3 value by XOR-ing the bits of each component with the key.
		/// </summary>
		/// <param name="value">Vector3 value to decrypt.</param>
		/// <returns>Decrypted Vector3 value.</returns>
		public static Vector3 Decrypt(Vector3 value)
		{
			return Decrypt(value, 0);
		}

		/// <summary>
		/// Decrypts Vector3 value by XOR-ing the bits of each component with the key.
		/// </summary>
		/// <param name="value">Vector3 value to decrypt.</param>
		/// <param name="key">Key to decrypt value with.</param>
		/// <returns>Decrypted Vector3 value.</returns>
		public static Vector3 Decrypt(Vector3 value, int key)
		{
			if (key == 0)
			{
				key = cryptoKey;
			}
			value.x = XorBits(value.x, key);
			value.y = XorBits(value.y, key);
			value.z = XorBits(value.z, key);
			return value;
		}

		private Vector3 InternalDecrypt()
		{
			var key = cryptoKey;
			var value = new Vector3();

			// Decrypts with whatever key the value was stored under. Unlike GetEncrypted, it
			// leaves the stored fields unchanged.
			if (currentCryptoKey != cryptoKey)
			{
				key = currentCryptoKey;
			}

			value.x = XorBits(hiddenValue.x, key);
			value.y = XorBits(hiddenValue.y, key);
			value.z = XorBits(hiddenValue.z, key);

			return value;
		}

		private static float XorBits(float value, int key)
		{
			int bits = BitConverter.ToInt32(BitConverter.GetBytes(value), 0) ^ key;
			return BitConverter.ToSingle(BitConverter.GetBytes(bits), 0);
		}

		/// <summary>
		/// Returns hash code of the value.
		/// </summary>
		/// <returns>Hash code</returns>
		public override int GetHashCode()
		{
			var value = InternalDecrypt();
			return value.GetHashCode();
		}

		/// <summary>
		/// Returns a System.String that represents the current value.
		/// </summary>
		/// <returns>A System.String that represents the current value.</returns>
		public override string ToString()
		{
			var value = InternalDecrypt();
			return value.ToString();
		}

		/// <summary>
		/// Returns a System.String that represents the current value.
		/// </summary>
		/// <returns>A System.String that represents the current value.</returns>
		public string ToString(string format)
		{
			var value = InternalDecrypt();
			return value.ToString(format);
		}

		#region constructors, operators and overrides
		/// <summary>
		/// Encrypts Vector3 value and constructs new ObscuredVector3 instance.
		/// </summary>
		/// <param name="value">Vector3 constant to encrypt.</param>
		/// <returns>New ObscuredVector3 instance with encrypted constant value.</returns>
		public static implicit operator ObscuredVector3(Vector3 value)
		{
			// Encrypts with the current shared key, which the constructor then records as this
			// value's key.
			return new ObscuredVector3(Encrypt(value));
		}

		/// <summary>
		/// Decrypts ObscuredVector3 value and return it as a regular Vector3.
		/// </summary>
		/// <param name="value">ObscuredVector3 to decrypt.</param>
		/// <returns>Decrypted Vector3 value.</returns>
		public static implicit operator Vector3(ObscuredVector3 value)
		{
			return value.InternalDecrypt();
		}
		#endregion
	}
}
