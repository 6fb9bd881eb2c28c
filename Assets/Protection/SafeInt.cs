/*
 * Stores an int XORed with a fresh random key on every Set; Get XORs again, since value ^ key ^
 * key gives the value back.
 */
using System;

namespace Protection
{
	public class SafeInt
	{
		private static Random random = new Random();
		private int key;
		private int masked;

		public SafeInt(int value)
		{
			Set(value);
		}

		public int Get()
		{
			return masked ^ key;
		}

		public void Set(int value)
		{
			lock (random)
				key = random.Next(int.MinValue, int.MaxValue);
			masked = value ^ key;
		}
	}
}
