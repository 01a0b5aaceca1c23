/*
 * Each conversion from the plain type draws a fresh key from one shared System.Random and stores
 * value XOR key. Converting back XORs with the same key, so a value comes back unchanged, and
 * assigning it again masks it with a new key. ToString always goes through the plain value.
 */
using System;

namespace Security
{
	// The ev_ types keep a value XOR-masked with a key of its own, so that the plain value is not in
	// memory. They convert to and from the plain type implicitly; a default one holds the default.

	static class EncryptedValueKey
	{
		static readonly Random random = new Random();

		public static int Next()
		{
			return random.Next();
		}
	}

	[Serializable]
	public struct ev_int
	{
		int key;
		int masked;

		public static implicit operator ev_int(int value)
		{
			ev_int result;
			result.key = EncryptedValueKey.Next();
			// XOR with the same key twice gives the value back: value 5 with key 3 gives masked 6,
			// and 6 ^ 3 is 5.
			result.masked = value ^ result.key;
			return result;
		}

		public static implicit operator int(ev_int value)
		{
			return value.masked ^ value.key;
		}

		public override string ToString()
		{
			return ((int)this).ToString();
		}
	}

	[Serializable]
	public struct ev_ushort
	{
		ushort key;
		ushort masked;

		public static implicit operator ev_ushort(ushort value)
		{
			ev_ushort result;
			result.key = (ushort)EncryptedValueKey.Next();
			// ^ on two ushorts yields an int, so the result is cast back; the key keeps only the
			// low 16 bits of Next().
			result.masked = (ushort)(value ^ result.key);
			return result;
		}

		public static implicit operator ushort(ev_ushort value)
		{
			return (ushort)(value.masked ^ value.key);
		}

		public override string ToString()
		{
			return ((ushort)this).ToString();
		}
	}

	[Serializable]
	public struct ev_bool
	{
		int key;
		int masked;

		public static implicit operator ev_bool(bool value)
		{
			ev_bool result;
			result.key = EncryptedValueKey.Next();
			// true is stored as 1, so any nonzero result reads back as true.
			result.masked = (value ? 1 : 0) ^ result.key;
			return result;
		}

		public static implicit operator bool(ev_bool value)
		{
			return (value.masked ^ value.key) != 0;
		}

		public override string ToString()
		{
			return ((bool)this).ToString();
		}
	}

	[Serializable]
	public struct ev_string
	{
		char key;
		char[] masked;

		public static implicit operator ev_string(string value)
		{
			ev_string result;
			result.key = (char)EncryptedValueKey.Next();
			result.masked = null;
			// A null string stays null: masked is null and reads back as null.
			if (value != null)
			{
				result.masked = new char[value.Length];
				for (int i = 0; i < value.Length; ++i)
				{
					result.masked[i] = (char)(value[i] ^ result.key);
				}
			}
			return result;
		}

		public static implicit operator string(ev_string value)
		{
			if (value.masked == null)
			{
				return null;
			}
			// Decodes into a new array, leaving masked as it was.
			char[] chars = new char[value.masked.Length];
			for (int i = 0; i < chars.Length; ++i)
			{
				chars[i] = (char)(value.masked[i] ^ value.key);
			}
			return new string(chars);
		}

		public override string ToString()
		{
			return (string)this;
		}
	}
}
