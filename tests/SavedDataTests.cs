using System.IO;
using UnityEngine;
using Xunit;

public class SavedDataTests
{
	[Fact]
	public void J32_CoinsSurviveARestartEncryptedWithADigest()
	{
		var g = new Game();
		StaticsVars.Earn(600);
		g = g.Restart();
		Assert.Equal(-600, StaticsVars.MyCoins.Get());
		string file = File.ReadAllText(Path.Combine(g.Prefs, "PlayerPrefs.txt"));
		Assert.Contains("MyCoins", file);
		Assert.DoesNotContain(":-600", file);
		Assert.True(File.Exists(Path.Combine(g.Prefs, "Tehrun2.digest")));
	}
}
