/*
 * Saves PlayerPrefs, then, if PlayerPrefs.txt exists in the persistent data folder, writes its
 * SHA-256 hash as text to appName.digest beside it.
 */
using UnityEngine;
using System.IO;
using System.Security.Cryptography;

namespace Cipher
{
	public class Digest
	{
		public static void SaveNewDigest(string appName)
		{
			PlayerPrefs.Save();
			string a = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
			if (!File.Exists(a))
				return;
			byte[] b = SHA256.HashData(File.ReadAllBytes(a));
			File.WriteAllText(Path.Combine(Application.persistentDataPath, appName + ".digest"), StaticsVars.bytesToString(b));
		}
	}
}
