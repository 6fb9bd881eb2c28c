/*
 * Builds a colon-separated score string from a run's coins, distance, version and time. Its
 * weighted score carries a trailing check digit computed from that score's own digits.
 */
using UnityEngine;



[System.Serializable]
public class CheckSum {
	
	
	public static string CalculateScore (int coin,int distance,float time,int version) {
		 int Pscore= computePureScore(coin,distance);
		 int Ascore= computeAlterdScore(coin,distance);
		 // The weighted score is shifted one decimal place and its check digit appended. For
		 // example, coin 10 and distance 100 give floor(40.1+102)=142, check digit 2, so 1422.
		 int Bscore= Ascore * 10;
		 Bscore+= addChecksum(Ascore);
		 
		 var uname=StaticsVars.LoadUserName();
		 var pnumber=StaticsVars.LoadPhoneNumber();
		// Time is rounded up, so 12.1 becomes 13.
		return coin.ToString()+":"+distance.ToString()+":"+version+":"+Bscore+":"+Mathf.Ceil(time);

	}
	
	static int computePureScore (int coin, int distance) {
		return (coin*4)+distance;
	}
	
	static int computeAlterdScore (int coin, int distance) {
		return Mathf.FloorToInt((coin*4.01f)+(distance*1.02f));
	}
	
	/// <summary>
	/// Multiplies the non-zero digits below the leading one, then the leading digit, and returns 10
	/// minus the last digit of that product (0 stays 0). For example, 234 gives 4*3*2=24, so 6.
	/// </summary>
	static int addChecksum (int score) {
	  int sum=score;
      int a=0;
      while(sum/10>0)
      {
      int c=sum%10;
      sum=sum/10;
      

      if(c!=0){
        // a==0 means no non-zero digit has been seen yet, so the first one starts the product.
        if(a==0)
          a=c;
        else
          a*=c;
			}
		}
      
			if(sum!=0){
        a*=sum;
      }
      
			a=a%10;
      
			if(a!=0){
        a=10-a;
      }
			
			return a;
	}
	
}
