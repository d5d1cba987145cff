using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	/// <summary>
	/// Encrypted <c>long</c> value for storing in unsafe storages like Unity's PlayerPrefs.
	/// </summary>
	/// <remarks>
	/// Consumes more memory than non-encrypted <c>long</c> due to additional fields.
	/// Use it as drop-in replacement for any <c>long</c> variable.
	/// Doesn't guarantee protection from cheating - just allows to make cheating more problematic.
	/// </remarks>
	public struct ObscuredLong : IEquatable<ObscuredLong>
	{
		private long currentCryptoKey;
		private long hiddenValue;
		private bool inited;

		/// <summary>
		/// Wraps an already encrypted value with the current key
		/// </summary>
		private ObscuredLong(long value)
		{
			// The value keeps the key it was encrypted with, so a later SetNewCryptoKey does not
			// change how it is decrypted.
			currentCryptoKey = cryptoKey;
			hiddenValue = value;
			inited = true;
		}

		/// <summary>
		/// Sets a global encryption key overriding default key for the ObscuredLong type.
		/// Set before creating any actual ObscuredLong values if you want to specify your own encryption key.
		/// </summary>
		/// <param name="newKey">key to encrypt and decrypt ObscuredLong and all other obscured type variables.
		/// Should not be 0 from the performance point of view (this will save one if-check for each obscured variable get/set operation).
		/// Change cryptokey only if there are problems with obscured variables inside PlayerPrefs (e.g. they were saved with one key and tried to load with other).</param>
		public static void SetNewCryptoKey(long newKey)
		{
			// Values that already exist keep their own key until GetEncrypted re-encrypts them.
			cryptoKey = newKey;
		}
		private static long cryptoKey = 444442L;

		/// <summary>
		/// Returns encrypted value
		/// </summary>
		/// <returns>encrypted bytes</returns>
		/// <remarks>Useful for saving encrypted value to file/PlayerPrefs.</remarks>
        public long GetEncrypted()
        {
			// When the global key has changed since this value was encrypted, it is decrypted with
			// its own key and re-encrypted with the global one. The decrypt must run before
			// currentCryptoKey is updated, or it would use the new key.
			if (currentCryptoKey != cryptoKey)
			{
				hiddenValue = InternalEncryptDecrypt();
				hiddenValue = EncryptDecrypt(hiddenValue, cryptoKey);
				currentCryptoKey = cryptoKey;
			}
            return hiddenValue;
        }
	
        /// <summary>
        /// Allows to set encrypted value directly.
        /// </summary>
        /// <param name="encrypted">encrypted bytes, should be produced by GetEncrypted method</param>
        /// <remarks>Useful for loading encrypted value.</remarks>
        public void SetEncrypted(long encrypted)
        {
            hiddenValue = encrypted;
            inited = true;
        }
        
        /// <summary>
        /// Encrypts (obscures) passed <c>long</c> value using the current global key.
        /// </summary>
        /// <param name="value">value to encrypt</param>
        /// <returns>encrypted bytes</returns>
        /// <remarks>Useful when you don't need automatic encryption but want to use same algorithm.</remarks>
        public static long EncryptDecrypt(long value)
        {
            return EncryptDecrypt(value,0L);
        }
 
		/// <summary>
		/// Encrypts (obscures) passed <c>long</c> value using key.
		/// </summary>
		/// <param name="value">value to encrypt</param>
		/// <param name="key">encryption key. When 0, the current global key is used.</param>
		/// <returns>encrypted bytes</returns>
		/// <remarks>Useful when you don't need automatic encryption but want to use same algorithm.</remarks>
		public static long EncryptDecrypt(long value, long key)
        {
			// A key of 0 selects the global key. XOR is its own inverse, so one call both encrypts
			// and decrypts: 5 ^ 3 = 6, and 6 ^ 3 = 5.
			if (key == 0L) return value ^ cryptoKey;
            return value ^ key;
        }

        /// <summary>
        /// Returns decrypted value.
        /// </summary>
        /// <returns>decrypted value.</returns>
        private long InternalEncryptDecrypt()
        {
			// A default struct never went through the constructor, so it stands for 0 and is given
			// the encryption of 0 under the global key.
			if (!inited)
			{
				currentCryptoKey = cryptoKey;
				hiddenValue = EncryptDecrypt(0L);
				inited = true;
			}
			return EncryptDecrypt(hiddenValue, currentCryptoKey);
        }

        public override bool Equals(object obj)
        {
        	if (!(obj is ObscuredLong)) return false;
        	ObscuredLong other = (ObscuredLong)obj;
        	return InternalEncryptDecrypt() == other.InternalEncryptDecrypt();
        }

        public bool Equals(ObscuredLong obj)
        {
            return InternalEncryptDecrypt() == obj.InternalEncryptDecrypt();
        }

        public override int GetHashCode()
        {
        	// The hash is taken from the decrypted number.
        	return InternalEncryptDecrypt().GetHashCode();
        }

        public override string ToString()
        {
        	return InternalEncryptDecrypt().ToString();
        }

		public string ToString(string format)
		{
			return InternalEncryptDecrypt().ToString(format);
		}

		public string ToString(IFormatProvider provider)
		{
			return InternalEncryptDecrypt().ToString(provider);
		}

		public string ToString(string format, IFormatProvider provider)
		{
			return InternalEncryptDecrypt().ToString(format, provider);
		}

		/// <summary>
		/// Encrypts <c>long</c> value
		/// </summary>
		public static implicit operator ObscuredLong(long value)
		{
			// Encrypts with the global key, which is the same key the constructor records.
			return new ObscuredLong(EncryptDecrypt(value));
		}

		/// <summary>
		/// Decrypts ObscuredLong value
		/// </summary>
		public static implicit operator long(ObscuredLong value)
		{
			return value.InternalEncryptDecrypt();
		}

		/// <summary>
		/// Increments encrypted value.
		/// </summary>
		public static ObscuredLong operator ++(ObscuredLong input)
		{
            // The operand is a copy of the struct, so the changed copy is returned as the result.
            input.hiddenValue = EncryptDecrypt(input.InternalEncryptDecrypt() + 1);

			return input;
		}
		
		/// <summary>
		/// Decrements encrypted value.
		/// </summary>
		public static ObscuredLong operator --(ObscuredLong input)
		{
            input.hiddenValue = EncryptDecrypt(input.InternalEncryptDecrypt() - 1);

			return input;
		}
	}
}
