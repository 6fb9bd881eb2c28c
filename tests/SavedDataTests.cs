/*
 * Checks how saved values are kept: each is DES-encrypted under the game's own key and holds the
 * device id, a colon and the value; coin and item counts are stored negated, and the PlayerPrefs
 * file sits beside a SHA-256 digest. Key reads the private CipherKey by reflection so values can
 * be written or read as the game does. A value under another id makes the next start reset the
 * game, and the score checksum rule is pinned with worked cases.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using UnityEngine;
using Xunit;

public class SavedDataTests
{
	// The game's own DES key, to make a value as another device (or an older save) would have written it.
	static string Key { get { return (string)typeof(StaticsVars).GetField("CipherKey", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null); } }

	[Fact]
	public void J32_CoinsAndItemsSurviveARestartEncryptedWithTheIdAndADigestSafeNumbersGiveBack()
	{
		var g = new Game();
		// Each line of the file is tab-separated, with the key in the second field and the
		// encrypted value in the third.
		string prefs = Path.Combine(g.Prefs, "PlayerPrefs.txt");
		// What the file holds for key, decrypted without the id check, once the digest is checked to be that of the file.
		Func<string, string> saved = key =>
		{
			Assert.Equal(Convert.ToHexStringLower(SHA256.HashData(File.ReadAllBytes(prefs))), File.ReadAllText(Path.Combine(g.Prefs, "Tehrun2.digest")));
			return StaticsVars.Decrypt(File.ReadAllLines(prefs).Select(l => l.Split('\t')).First(p => p[1] == key)[2], Key);
		};
		string id = Cipher.Utility.GetID("Tehrun2") + ":";
		g.Do("click GUI/Menu/HelpMenu/Close", "wait 0.5", "click GUI/Menu/Earn", "wait 0.5", "click GUI/Shop/Earn/Lister/Lister/Sponsor1", "wait 0.7", "click GUI/Shop/Earn/Lister/Lister/Sponsor2", "wait 0.7");
		Assert.Equal(id + "1", saved("Earn2"));
		// Two sponsors at 600 each give 1200, stored negated.
		Assert.Equal(id + "-1200", saved("MyCoins"));
		g.Do("click GUI/Shop/Frame/Tabs/Items", "wait 0.5", "click GUI/Shop/Items/Lister/Item00", "wait 0.5");
		Assert.Equal(id + "-1", saved("Item00count"));
		// Item00 cost 1000, leaving 200, held as -200.
		Assert.Equal(id + "-200", saved("MyCoins"));
		// The value appears nowhere in plain text.
		Assert.DoesNotContain(":-200", File.ReadAllText(prefs));
		g = g.Restart();
		Assert.Equal(-200, StaticsVars.MyCoins.Get());
		Assert.Equal(-1, ShopManager.p.MyItems[0].count.Get());
		Assert.Contains("GUI/Shop/Frame/Coins: 200", g.Do("click GUI/Menu/Shop", "wait 0.5", "show GUI/Shop/Frame"));
		g.Do("click GUI/Shop/Frame/Close", "wait 0.5", "click GUI/Menu/Play", "wait 1.5", "key Q", "wait 1");
		Assert.Equal(CtrlMode.fly, GameManager.p.ctrlMode);
		Assert.InRange(GameManager.p.FlyBarVal, 0.93f, 0.96f);
	}

	[Fact]
	public void SavedValuesRoundTripEncryptedWithDefaultsWhenAbsent()
	{
		new Game(start: false);
		Assert.Equal(0, StaticsVars.LoadHighScore());
		// Mission slot 0 defaults to 1, the others to 0.
		Assert.Equal(1, StaticsVars.LoadMissions(0));
		Assert.Equal(0, StaticsVars.LoadMissions(2));
		Assert.Equal(0, StaticsVars.LoadItems(1).count.Get());
		Assert.Empty(StaticsVars.LoadChars());
		Assert.Equal(0, StaticsVars.SelectedCharacter);
		StaticsVars.SaveHighScore(1234);
		StaticsVars.SaveChars(new[] { new Character { Unlocked = true }, new Character() }, 1);
		StaticsVars.SaveProperty("MyCoins", 250);
		Assert.DoesNotContain("1234", PlayerPrefs.GetString("HighScore"));
		Assert.Equal(1234, StaticsVars.LoadHighScore());
		Character[] c = StaticsVars.LoadChars();
		Assert.True(c.Length == 2 && c[0].Unlocked && !c[1].Unlocked && StaticsVars.SelectedCharacter == 1);
		// MyCoins is read back only after LoadCoins; 250 saved as given loads as -250.
		StaticsVars.LoadCoins();
		Assert.Equal(-250, StaticsVars.MyCoins.Get());
	}

	[Fact]
	public void AValueUnderTheDeviceIdLoadsOneUnderAnotherIdResetsTheGame()
	{
		var g = new Game();
		StaticsVars.Earn(600);
		PlayerPrefs.SetString("HighCoin", StaticsVars.Encrypt(SystemInfo.deviceUniqueIdentifier + ":7", Key));
		Assert.Equal(7, StaticsVars.LoadHighCoin());
		PlayerPrefs.SetString("HighCoin", StaticsVars.Encrypt("another-device:7", Key));
		g = g.Restart();
		// The foreign id wipes the save on restart: HighCoin is gone and the 600 coins earned
		// before are 0.
		Assert.False(PlayerPrefs.HasKey("HighCoin"));
		Assert.Equal(0, StaticsVars.MyCoins.Get());
		Assert.Contains("GUI/Menu/BestScore: 0 :", g.Do("wait 3", "show GUI/Menu"));
	}

	[Fact]
	public void ScoreChecksumDigitFollowsTheRule()
	{
		new Game(start: false);
		// 10*4.01 + 100*1.02 = 142 -> digits 2,4 multiply to 8, times the lead 1 = 8 -> 10-8 = 2 -> 1422; time 12.3 rounds up.
		Assert.Equal("10:100:3:1422:13", CheckSum.CalculateScore(10, 100, 12.3f, 3));
		// 103*1.02 = 105 -> the zero digit is skipped: 5*1 = 5 -> 5 -> 1055.
		Assert.Equal("0:103:1:1055:0", CheckSum.CalculateScore(0, 103, 0, 1));
		// 25*1.02 = 25 -> 5*2 = 10 -> last digit 0 stays 0 -> 250.
		Assert.Equal("0:25:1:250:1", CheckSum.CalculateScore(0, 25, 1, 1));
	}
}
