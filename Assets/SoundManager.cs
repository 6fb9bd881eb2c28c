/*
 * Plays character voice clips through this object's AudioSource. InitSounds copies the clip arrays
 * of the CharacterSound whose name matches GameManager's characterName, or of the first entry if
 * none matches. Each Play method then picks a random clip from its array and plays it only while
 * GameManager's Sound flag is on. Starting a clip replaces whatever the source was playing.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class SoundManager : MonoBehaviour {

[System.NonSerialized]
public static SoundManager p;
public CharacterSound[] CharSounds;
public AudioClip[] salam;
public AudioClip[] StartPlaying;
public AudioClip[] akh;
public AudioClip[] yoohoo;
public AudioClip[] fly;
public AudioClip[] kalseke;
public AudioClip[] die;
public AudioClip[] Pick;
public AudioClip[] BeforeExit;
public AudioClip[] Exit;
public AudioClip[] others;

public void Awake(){ p=this; }

/// <summary>
/// Until this runs, the Play methods use the arrays set in the inspector. An empty CharSounds
/// throws on the index.
/// </summary>
public void InitSounds(){
	foreach (CharacterSound itm in CharSounds){
		if (itm.name==GameManager.p.characterName){
			salam=itm.salam;
			StartPlaying=itm.StartPlaying;
			akh=itm.akh;
			yoohoo=itm.yoohoo;
			fly=itm.fly;
			kalseke=itm.kalseke;
			die=itm.die;
			Pick=itm.Pick;
			BeforeExit=itm.BeforeExit;
			Exit=itm.Exit;
			others=itm.others;
			return;
		}
	}
	CharacterSound first=CharSounds[0];
	salam=first.salam;
	StartPlaying=first.StartPlaying;
	akh=first.akh;
	yoohoo=first.yoohoo;
	fly=first.fly;
	kalseke=first.kalseke;
	die=first.die;
	Pick=first.Pick;
	BeforeExit=first.BeforeExit;
	Exit=first.Exit;
	others=first.others;
}

public IEnumerator Start(){
	// Waits one second before the greeting and skips it when the game starts automatically.
	yield return new WaitForSeconds(1);
	if (!StaticsVars.autoGameStart)PlaySalam();
}

public void PlaySalam(){
       if (!GameManager.p.Sound) return;
	// Integer Random.Range excludes its upper bound, so i is a valid index. On an empty array it
	// returns 0 and the index throws.
	var i=Random.Range(0,salam.Length);
	Play(salam[i]);
}

public void PlayStartPlaying(){
	if (!GameManager.p.Sound) return;
	var i=Random.Range(0,StartPlaying.Length);
	Play(StartPlaying[i]);
}

public void PlayAkh(){
	if (!GameManager.p.Sound) return;
	var i=Random.Range(0,akh.Length);
	Play(akh[i]);
}

public void PlayYoohoo(){
	if (!GameManager.p.Sound) return;
	var i=Random.Range(0,yoohoo.Length);
	Play(yoohoo[i]);
}

public void PlayFly(){
	if (!GameManager.p.Sound) return;
	var i=Random.Range(0,fly.Length);
	Play(fly[i]);
}

public void PlayKaleske(){
	if (!GameManager.p.Sound) return;
	var i=Random.Range(0,kalseke.Length);
	Play(kalseke[i]);
}

public void PlayDie(){
	if (!GameManager.p.Sound) return;
	var i=Random.Range(0,die.Length);
	Play(die[i]);
}

public void PlayPick(){
	if (!GameManager.p.Sound) return;
	var i=Random.Range(0,Pick.Length);
	Play(Pick[i]);
}

/// <summary>
/// Returns the chosen index even when sound is off.
/// </summary>
public int PlayBeforeExit(){
	var i=Random.Range(0,BeforeExit.Length);

	if (GameManager.p.Sound) Play(BeforeExit[i]);
	return i;
}

/// <summary>
/// Returns the clip length in seconds, or 0 when sound is off, so a caller can wait for the clip to
/// finish.
/// </summary>
public float PlayExit(){
	var i=Random.Range(0,Exit.Length);
	if (GameManager.p.Sound) Play(Exit[i]);
	else return 0;
	return Exit[i].length;
}

public void PlayOther(int i){
	if (i<others.Length && others[i]) Play(others[i]);
}

/// <summary>
/// The range runs from f to e inclusive, so (2,4) can give 2, 3 or 4. Indexes past the array and
/// empty slots play nothing.
/// </summary>
public void PlayOther(int f,int e){
	int i=Random.Range(f,e+1);
	if (i<others.Length && others[i]) Play(others[i]);
}

/// <summary>
/// This Sound check also covers PlayOther, which has none of its own.
/// </summary>
private void Play(AudioClip ac){
       if (!GameManager.p.Sound) return;
	// Setting the clip and calling Play restarts the source and cuts off any clip still playing.
	audio.clip=ac;
	audio.Play();
}
}
