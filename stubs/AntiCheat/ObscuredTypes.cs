// Stand-in for Anti-Cheat Toolkit's ObscuredInt, ObscuredFloat, ObscuredBool and ObscuredDouble: values kept XORed with a key drawn at random on start.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	/// <summary>
	/// Unlike Anti-Cheat Toolkit's ObscuredInt, which can report a tampered value to
	/// ObscuredCheatingDetector, this stub only XORs the value and never checks for or reports
	/// cheating.
	/// </summary>
	public struct ObscuredInt : IEquatable<ObscuredInt>
	{
		static readonly int cryptoKey = new Random().Next(1, int.MaxValue);
		int hiddenValue;
		bool inited;

		ObscuredInt(int value) { hiddenValue = value ^ cryptoKey; inited = true; }

		int Value { get { return inited ? hiddenValue ^ cryptoKey : 0; } }

		public int GetEncrypted() { return inited ? hiddenValue : cryptoKey; }

		public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
		public static implicit operator int(ObscuredInt value) { return value.Value; }
		public static ObscuredInt operator ++(ObscuredInt input) { return input.Value + 1; }
		public static ObscuredInt operator --(ObscuredInt input) { return input.Value - 1; }

		public override bool Equals(object obj) { return obj is ObscuredInt && Equals((ObscuredInt)obj); }
		public bool Equals(ObscuredInt obj) { return Value == obj.Value; }
		public override int GetHashCode() { return Value.GetHashCode(); }
		public override string ToString() { return Value.ToString(); }
	}

	public struct ObscuredFloat : IEquatable<ObscuredFloat>
	{
		static readonly int cryptoKey = new Random().Next(1, int.MaxValue);
		int hiddenValue;
		bool inited;

		ObscuredFloat(float value) { hiddenValue = BitConverter.SingleToInt32Bits(value) ^ cryptoKey; inited = true; }

		float Value { get { return inited ? BitConverter.Int32BitsToSingle(hiddenValue ^ cryptoKey) : 0f; } }

		public static implicit operator ObscuredFloat(float value) { return new ObscuredFloat(value); }
		public static implicit operator float(ObscuredFloat value) { return value.Value; }
		public static ObscuredFloat operator ++(ObscuredFloat input) { return input.Value + 1f; }
		public static ObscuredFloat operator --(ObscuredFloat input) { return input.Value - 1f; }

		public override bool Equals(object obj) { return obj is ObscuredFloat && Equals((ObscuredFloat)obj); }
		public bool Equals(ObscuredFloat obj) { return Value.Equals(obj.Value); }
		public override int GetHashCode() { return Value.GetHashCode(); }
		public override string ToString() { return Value.ToString(); }
	}

	public struct ObscuredBool : IEquatable<ObscuredBool>
	{
		static readonly int cryptoKey = new Random().Next(2, int.MaxValue);
		int hiddenValue;
		bool inited;

		ObscuredBool(bool value) { hiddenValue = (value ? 1 : 0) ^ cryptoKey; inited = true; }

		bool Value { get { return inited && (hiddenValue ^ cryptoKey) != 0; } }

		public static implicit operator ObscuredBool(bool value) { return new ObscuredBool(value); }
		public static implicit operator bool(ObscuredBool value) { return value.Value; }

		public override bool Equals(object obj) { return obj is ObscuredBool && Equals((ObscuredBool)obj); }
		public bool Equals(ObscuredBool obj) { return Value == obj.Value; }
		public override int GetHashCode() { return Value.GetHashCode(); }
		public override string ToString() { return Value.ToString(); }
	}

	public struct ObscuredDouble
	{
		public static long Encrypt(double value, long key) { return BitConverter.DoubleToInt64Bits(value) ^ key; }
		public static double Decrypt(long value, long key) { return BitConverter.Int64BitsToDouble(value ^ key); }
	}
}
