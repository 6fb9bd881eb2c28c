/*
 * Serializable data records edited in the inspector: navigation nodes, shop items, characters and
 * carpets, flipbook animations with events, missions, character sounds and pattern groups.
 */
using UnityEngine;
using Protection;

[System.Serializable]
public class Nav {
public Vector3 position;
public Vector3 direction;
/// <summary>
/// Index of the next node; starts at 1.
/// </summary>
public int nextNode=1;
}

[System.Serializable]
public class Item {
	public string name;
	public int price;
	/// <summary>
	/// Stored as a SafeInt from Protection, starting at 1.
	/// </summary>
	public SafeInt count=new SafeInt(1);
	public int Level;
}

[System.Serializable]
public class Character {
	public string name="Character00";
	public string Desc="He is Player";
	public int price;
	public bool Unlocked;
	public GameObject Obj;
	public GameObject pref;
}

[System.Serializable]
public class Carpet {
	public string name;
	public int price;
	public bool Unlocked;
	public Texture2D tex;
}

/// <summary>
/// Flipbook definition read by MyAnimator, which also writes time and frame into it as playback
/// state.
/// </summary>
[System.Serializable]
public class Anim {
	public string name=string.Empty;
	
	public Texture2D []frames;
	/// <summary>
	/// Multiplies how fast time advances; 2 plays twice as fast.
	/// </summary>
	public float speed=1;
	public  float length=2;//in seconds
	public bool isLoop;
	public AnimEvent[] events;
	
	public float time;
	/// <summary>
	/// Frame index in 30 ms steps, derived from time.
	/// </summary>
	public int frame;
	
}

[System.Serializable]
public class AnimEvent {
	/// <summary>
	/// Frame on which func is sent, counted in MyAnimator's 30 ms steps.
	/// </summary>
	public int frame;
	/// <summary>
	/// Receiver of func; when empty, the animator's own object gets it.
	/// </summary>
	public GameObject obj;
	public string func=string.Empty;
	
}

[System.Serializable]
public class DailyItem {
	public string Name;
	public GameObject MDL;
	public Texture2D tex;
	public int PickedCount;
	public int TotalCount;
	public TextMesh Text;
	
}
[System.Serializable]
public class MissionTextHelper {
	public MissionEvent @event;
	public string text;
	
}

/// <summary>
/// Holds up to three texts, each slot paired with an event and a count.
/// </summary>
[System.Serializable]
public class Mission {
	public string text1=string.Empty;
	public string text2=string.Empty;
	public string text3=string.Empty;
	public MissionEvent event1;
	public int count1;
	public MissionEvent event2;
	public int count2;
	public MissionEvent event3;
	public int count3;
	
}
[System.Serializable]
public class CharModel {
	public string character;
	public GameObject [] MDL;
	public Texture2D activeTex;
	public Texture2D inactiveTex;
	
	
}

[System.Serializable]
public class CharacterSound {
	public string name;
	public AudioClip []salam;
	public AudioClip []StartPlaying;
	public AudioClip []akh;
	public AudioClip []yoohoo;
	public AudioClip []fly;
	public AudioClip []kalseke;
	public AudioClip []die;
	public AudioClip []Pick;
	public AudioClip []BeforeExit;
	public AudioClip []Exit;
	public AudioClip []others;

}


[System.Serializable]
public class PatternGroup {
	public string name;
	/// <summary>
	/// Defaults to 5.
	/// </summary>
	public int maxSelect=5;
	public GameObject [] Patterns;
	
}
