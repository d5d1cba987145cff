using UnityEngine;
using System;
using System.Runtime.CompilerServices;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredByte : IEquatable<ObscuredByte>
	{
		#region local variables
		private byte currentCryptoKey;
		private byte hiddenValue;
		
		/// <summary>
		/// False for default(ObscuredByte), because the private constructor is bypassed.
		/// </summary>
		private bool inited;

		private ObscuredByte(byte value)
		{
			currentCryptoKey = cryptoKey;
			hiddenValue = value;
			inited = true;
		}
		#endregion

		private static byte cryptoKey = 0xF4;

		/// <summary>
		/// Sets a new crypto key for all new ObscuredByte values.
		/// </summary>
		public static void SetNewCryptoKey(byte newKey)
		{
			cryptoKey = newKey;
		}
		
		#region public members
		
		/// <summary>
		/// Encrypted value for serialization.
		/// </summary>
		public byte GetEncrypted()
		{
			if (currentCryptoKey != cryptoKey)
			{
				// Decrypt under the old key before re-encrypting and updating currentCryptoKey;
				// updating the key first would decrypt with the wrong key. This way the returned
				// byte is always encrypted under the current static key.
				hiddenValue = InternalEncryptDecrypt();
				hiddenValue = EncryptDecrypt(hiddenValue, cryptoKey);
				currentCryptoKey = cryptoKey;
			}
			return hiddenValue;
		}
		
		/// <summary>
		/// Sets obscured value directly from encrypted for deserialization.
		/// </summary>
		public void SetEncrypted(byte encrypted)
		{
			// currentCryptoKey is left unchanged, so the byte is read as encrypted under this
			// instance's stored key.
			hiddenValue = encrypted;
			inited = true;
		}
		
		/// <summary>
		/// Operates the same as ToString().
		/// </summary>
		public string ToString(string format)
		{
			return (InternalEncryptDecrypt()).ToString(format);
		}
		
		/// <summary>
		/// Operates the same as ToString().
		/// </summary>
		public string ToString(IFormatProvider provider)
		{
			return (InternalEncryptDecrypt()).ToString(provider);
		}
		
		/// <summary>
		/// Operates the same as ToString().
		/// </summary>
		public string ToString(string format, IFormatProvider provider)
		{
			return (InternalEncryptDecrypt()).ToString(format, provider);
		}
		
		/// <summary>
		/// Probably there is no necessity to use this function directly.
		/// </summary>
		public static byte EncryptDecrypt(byte value)
		{
			return EncryptDecrypt(value, 0);
		}
		
		/// <summary>
		/// Probably there is no necessity to use this function directly.
		/// </summary>
		public static byte EncryptDecrypt(byte value, byte key)
		{
			if(key == 0) key = cryptoKey;

			// XOR is its own inverse, so one call both encrypts and decrypts. With key 0xF4, 5 is
			// stored as 0xF1, and 0xF1 ^ 0xF4 gives 5 back.
			return (byte)(value ^ key);
		}
		
		/// <summary>
		/// Decrypts current hidden value for internal usage in math operations and comparisons.
		/// </summary>
		private byte InternalEncryptDecrypt()
		{
			// A default-constructed struct has inited false, so it is set to an encrypted zero and
			// reads as 0.
			if (!inited)
			{
				currentCryptoKey = cryptoKey;
				hiddenValue = EncryptDecrypt(0);
				inited = true;
			}
			else if (currentCryptoKey != cryptoKey)
			{
				// The value was stored under an older key, so it is decrypted with the key it was
				// written with.
				return EncryptDecrypt(hiddenValue, currentCryptoKey);
			}
			return EncryptDecrypt(hiddenValue, cryptoKey);
		}
		#endregion
		
		#region object overrides
		
		/// <summary>
		/// Check equals including type.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!(obj is ObscuredByte))
				return false;
			ObscuredByte concrete = (ObscuredByte)obj;
			return InternalEncryptDecrypt() == concrete.InternalEncryptDecrypt();
		}

		/// <summary>
		/// Check equals with another ObscuredByte.
		/// </summary>
		public bool Equals(ObscuredByte obj)
		{
			return InternalEncryptDecrypt() == obj.InternalEncryptDecrypt();
		}
		
		/// <summary>
		/// Returns a string that represents the ObscuredByte decrypted value.
		/// </summary>
		public override string ToString()
		{
			return (InternalEncryptDecrypt()).ToString();
		}
		
		/// <summary>
		/// Returns the hash code of the decrypted value.
		/// </summary>
		public override int GetHashCode()
		{
			return (InternalEncryptDecrypt()).GetHashCode();
		}
		#endregion
	
		#region operators

		/// <summary>
		/// Casts byte to ObscuredByte implicitly.
		/// </summary>
		public static implicit operator ObscuredByte(byte value)
		{
			return new ObscuredByte(EncryptDecrypt(value));
		}
		
		/// <summary>
		/// Casts ObscuredByte to byte implicitly.
		/// </summary>
		public static implicit operator byte(ObscuredByte value)
		{
			return value.InternalEncryptDecrypt();
		}

		/// <summary>
		/// Increases ObscuredByte.
		/// </summary>
		public static ObscuredByte operator ++(ObscuredByte input)
		{
			// The byte cast wraps, so 255 goes to 0 here and 0 goes to 255 in the decrement.
			input.hiddenValue = EncryptDecrypt((byte)(input.InternalEncryptDecrypt()+1));
			return input;
		}
		
		/// <summary>
		/// Decreases ObscuredByte.
		/// </summary>
		public static ObscuredByte operator --(ObscuredByte input)
		{
			input.hiddenValue = EncryptDecrypt((byte)(input.InternalEncryptDecrypt()-1));
			return input;
		}
		
		#endregion
	}
}
