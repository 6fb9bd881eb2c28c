/*
 * Shows the end-of-run result. On its first enable it reads the score and coins from GameManager,
 * credits the coins, checks the high score, then animates the coins turning into score. These
 * values are set up only once; later enables only refresh the shown character.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ScoreWindow : MonoBehaviour
{
  public int score;
  public int thisCoins;
  int ThisScore;
  public int Tcoins;
  public TextMesh scoreTxt;
  public TextMesh thisCoinsTxt;
  public TextMesh TcoinsTxt;
  public AudioClip CoinSound;
  private bool Checked;

  public void OnEnable()
  {
    ShowCharacter();
    if (Checked == true )
      return;
    Checked = true;
    // The stored values are negated when read.
    Tcoins = -StaticsVars.MyCoins.Get();
    score = -GameManager.p.Score;
    thisCoins = -GameManager.p.Coins.Get();
    // Coins are credited before the animation, which only changes the displayed numbers.
    StaticsVars.Earn(thisCoins);
    scoreTxt.text = score.ToString();
    thisCoinsTxt.text = thisCoins.ToString();
    TcoinsTxt.text = Tcoins.ToString();
    StartCoroutine(CalculateScore());
    CheckHighScore();
  }

  public void ShowCharacter()
  {
    foreach (GameObject G in models)
    {
      G.active = false;
    }
    models[ShopManager.p.SelectedCharacter].active = true;
  }
  public Transform ModelPos;
  public GameObject[] models;

  public string getThisScore()
  {
    return ThisScore.ToString();
  }

  public void CheckHighScore()
  {
    // Each coin counts 4 points: score 500 with 25 coins gives 600, which is compared with the
    // stored best computed the same way.
    ThisScore = score + (thisCoins * 4);
    if (ThisScore > StaticsVars.LoadHighScore() + StaticsVars.LoadHighCoin() * 4)
    {
      StaticsVars.SaveHighScore(score);
      StaticsVars.SaveHighCoin(thisCoins);
      StaticsVars.SaveHighTime((int)GameManager.p.time);
    }
  }

  public IEnumerator CalculateScore()
  {
    yield return new WaitForSeconds(1);
    int t = thisCoins;
    for (int i = 0; i < t; i++)
    {
      score += 4;
      thisCoins--;
      Tcoins++;
      scoreTxt.text = score.ToString();
      thisCoinsTxt.text = thisCoins.ToString();
      TcoinsTxt.text = Tcoins.ToString();
      // Sound plays on every third coin (i = 0, 3, 6, ...), with a short wait only on those steps.
      if (i % 3 == 0 && GameManager.p.Sound)
      {
        audio.PlayOneShot(CoinSound, 0.3f);
        yield return new WaitForSeconds(0.006f);
      }
    }
  }
}
