/*
 * Tracks player action counts against a list of staged missions, persists them, and shows progress
 * in two sets of text meshes. Gameplay code calls the Add/Spend methods, and each of these bumps a
 * counter and then calls CheckMisiion. CheckMisiion runs Mission0, which either awards and
 * advances to the next mission or rebuilds the Texts strings through SetTexts. Display then copies
 * those strings to the in-game and pause boxes. Load and Save share one numeric key per counter
 * through StaticsVars, and Skip resets every counter when the mission number rises.
 */
using UnityEngine;
using Farsi;
using UnityPersianPatcher;

[System.Serializable] public class MissionManager : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake, so other scripts can use it from their own Start onward.
	/// </summary>
	[System.NonSerialized] public static MissionManager p; //Singleton
	/// <summary>
	/// Current mission number, 1-based: mission data is read from Missions[Multiply - 1], and Skip
	/// keeps it at or below Missions.Length.
	/// </summary>
	public int Multiply = 1;
        public MissionTextHelper[] mTextsHelper;
	/// <summary>
	/// The three-slot arrays are indexed by lane; GetEventCount maps slot 0, 1 and 2 to the Left,
	/// Mid and Right events. The "This" arrays are neither loaded nor saved, and only the "Total"
	/// counters drive missions.
	/// </summary>
	public int[] jumpThis;
	public int[] jumpTotal;
	public int[] crowlThis;
	public int[] crowlTotal;
	/// <summary>
	/// Trip values accumulate the float speed passed to AddTrip, not a step count.
	/// </summary>
	public float[] tripThis;
	public float[] tripTotal;
	public int collidThis;
	public int collidTotal;
	public int coinThis;
	public int coinTotal;
	public int coinSpentTotal;
	
	public int pickItem00Total;
	public int useItem00Total;
	public int pickItem01Total;
	public int useItem01Total;
	public int pickItem02Total;
	public int useItem02Total;
	
	public TextMesh MultiplyText;
	public TextMesh MultiplyText1;
	/// <summary>
	/// Holds the three progress strings built by SetTexts; Display reads them, so they must be
	/// filled before Display runs.
	/// </summary>
	public string[] Texts;
	public TextMesh[] TextBoxes;
	public TextMesh[] PauseTexts;
	
	public string NothingText = "";
	public string OneText = "";
	
	public GameObject NotifAward;
	public Mission[] Missions;
	
	public void Awake () {
		p = this;
	}
	
	public void  Start () {
		// Only NothingText is patched here; OneText is patched each time SetTexts uses it.
		NothingText = PersianCharacterPatcher.Patch(NothingText);

		// Order matters: counters must be loaded and mission texts attached before CheckMisiion
		// reads Missions[Multiply - 1].text1..3.
		Load ();
		SetMissionsText();
		CheckMisiion ();
		Display ();
	}
	
	public void SetMissionsText() {
          // For each mission, copies the helper text whose event matches each of its three events.
          // If several helpers share an event, the last match in mTextsHelper wins. If none match,
          // that text is left as it was.
          foreach (var m in Missions) {
             for (var i = 0; i < mTextsHelper.Length; i++) {
                if (m.event1 == mTextsHelper[i].@event)
                   m.text1 = mTextsHelper[i].text;
                if (m.event2 == mTextsHelper[i].@event)
                   m.text2 = mTextsHelper[i].text;
                if (m.event3 == mTextsHelper[i].@event)
                   m.text3 = mTextsHelper[i].text;
             }
          }
	}
	
	/// <summary>
	/// Each counter has a fixed key that Save must mirror: 0 for the mission number, 10–12 for
	/// jumps, 20–22 for crawls, 30–32 for trips, then 40 through 120 in steps of ten.
	/// </summary>
	public void  Load () {
		Multiply = StaticsVars.LoadMissions (0);
		
		jumpTotal[0] = StaticsVars.LoadMissions (10);
		jumpTotal[1] = StaticsVars.LoadMissions (11);
		jumpTotal[2] = StaticsVars.LoadMissions (12);
		
		crowlTotal[0] = StaticsVars.LoadMissions (20);
		crowlTotal[1] = StaticsVars.LoadMissions (21);
		crowlTotal[2] = StaticsVars.LoadMissions (22);
		
		tripTotal[0] = StaticsVars.LoadMissions (30);
		tripTotal[1] = StaticsVars.LoadMissions (31);
		tripTotal[2] = StaticsVars.LoadMissions (32);
		
		collidTotal = StaticsVars.LoadMissions (40);
		coinTotal = StaticsVars.LoadMissions (50);
		
		pickItem00Total = StaticsVars.LoadMissions (60);
		useItem00Total = StaticsVars.LoadMissions (70);
		pickItem01Total = StaticsVars.LoadMissions (80);
		useItem01Total = StaticsVars.LoadMissions (90);
		pickItem02Total = StaticsVars.LoadMissions (100);
		useItem02Total = StaticsVars.LoadMissions (110);
		
		coinSpentTotal = StaticsVars.LoadMissions (120);
	}
	
	public void  Save () {
		StaticsVars.SaveMissions (0, Multiply);
		
		StaticsVars.SaveMissions (10, jumpTotal[0]);
		StaticsVars.SaveMissions (11, jumpTotal[1]);
		StaticsVars.SaveMissions (12, jumpTotal[2]);
		
		StaticsVars.SaveMissions (20, crowlTotal[0]);
		StaticsVars.SaveMissions (21, crowlTotal[1]);
		StaticsVars.SaveMissions (22, crowlTotal[2]);
		
		// Trip totals are floored before saving, so fractional progress is lost on reload; 12.9 is
		// stored as 12.
		StaticsVars.SaveMissions (30, (int)Mathf.Floor(tripTotal[0]));
		StaticsVars.SaveMissions (31, (int)Mathf.Floor(tripTotal[1]));
		StaticsVars.SaveMissions (32, (int)Mathf.Floor(tripTotal[2]));
		
		StaticsVars.SaveMissions (40, collidTotal);
		StaticsVars.SaveMissions (50, coinTotal);
		
		StaticsVars.SaveMissions (60, pickItem00Total);
		StaticsVars.SaveMissions (70, useItem00Total);
		StaticsVars.SaveMissions (80, pickItem01Total);
		StaticsVars.SaveMissions (90, useItem01Total);
		StaticsVars.SaveMissions (100, pickItem02Total);
		StaticsVars.SaveMissions (110, useItem02Total);
		
		StaticsVars.SaveMissions (120, coinSpentTotal);
		
		//for security
		Cipher.Digest.SaveNewDigest (StaticsVars.AppName);
	}
	
	public void  Display () {
		// From mission 20 onward, both counters show 20 and the first box shows the fixed
		// completion message instead of the Texts strings.
		if (Multiply >= 20) {
			MultiplyText.text = Farsi.FarsiPatcher.Convert("20");
			MultiplyText1.text = Farsi.FarsiPatcher.Convert("");
			TextBoxes[0].text = Farsi.FarsiPatcher.Convert(" رسيده است" + "\n" + " ماموریت ها به پایان");
			TextBoxes[1].text = "";
			TextBoxes[2].text = "";
			PauseTexts[0].text = Farsi.FarsiPatcher.Convert(" رسيده است" + "\n" + " ماموریت ها به پایان");
			PauseTexts[1].text = "";
			PauseTexts[2].text = "";
		} else {
			MultiplyText.text = Multiply.ToString();
			MultiplyText1.text = Multiply.ToString();
			TextBoxes[0].text = Texts[0];
			TextBoxes[1].text = Texts[1];
			TextBoxes[2].text = Texts[2];
			PauseTexts[0].text = Texts[0];
			PauseTexts[1].text = Texts[1];
			PauseTexts[2].text = Texts[2];
		}
	}
	
	/// <summary>
	/// Mission0 must run before Display, because Display only copies the strings that Mission0 and
	/// SetTexts have just rebuilt.
	/// </summary>
	public void  CheckMisiion () {
		Mission0 ();
		Display ();
	}
	
	public void setTextsClear() {
		TextBoxes[0].text = Farsi.FarsiPatcher.Convert(" رسيده است" + "\n" + " ماموریت ها به پایان");
		TextBoxes[1].text = "";
		TextBoxes[2].text = "";
		PauseTexts[0].text = Farsi.FarsiPatcher.Convert(" رسيده است" + "\n" + " ماموریت ها به پایان");
		PauseTexts[1].text = "";
		PauseTexts[2].text = "";
	}
	
	/// <summary>
	/// p1..p3 are current counts and t1..t3 are targets. Each line shows the mission text and
	/// target, then the remainder when more than one is left, OneText when exactly one is left, or
	/// NothingText with the box dimmed when done. For example, p1 = 7 and t1 = 10 appends 3, while
	/// p1 = 9 appends OneText.
	/// </summary>
	public void  SetTexts ( int p1,   int p2,   int p3,   int t1,   int t2,   int t3) {
		if (Multiply >= 20) {
			setTextsClear();
			return;
		}
		
		// All six boxes are reset to full opacity first, so that a goal dimmed for a previous
		// mission becomes visible again.
		Color color = TextBoxes[0].renderer.material.color;
		color.a = 1;
		TextBoxes[0].renderer.material.color = color;

		Color color1 = TextBoxes[1].renderer.material.color;
		color1.a = 1;
		TextBoxes[1].renderer.material.color = color1;

		Color color2 = TextBoxes[2].renderer.material.color;
		color2.a = 1;
		TextBoxes[2].renderer.material.color = color2;

		Color color3 = PauseTexts[0].renderer.material.color;
		color3.a = 1;
		PauseTexts[0].renderer.material.color = color3;

		Color color4 = PauseTexts[1].renderer.material.color;
		color4.a = 1;
		PauseTexts[1].renderer.material.color = color4;

		Color color5 = PauseTexts[2].renderer.material.color;
		color5.a = 1;
		PauseTexts[2].renderer.material.color = color5;
		
		Texts[0] = PersianCharacterPatcher.Patch(Missions[Multiply - 1].text1) + " " + t1;	
		Texts[0] += "\n";
		if (p1 < t1) {
			if ((t1 - p1) > 1) {
				Texts[0] += PersianCharacterPatcher.Patch(" تا مونده") + (t1 - p1).ToString();
			} else {
				Texts[0] += PersianCharacterPatcher.Patch(OneText);
			}
		} else {
			Texts[0] += NothingText;
			
			Color color6 = TextBoxes[0].renderer.material.color;
			color6.a = 0.55F;
			TextBoxes[0].renderer.material.color = color6;

			Color color7 = PauseTexts[0].renderer.material.color;
			color7.a = 0.55F;
			PauseTexts[0].renderer.material.color = color7;
		}

		Texts[1] = PersianCharacterPatcher.Patch(Missions[Multiply - 1].text2) + " " + t2;
		Texts[1] += "\n";
		if (p2 < t2) {
			if ((t2 - p2) > 1) {
				Texts[1] += PersianCharacterPatcher.Patch(" تا مونده ") + (t2 - p2).ToString();
			} else {
				Texts[1] += PersianCharacterPatcher.Patch(OneText);
			}
		} else {
			Texts[1] += NothingText;
			
			Color color8 = TextBoxes[1].renderer.material.color;
			color8.a = 0.5F;
			TextBoxes[1].renderer.material.color = color8;

			Color color9 = PauseTexts[1].renderer.material.color;
			color9.a = 0.55F;
			PauseTexts[1].renderer.material.color = color9;
		}
		
		Texts[2] = PersianCharacterPatcher.Patch(Missions[Multiply - 1].text3) + " " + t3;
		Texts[2] += "\n";
		if (p3 < t3) {
			if ((t3 - p3) > 1) {
				Texts[2] += PersianCharacterPatcher.Patch(" تا مونده") + (t3 - p3).ToString();
			} else {
				Texts[2] += PersianCharacterPatcher.Patch(OneText);
			}
		} else {
			Texts[2] += NothingText;
			
			Color color10 = TextBoxes[2].renderer.material.color;
			color10.a = 0.55F;
			TextBoxes[2].renderer.material.color = color10;

			Color color11 = PauseTexts[2].renderer.material.color;
			color11.a = 0.55F;
			PauseTexts[2].renderer.material.color = color11;
		}
	}
	
	public void  Mission0 () {
		// Counts are read for the current mission's three events.
		var p1 = GetEventCount (Missions[Multiply - 1].event1);
		var p2 = GetEventCount (Missions[Multiply - 1].event2);
		var p3 = GetEventCount (Missions[Multiply - 1].event3);
		
		// The award needs all three goals met and a mission beyond the current one. On the last
		// mission (Multiply equal to Missions.Length), this branch is never taken, and only the
		// progress texts are refreshed.
		if (Multiply < Missions.Length && p1 >= Missions[Multiply - 1].count1 && p2 >= Missions[Multiply - 1].count2 && p3 >= Missions[Multiply - 1].count3) {
			GiveAward ();
			Skip ();
		} else {
			SetTexts (p1, p2, p3, Missions[Multiply - 1].count1, Missions[Multiply - 1].count2, Missions[Multiply - 1].count3);
		}
	}
	
	public void  GiveAward () {
		// The reward grows with the mission number; for example, mission 3 gives 500 + 3 × 50 =
		// 650.
		var award = 500 + (Multiply * 50);
		NotifAward.animation.Play();
		((TextMesh)NotifAward.transform.Find("Item02").GetComponent (typeof(TextMesh))).text = award.ToString();
		
		StaticsVars.Earn (award);
	}
	
	/// <summary>
	/// The plain jump, crowl and trip events return the sum of their three lanes. Trip sums floats
	/// and then truncates, so 0.6 + 0.6 + 0.6 gives 1. Any event without a branch counts as 0.
	/// </summary>
	public int  GetEventCount ( MissionEvent ev ) {
		if (ev == MissionEvent.jump) {
			return jumpTotal[0] + jumpTotal[1] + jumpTotal[2];
		} else if (ev == MissionEvent.jumpLeft) {
			return jumpTotal[0];
		} else if (ev == MissionEvent.jumpMid) {
			return jumpTotal[1];
		} else if (ev == MissionEvent.jumpRight) {
			return jumpTotal[2];
		} else if (ev == MissionEvent.crowl) {
			return crowlTotal[0] + crowlTotal[1] + crowlTotal[2];
		} else if (ev == MissionEvent.crowlLeft) {
			return crowlTotal[0];
		} else if (ev == MissionEvent.crowlMid) {
			return crowlTotal[1];
		} else if (ev == MissionEvent.crowlRight) {
			return crowlTotal[2];
		} else if (ev == MissionEvent.trip) {
			return (int)(tripTotal[0] + tripTotal[1] + tripTotal[2]);
		} else if (ev == MissionEvent.tripLeft) {
			return (int)tripTotal[0];
		} else if (ev == MissionEvent.tripMid) {
			return (int)tripTotal[1];
		} else if (ev == MissionEvent.tripRight) {
			return (int)tripTotal[2];
		} else if (ev == MissionEvent.colid) {
			return collidTotal;
		} else if (ev == MissionEvent.pick00) {
			return pickItem00Total;
		} else if (ev == MissionEvent.use00) {
			return useItem00Total;
		} else if (ev == MissionEvent.pick01) {
			return pickItem01Total;
		} else if (ev == MissionEvent.use01) {
			return useItem01Total;
		} else if (ev == MissionEvent.coin) {
			return coinTotal;
		} else if (ev == MissionEvent.spendCoin) {
			return coinSpentTotal;
		}

		return 0;
	}
	
	/// <summary>
	/// For an aggregate event, c goes into slot 0 and the other lanes are zeroed, so that
	/// GetEventCount's sum then equals c exactly.
	/// </summary>
	public void  SetEventCount ( MissionEvent ev ,   int c ) {
		if (ev == MissionEvent.jump) {
			jumpTotal[0] = c;
			jumpTotal[1] = 0;
			jumpTotal[2] = 0;
		} else if (ev == MissionEvent.jumpLeft) {
			jumpTotal[0] = c;
		} else if (ev == MissionEvent.jumpMid) {
			jumpTotal[1] = c;
		} else if (ev == MissionEvent.jumpRight) {
			jumpTotal[2] = c;
		} else if (ev == MissionEvent.crowl) {
			crowlTotal[0] = c;
			crowlTotal[1] = 0;
			crowlTotal[2] = 0;
		} else if (ev == MissionEvent.crowlLeft) {
			crowlTotal[0] = c;
		} else if (ev == MissionEvent.crowlMid) {
			crowlTotal[1] = c;
		} else if (ev == MissionEvent.crowlRight) {
			crowlTotal[2] = c;
		} else if (ev == MissionEvent.trip) {
			tripTotal[0] = c;
			tripTotal[1] = 0;
			tripTotal[2] = 0;
		} else if (ev == MissionEvent.tripLeft) {
			tripTotal[0] = c;
		} else if (ev == MissionEvent.tripMid) {
			tripTotal[1] = c;
		} else if (ev == MissionEvent.tripRight) {
			tripTotal[2] = c;
		} else if (ev == MissionEvent.colid) {
			collidTotal = c;
		} else if (ev == MissionEvent.pick00) {
			pickItem00Total = c;
		} else if (ev == MissionEvent.use00) {
			useItem00Total = c;
		} else if (ev == MissionEvent.pick01) {
			pickItem01Total = c;
		} else if (ev == MissionEvent.use01) {
			useItem01Total = c;
		} else if (ev == MissionEvent.coin) {
			coinTotal = c;
		} else if (ev == MissionEvent.spendCoin) {
			coinSpentTotal = c;
		}
	}
	
	/// <summary>
	/// True only when a later mission exists and goal 1 is still unmet, which matches the condition
	/// under which Skip1 can lead to an award.
	/// </summary>
	public bool  CanSkip1 () {
		var p1 = GetEventCount (Missions[Multiply - 1].event1);
		
		return (Multiply < Missions.Length && p1 < Missions[Multiply - 1].count1);
	}
	
	public void  Skip1 () {
		// This sets the count to exactly the target, and then rechecks; if the other two goals are
		// already met, this triggers GiveAward and Skip.
		SetEventCount (Missions[Multiply - 1].event1, Missions[Multiply - 1].count1);
		CheckMisiion ();
	}
	
	public bool  CanSkip2 () {
		var p2 = GetEventCount (Missions[Multiply - 1].event2);
		
		return (Multiply < Missions.Length && p2 < Missions[Multiply - 1].count2);
	}
	
	public void  Skip2 () {
		SetEventCount (Missions[Multiply - 1].event2, Missions[Multiply - 1].count2);
		CheckMisiion ();
	}
	
	public bool  CanSkip3 () {
		var p3 = GetEventCount (Missions[Multiply - 1].event3);
		
		return (Multiply < Missions.Length && p3 < Missions[Multiply - 1].count3);
	}
	
	public void  Skip3 () {
		SetEventCount (Missions[Multiply - 1].event3, Missions[Multiply - 1].count3);
		CheckMisiion ();
	}
	
	public void  Skip () {
		// The mission number is capped at Missions.Length, so Missions[Multiply - 1] stays in
		// range.
		Multiply++;
		if (Multiply >= Missions.Length)
			Multiply = Missions.Length;
		// Every counter, per-run and total, restarts at zero, so progress on one mission never
		// carries into the next.
		jumpThis[0] = 0;
		jumpThis[1] = 0;
		jumpThis[2] = 0;
		jumpTotal[0] = 0;
		jumpTotal[1] = 0;
		jumpTotal[2] = 0;
		crowlThis[0] = 0;
		crowlThis[1] = 0;
		crowlThis[2] = 0;
		crowlTotal[0] = 0;
		crowlTotal[1] = 0;
		crowlTotal[2] = 0;
		tripThis[0] = 0;
		tripThis[1] = 0;
		tripThis[2] = 0;
		tripTotal[0] = 0;
		tripTotal[1] = 0;
		tripTotal[2] = 0;
		collidThis = 0;
		collidTotal = 0;
		coinThis = 0;
		coinTotal = 0;
		pickItem00Total = 0;
		useItem00Total = 0;
		pickItem01Total = 0;
		useItem01Total = 0;
		pickItem02Total = 0;
		useItem02Total = 0;
		coinSpentTotal = 0;
		// Saving before the recheck persists the new mission number and the zeroed counters.
		Save ();
		CheckMisiion ();
	}
	
	public void  AddJump ( int l ) {
		// l indexes the lane arrays and must be 0, 1 or 2.
		jumpThis[l]++ ;
		jumpTotal[l]++ ;
		CheckMisiion ();
	}
	
	public void  AddCrowling ( int l ) {
		crowlThis[l]++ ;
		crowlTotal[l]++ ;
		CheckMisiion ();
	}
	
	public void  AddTrip( int l ,   float speed ) {
		// Trip progress grows by the speed passed in, so the targets are in speed units
		// accumulated per call.
		tripThis[l] += speed;
		tripTotal[l] += speed;
		CheckMisiion ();
	}
	
	public void  AddPickItem00 () {
		pickItem00Total++;
		CheckMisiion ();
	}
	
	public void  AddPickItem01 () {
		pickItem01Total++;
		CheckMisiion ();
	}
	
	public void  AddPickItem02 () {
		pickItem02Total++;
		CheckMisiion ();
	}
	
	public void  AddUseItem00 () {
		useItem00Total++;
		CheckMisiion ();
	}
	
	public void  AddUseItem01 () {
		useItem01Total++;
		CheckMisiion ();
	}
	
	public void  AddUseItem02 () {
		useItem02Total++;
		CheckMisiion ();
	}
	
	public void  AddCollid ( int l ) {
		// The lane argument is not used here; both collision counters are single values.
		collidThis++;
		collidTotal++;
		CheckMisiion ();
	}
	
	public void  AddCoin () {
		coinThis++;
		coinTotal++;
		CheckMisiion ();
	}
	
	public void  SpendCoin ( int t ) {
		// t is added as given, so the spent total rises by the full amount of each purchase.
		coinSpentTotal += t;
		CheckMisiion ();
	}
}
