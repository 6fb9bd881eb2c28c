// The game's client of its server (sign-in, item use, score, coin purchase), as ShopManager calls it.
using UnityEngine;
using System.Collections;

[System.Serializable]
public class UserManager : MonoBehaviour
{
	public string LoginUrl = string.Empty;
	public string ScoreUrl = string.Empty;
	public string UseUrl = string.Empty;
	public string BuyUrl = string.Empty;
	public ClientInfo client = new ClientInfo();

	/// <summary>
	/// Logs in once on start: posts the device identifier and saved user name and expects a reply
	/// like "42#abc", split at '#' and trimmed into userId 42 and tokenId abc. A network error or a
	/// reply with no '#' is only printed and leaves client unchanged.
	/// </summary>
	public IEnumerator Start()
	{
		WWWForm form = new WWWForm();
		form.AddField("device", SystemInfo.deviceUniqueIdentifier);
		form.AddField("name", StaticsVars.LoadUserName());
		WWW download = new WWW(LoginUrl, form);
		yield return download;
		if (!string.IsNullOrEmpty(download.error))
		{
			print("Error downloading: " + download.error);
			yield break;
		}
		string[] str = download.text.Split(char.Parse("#"));
		if (str.Length < 2)
		{
			print(download.text);
			yield break;
		}
		client.userId = str[0].Trim();
		client.tokenId = str[1].Trim();
		client.nickname = StaticsVars.LoadUserName();
	}

	public string getUserId()
	{
		// Before a login succeeds, every request carries the id "-1".
		if (client == null || string.IsNullOrEmpty(client.userId))
			return "-1";
		return client.userId;
	}

	public void useGaliche()
	{
		StartCoroutine(UseItem("carpet"));
	}

	public void useAhan()
	{
		StartCoroutine(UseItem("magnet"));
	}

	public void useChakme()
	{
		StartCoroutine(UseItem("shoes"));
	}

	/// <summary>
	/// Posts the user id and one item name (carpet, magnet or shoes from the three use methods
	/// above); the reply or error is only printed.
	/// </summary>
	public IEnumerator UseItem(string item)
	{
		WWWForm form = new WWWForm();
		form.AddField("id", getUserId());
		form.AddField("item", item);
		WWW download = new WWW(UseUrl, form);
		yield return download;
		if (!string.IsNullOrEmpty(download.error))
			print("Error downloading: " + download.error);
		else
			print(download.text);
	}

	public IEnumerator RegisterScore(string score, string coins, string distance, string time)
	{
		WWWForm form = new WWWForm();
		form.AddField("id", getUserId());
		form.AddField("token", client.tokenId);
		form.AddField("score", score);
		form.AddField("coins", coins);
		form.AddField("distance", distance);
		form.AddField("time", time);
		WWW download = new WWW(ScoreUrl, form);
		yield return download;
		// The server's error or reply text is shown to the player either way.
		if (!string.IsNullOrEmpty(download.error))
			GameManager.p.ShowTextWindow(download.error);
		else
			GameManager.p.ShowTextWindow(download.text);
	}

	public IEnumerator BuyCoin(int amount, GameObject waitingWindow)
	{
		// The purchase id is the current tick count followed by the amount padded to three digits
		// (20 gives a trailing 020); it is stored through AddBuyID before the request goes out, so
		// it stays recorded even if the request fails.
		string buyId = System.DateTime.Now.Ticks.ToString() + amount.ToString("000");
		StaticsVars.AddBuyID(buyId);
		WWWForm form = new WWWForm();
		form.AddField("id", getUserId());
		form.AddField("buyid", buyId);
		form.AddField("amount", amount);
		WWW download = new WWW(BuyUrl, form);
		yield return download;
		// The waiting window is stopped and shrunk to nothing before either outcome is shown.
		waitingWindow.animation.Stop();
		waitingWindow.transform.localScale = Vector3.zero;
		if (!string.IsNullOrEmpty(download.error))
			GameManager.p.ShowTextWindow(download.error);
		else
			GameManager.p.ConfirmBuyShetab(download.text);
	}
}
