/*
 * Returns, as text, the SHA-1 hash of appName joined with the device's unique identifier.
 */
using UnityEngine;
using System.Text;
using System.Security.Cryptography;

namespace Cipher
{
	public class Utility
	{
		public static string GetID(string appName)
		{
			byte[] a = SHA1.HashData(Encoding.UTF8.GetBytes(appName + SystemInfo.deviceUniqueIdentifier));
			return StaticsVars.bytesToString(a);
		}
	}
}
