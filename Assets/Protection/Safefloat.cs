/*
 * Masks a float as SafeInt masks an int, but XORs its 32-bit pattern through BitConverter, so Get
 * returns the exact stored bits, NaN and negative zero included.
 */
using System;

namespace Protection
{
	public class Safefloat
	{
		private static Random random = new Random();
		private int key;
		private int masked;

		public Safefloat(float value)
		{
			Set(value);
		}

		public float Get()
		{
			return BitConverter.Int32BitsToSingle(masked ^ key);
		}

		public void Set(float value)
		{
			lock (random)
				key = random.Next(int.MinValue, int.MaxValue);
			masked = BitConverter.SingleToInt32Bits(value) ^ key;
		}
	}
}
