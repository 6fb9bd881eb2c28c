/*
 * Keeps the game's shared static state and stores it in PlayerPrefs: coins, best score, coin and
 * time, item counts and levels, challenges, missions, unlocked characters and carpets, pending
 * purchase ids and a device check. Every numeric value is written as text through Encrypt and read
 * back through Decrypt, which checks the prefix written with it and schedules a wipe of all saved
 * data when that prefix is unknown. Most save methods then call Digest.SaveNewDigest(AppName).
 * Purchase confirmations find a stored id, remove it from the pending list and credit coins
 * through Earn, which saves at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Cipher;
using System.Text;
using System.Security.Cryptography;
using System.Xml.Serialization;
using System;

[Serializable]
public class StaticsVars : MonoBehaviour
{
	[NonSerialized]
	public static Protection.SafeInt MyCoins;
	[NonSerialized]
	public static string FileUrl;
	[NonSerialized]
	public static int Character;
	[NonSerialized]
	public static bool CanExit;
	[NonSerialized]
	public static bool autoGameStart;
	[NonSerialized]
	public static int SelectedCharacter;
	[NonSerialized]
	public static int SelectedCarpet;
	/// <summary>
	/// Used as both the DES key and the IV by the one-argument Encrypt and Decrypt, so it must
	/// encode to exactly 8 UTF-8 bytes, the only key size DES accepts.
	/// </summary>
	[NonSerialized]
	private static string CipherKey;
	[NonSerialized]
	public static string AppName;
	
	/// <summary>
	/// Runs once before any static member is used, so the key, app name and zero balance are set
	/// before the first Encrypt or Decrypt call.
	/// </summary>
	static StaticsVars ()	{
		MyCoins = new Protection.SafeInt(0);
		FileUrl = string.Empty;
		CanExit = true;
		CipherKey = "CHANGEME";
		AppName = "Tehrun2";
	}
	
	/// <summary>
	/// The balance is held as a non-positive number (LoadCoins negates a positive stored value), so
	/// a purchase adds the price and moves the value toward zero. The result is saved at once.
	/// </summary>
	public static void  Buy ( int i  )	{
		MyCoins.Set(MyCoins.Get() + i);
		SaveCoins();
	}
	
	/// <summary>
	/// Subtracting makes the held value more negative, which grows the balance: a held -100
	/// followed by Earn(50) gives -150. The float result is truncated toward zero.
	/// </summary>
	public static void  Earn ( float i  )	{
		MyCoins.Set((int)(MyCoins.Get() - i));
		SaveCoins();
	}
	//======================================= MyCoin Save/Load ======================
	public static void  LoadCoins ()	{
		// An unset key falls back to an encrypted "0", so a fresh install loads a zero balance.
		string stored = PlayerPrefs.GetString("MyCoins", Encrypt("0"));
		string value = Decrypt(stored);
		if ( value == null )
		{
			value = "0";
		}
		// A positive stored count is negated to fit the non-positive convention that Buy and Earn
		// rely on. Zero and negative values are kept as they are.
		if ( int.Parse(value) > 0 )
		{
			MyCoins.Set(-int.Parse(value));
		}
		else
		{
			MyCoins.Set(int.Parse(value));
		}
	}
	
	public static void  SaveCoins ()	{
		PlayerPrefs.SetString("MyCoins", Encrypt(MyCoins.Get().ToString()));
		Digest.SaveNewDigest(AppName);
	}
	//==================== Best Score Save/Load ======================
	public static void  SaveHighScore ( int hg  )	{
		PlayerPrefs.SetString("HighScore", Encrypt(hg.ToString()));
		Digest.SaveNewDigest(AppName);
	}
	//==================== Best Score Save/Load ======================
	public static int LoadHighScore ()	{
		string stored = PlayerPrefs.GetString("HighScore", Encrypt("0"));
		string value = Decrypt(stored);
		if ( value == null )
		{
			value = "0";
		}
		return int.Parse(value);
	}
	//==================== Best Coin Save/Load ======================
	public static void  SaveHighCoin ( int hc  )	{
		PlayerPrefs.SetString("HighCoin", Encrypt(hc.ToString()));
		Digest.SaveNewDigest(AppName);
	}
	//==================== Best Coin Save/Load ======================
	public static int LoadHighCoin ()	{
		string stored = PlayerPrefs.GetString("HighCoin", Encrypt("0"));
		string value = Decrypt(stored);
		if ( value == null )
		{
			value = "0";
		}
		return int.Parse(value);
	}
	//==================== Best Time Save/Load ======================
	public static void  SaveHighTime ( int ht  )	{
		PlayerPrefs.SetString("HighTime", Encrypt(ht.ToString()));
		Digest.SaveNewDigest(AppName);
	}
	//==================== Best Time Save/Load ======================
	public static int LoadHighTime ()	{
		string stored = PlayerPrefs.GetString("HighTime", Encrypt("0"));
		string value = Decrypt(stored);
		if ( value == null )
		{
			value = "0";
		}
		return int.Parse(value);
	}
	//==================== Items Save/Load ======================
	public static Item LoadItems(int i)	{
		Item item = new Item();
		// Items use two keys each, "Item0<i>count" and "Item0<i>Level"; the count follows the same
		// negated convention as coins.
		string stored = PlayerPrefs.GetString("Item0" + i + "count", Encrypt("0"));
		string value = Decrypt(stored);
		if ( value == null )
		{
			value = "0";
		}
		if ( int.Parse(value) > 0 )
		{
			item.count.Set(-int.Parse(value));
		}
		else
		{
			item.count.Set(int.Parse(value));
		}
		stored = PlayerPrefs.GetString("Item0" + i + "Level", Encrypt("0"));
		value = Decrypt(stored);
		if ( value == null )
		{
			value = "0";
		}
		item.Level = int.Parse(value);
		return item;
	}
	
	public static void  SaveItems ( Item item, object i  )	{
		PlayerPrefs.SetString("Item0" + i.ToString() + "count", Encrypt(item.count.Get().ToString()));
		PlayerPrefs.SetString("Item0" + i.ToString() + "Level", Encrypt(item.Level.ToString()));
		Digest.SaveNewDigest(AppName);
	}
	//==================== Challenges Save/Load ======================
	public static void  SaveChallenges ( DailyItem DI, int i  )	{
		PlayerPrefs.SetString("Challenges" + i.ToString(), Encrypt(DI.PickedCount.ToString()));
		Digest.SaveNewDigest(AppName);
	}
	
	public static int LoadChallenges(int i)	{
		string stored = PlayerPrefs.GetString("Challenges" + i.ToString(), Encrypt("0"));
		string value = Decrypt(stored);
		if ( value == null )
		{
			value = "0";
		}
		return int.Parse(value);
	}
	//==================== Missions Save/Load ======================
	public static void  SaveMissions(int i, int param)
	{
		// Unlike most savers, this one writes no new digest.
		PlayerPrefs.SetString("Mission" + i.ToString(), Encrypt(param.ToString()));
	}
	
	public static int LoadMissions(int i)	{
		string stored = null;
		// Mission 0 defaults to 1 when unset, and every other mission defaults to 0.
		if ( i != 0 )
		{
			stored = PlayerPrefs.GetString("Mission" + i.ToString(), Encrypt("0"));
		}
		else
		{
			stored = PlayerPrefs.GetString("Mission" + i.ToString(), Encrypt("1"));
		}
		string value = Decrypt(stored);
		if ( value == null && i != 0 )
		{
			value = "0";
		}
		return int.Parse(value);
	}
	
	public static void  SaveProperty ( string name, int param  )	{
		PlayerPrefs.SetString(name, Encrypt(param.ToString()));
		Digest.SaveNewDigest(AppName);
	}
	
	/// <summary>
	/// Any key name works; an unset key reads as 0.
	/// </summary>
	public static int LoadProperty(string name)	{
		string stored = PlayerPrefs.GetString(name, Encrypt("0"));
		string value = Decrypt(stored);
		return int.Parse(value);
	}
	//==================== Earns Save/Load ======================
	public static void  SaveEarns ( int i  )	{
		// Only marks slot i as claimed by storing 1, so LoadEarns returns 1 for claimed slots and
		// 0 otherwise.
		PlayerPrefs.SetString("Earn" + i, Encrypt("1"));
		Digest.SaveNewDigest(AppName);
	}
	
	public static int LoadEarns(int i)	{
		string stored = PlayerPrefs.GetString("Earn" + i, Encrypt("0"));
		string value = Decrypt(stored);
		if ( value == null )
		{
			value = "0";
		}
		return int.Parse(value);
	}
	//==================== UserName ======================
	public static string LoadUserName ()	{
		// The user name and phone number are stored as plain text, not through Encrypt.
		return PlayerPrefs.GetString("UserName", string.Empty);
	}
	
	public static void  SaveUserName ( string n  )	{
		PlayerPrefs.SetString("UserName", n);
	}
	//==================== Phone Number ======================
	public static string LoadPhoneNumber ()	{
		return PlayerPrefs.GetString("PhoneNumber", string.Empty);
	}
	
	public static void  SavePhoneNumber ( string p  )	{
		PlayerPrefs.SetString("PhoneNumber", p);
		Digest.SaveNewDigest(AppName);
	}
	//==================== [SecurityKey] ======================
	public static void  SaveSec()	{
		// Binds the saved data to this device and the current best coin count. SaveSec must be
		// called again after each SaveHighCoin that changes the value, or the next LoadSec sees a
		// mismatch.
		string a = SystemInfo.deviceUniqueIdentifier;
		string b = a + LoadHighCoin();
		PlayerPrefs.SetString("LoadinLog", Encrypt(b));
		Digest.SaveNewDigest(AppName);
	}
	//============================ Load Security ======================
	public static void  LoadSec()	{
		string a = PlayerPrefs.GetString("LoadinLog", Encrypt("0"));
		string b = Decrypt(a);
		string c = SystemInfo.deviceUniqueIdentifier;
		string d = c + LoadHighCoin();
		// On a mismatch, every PlayerPrefs key is deleted, so an entry written before the last
		// high-coin change wipes all saved progress.
		if ( d.Equals(b) )
		{
			print("trueeee");
		}
		else
		{
			print("Loaded");
			PlayerPrefs.DeleteAll();
		}
	}
	//========================================  Characters  ==========================
	public static void  SaveChars ( Character [] ch, int selected  )	{
		// One 0/1 flag per character, then the selected index, all space separated: three
		// characters with the first and third unlocked and index 2 selected give "1 0 1 2".
		string saved = null;
		foreach ( Character character in ch )
		{
			if ( character.Unlocked )
			{
				saved += "1 ";
			}
			else
			{
				saved += "0 ";
			}
		}
		saved += selected;
		PlayerPrefs.SetString("chars", Encrypt(saved));
		Digest.SaveNewDigest(AppName);
	}
	
	public static Character[] LoadChars()	{
		string stored = PlayerPrefs.GetString("chars", Encrypt("0"));
		string value = Decrypt(stored);
		if ( value == null )
		{
			value = "0";
		}
		// The last field is always the selected index, so n+1 fields give n characters. The
		// default "0" yields an empty array with selection 0.
		string[] fields = value.Split(new char[]{char.Parse(" ")});
		Character[] chars = new Character[fields.Length - 1];
		for (int x = 0; x < chars.Length; x++)
		{
			chars[x] = new Character();
			if ( fields[x] == "1" )
			{
				chars[x].Unlocked = true;
			}
			else
			{
				chars[x].Unlocked = false;
			}
		}
		SelectedCharacter = int.Parse(fields[fields.Length - 1]);
		return chars;
	}
	//========================================  Carpets  ==========================
	public static void  SaveCarpets ( Carpet [] cr, int selected  )	{
		string saved = null;
		foreach ( Carpet carpet in cr )
		{
			if ( carpet.Unlocked )
			{
				saved += "1 ";
			}
			else
			{
				saved += "0 ";
			}
		}
		saved += selected;
		PlayerPrefs.SetString("carpets", Encrypt(saved));
		Digest.SaveNewDigest(AppName);
	}
	
	public static Carpet[] LoadCarpets()	{
		string stored = PlayerPrefs.GetString("carpets", Encrypt("0"));
		string value = Decrypt(stored);
		if ( value == null )
		{
			value = "0";
		}
		// Same layout as the character list: the flags, then the selected index.
		string[] fields = value.Split(new char[]{char.Parse(" ")});
		Carpet[] carpets = new Carpet[fields.Length - 1];
		for (int x = 0; x < carpets.Length; x++)
		{
			carpets[x] = new Carpet();
			if ( fields[x] == "1" )
			{
				carpets[x].Unlocked = true;
			}
			else
			{
				carpets[x].Unlocked = false;
			}
		}
		SelectedCarpet = int.Parse(fields[fields.Length - 1]);
		return carpets;
	}
	
	public static string LoadBuyAdd()	{
		// Pending purchase ids are kept unencrypted as one space-separated string, with a space
		// after each id.
		string a = PlayerPrefs.GetString("buyIds", string.Empty);
		return a;
	}
	
	public static void  AddBuyID ( string id  )	{
		string a = LoadBuyAdd();
		string b = a + id + " ";
		PlayerPrefs.SetString("buyIds", b);
		Digest.SaveNewDigest(AppName);
	}
	
	/// <summary>
	/// Rebuilds the pending list without id and credits coins for it. The pack size comes from the
	/// id's last three digits: an id ending in "020" credits 12000. Each matching entry credits
	/// again. Returns the amount as text, or null when nothing matched or the size is unknown.
	/// </summary>
	public static string ReceivedConfirmShetab( string id )	{
		string a = LoadBuyAdd();
		string b = " ";
		string[] c = a.Split(new char[]{char.Parse(" ")});
		string d = null;
		for (int x = 0; x < c.Length; x++)
		{
			if ( c[x] == id )
			{
				int e = int.Parse(id.Substring(id.Length - 3, 3));
				d = EarnForConfirmShetab(e);
			}
			else
			{
				b += c[x] + " ";
			}
		}
		PlayerPrefs.SetString("buyIds", b);
		Digest.SaveNewDigest(AppName);
		return d;
	}
	
	/// <summary>
	/// Does the same removal and credit as ReceivedConfirmShetab, but shows the earn window through
	/// GameManager.p instead of returning the amount.
	/// </summary>
	public static void  ReceivedConfirm( string id )	{
		string a = LoadBuyAdd();
		string b = " ";
		string[] c = a.Split(new char[]{char.Parse(" ")});
		for (int x = 0; x < c.Length; x++)
		{
			if ( c[x] == id )
			{
				int d = int.Parse(id.Substring(id.Length - 3, 3));
				EarnForConfirm(d);
			}
			else
			{
				b += c[x] + " ";
			}
		}
		PlayerPrefs.SetString("buyIds", b);
		Digest.SaveNewDigest(AppName);
	}
	
	/// <summary>
	/// Maps pack sizes 10, 20, 50 and 100 to 5000, 12000, 35000 and 80000 coins. Any other size
	/// credits nothing and returns null.
	/// </summary>
	public static string EarnForConfirmShetab(int t)	{
		int c = t;
		string ret;
		if( c == 10 ){
			Earn(5000);
			ret = "5000";
		}
		else
		if( c == 20 ){
			Earn(12000);
			ret = "12000";
		}
		else
		if( c == 50 ){
			Earn(35000);
			ret = "35000";
		}
		else
		if( c == 100 ){
			Earn(80000);
			ret = "80000";
		}
		else {
			ret = null;
		}
		return ret;
	}
	
	public static void  EarnForConfirm(int t)	{
		int c = t;
		if( c == 10 ){
			Earn(5000);
			GameManager.p.ShowEarnWindow(5000);
		}
		else
		if( c == 20 ){
			Earn(12000);
			GameManager.p.ShowEarnWindow(12000);
		}
		else
		if( c == 50 ){
			Earn(35000);
			GameManager.p.ShowEarnWindow(35000);
		}
		else
		if( c == 100 ){
			Earn(80000);
			GameManager.p.ShowEarnWindow(80000);
		}
	}
	
	/// <summary>
	/// Uses the given key as both DES key and IV, with CBC and PKCS7 padding, and adds no id
	/// prefix. Its output is therefore not in the prefixed form that the one-argument Decrypt
	/// expects. A null key returns null.
	/// </summary>
	public static string Encrypt(string plainText, string Key)	{
		string result;
		if ( Key == null )
		{
			result = null;
		}
		else
		{
			DESCryptoServiceProvider des = new DESCryptoServiceProvider();
			des.IV = Encoding.UTF8.GetBytes(Key);
			des.Key = des.IV;
			des.Mode = CipherMode.CBC;
			des.Padding = PaddingMode.PKCS7;
			byte[] plain = Encoding.UTF8.GetBytes(plainText);
			byte[] encrypted = des.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length);
			result = bytesToString(encrypted);
		}
		return result;
	}
	
	public static string Decrypt(string encryptedText, string Key)	{
		string result;
		if ( Key == null )
		{
			result = null;
		}
		else
		{
			DESCryptoServiceProvider des = new DESCryptoServiceProvider();
			des.IV = Encoding.UTF8.GetBytes(Key);
			des.Key = des.IV;
			des.Mode = CipherMode.CBC;
			des.Padding = PaddingMode.PKCS7;
			byte[] encrypted = StingsToBytes(encryptedText);
			byte[] plain = des.CreateDecryptor().TransformFinalBlock(encrypted, 0, encrypted.Length);
			result = removeEscapeChar(Encoding.UTF8.GetString(plain));
		}
		return result;
	}
	
	/// <summary>
	/// Splits the decrypted text at ':' and returns only the second field. A prefix equal to this
	/// device's id or to Cipher.Utility.GetID(AppName) is accepted. Any other prefix starts
	/// ResetGame and returns an empty string. Text without a colon throws on a[1].
	/// </summary>
	public static string analizString(string text)	{
		string[] a = text.Split(new char[]{':'});
		string b = a[1];
		string ret;
		if( a[0].Equals(SystemInfo.deviceUniqueIdentifier) ){
			ret = b;
		}
		else
		if ( !a[0].Equals(Cipher.Utility.GetID(AppName)) )
		{
			GameManager.p.StartCoroutine_Auto(ResetGame());
			ret = string.Empty;
		}
		else
		{
			ret = b;
		}
		return ret;
	}
	
	/// <summary>
	/// Deletes every saved key, waits one second, then reloads the current level so that each Load
	/// method sees its defaults.
	/// </summary>
	public static IEnumerator ResetGame()	{
		PlayerPrefs.DeleteAll();
		yield return new WaitForSeconds(1);
		Application.LoadLevel(Application.loadedLevel);
	}
	
	/// <summary>
	/// Prefixes the app id and ':' so that Decrypt can check the source. For example, "42" is
	/// encrypted as the id followed by ":42", then hex-encoded.
	/// </summary>
	public static string Encrypt(string plainText)	{
		plainText = Cipher.Utility.GetID(AppName) + ":" + plainText;
		DESCryptoServiceProvider des = new DESCryptoServiceProvider();
		des.IV = Encoding.UTF8.GetBytes(CipherKey);
		des.Key = des.IV;
		des.Mode = CipherMode.CBC;
		des.Padding = PaddingMode.PKCS7;
		byte[] plain = Encoding.UTF8.GetBytes(plainText);
		byte[] encrypted = des.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length);
		return bytesToString(encrypted);
	}
	
	public static string Decrypt(string encryptedText)	{
		DESCryptoServiceProvider des = new DESCryptoServiceProvider();
		des.IV = Encoding.UTF8.GetBytes(CipherKey);
		des.Key = des.IV;
		des.Mode = CipherMode.CBC;
		des.Padding = PaddingMode.PKCS7;
		byte[] encrypted = StingsToBytes(encryptedText);
		byte[] plain = des.CreateDecryptor().TransformFinalBlock(encrypted, 0, encrypted.Length);
		// NUL characters are stripped before the prefix check and the split.
		return analizString(removeEscapeChar(Encoding.UTF8.GetString(plain)));
	}
	
	/// <summary>
	/// Writes two lower-case hex digits per byte: bytes 0x0A and 0xFF give "0aff". StingsToBytes
	/// reverses this.
	/// </summary>
	public static string bytesToString( byte[] data )	{
		StringBuilder a = new StringBuilder();
		foreach ( byte ub in data )
		{
			a.AppendFormat("{0:x2}", ub);
		}
		return a.ToString();
	}
	
	/// <summary>
	/// Reads pairs of hex digits. A trailing odd character is ignored, and a non-hex pair throws.
	/// </summary>
	public static byte[] StingsToBytes( string str )	{
		byte[] a = new byte[str.Length / 2];
		for (int x = 0; x < a.Length; x++)
		{
			string b = str.Substring(x * 2, 2);
			a[x] = (byte)Convert.ToInt32(b, 16);
		}
		return a;
	}
	
	/// <summary>
	/// URL-escapes the text so NUL characters show as "%00", removes those, then unescapes the rest
	/// back to its original form.
	/// </summary>
	public static string removeEscapeChar( string @string )	{
		string a = WWW.EscapeURL(@string);
		return WWW.UnEscapeURL(a.Replace("%00", string.Empty));
	}
}

/// <summary>
/// One character substitution for TestText.ReplaceAll: each f becomes e. Both must be exactly one
/// character, since char.Parse throws otherwise.
/// </summary>
[Serializable]
public class Replacements
{
	public string f;
	public string e;
	
	public Replacements ()
	{
		f = string.Empty;
		e = string.Empty;
	}
}
