/*
 * Fills this object's TextMesh with Text, one patched line per entry, and offers a one-time editor
 * shift of the entries.
 */
using UnityEngine;
using UnityPersianPatcher;


[System.Serializable]
public class MultiLineTestText : MonoBehaviour {
	public string s1="";
	public string e1="";
	public string[] Text;
	TextMesh mText;
	public string tx;
	public bool done;
	public bool CanWork;
	
	public virtual void Start () {
		mText=(TextMesh)GetComponent(typeof(TextMesh));
		for(int i=0;i<Text.Length;i++){
			tx+=Text[i]+" ";
			// s1 and e1 must each be exactly one character; tx has already taken the unreplaced
			// line.
			Text[i]=Text[i].Replace(char.Parse(s1),char.Parse(e1));
			mText.text+=PersianCharacterPatcher.Patch(Text[i])+"\n";
		}
	}
	public virtual void OnDrawGizmos () {
		if(!CanWork)return;
		if(done)return;
		// Runs backwards so each entry is copied before it is overwritten. Entries 21 to 75 move
		// up one slot and entry 21 keeps its value, so Text needs at least 77 entries.
		for(int i=76;i>21;i--)
		Text[i]=Text[i-1];
		done=true;
	}
}
