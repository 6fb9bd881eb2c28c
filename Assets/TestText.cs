using UnityEngine;
using UnityPersianPatcher;
using System;

[Serializable]
public class TestText : MonoBehaviour
{
	public string Text;
	private TextMesh mText;
	public Replacements[] Replace;
	public int MaxLen;
	public int MaxLenPerLine;
	public bool isPasswordMask;
	public bool isTextFieldEng;
	
	public TestText ()
	{
		Text = string.Empty;
	}

	public virtual void Start()	{
		mText = (TextMesh)GetComponent(typeof(TextMesh));
		mText.text = PersianCharacterPatcher.Patch(ReplaceAll(Text));
	}

	public virtual void SetText (string t)	{
		bool a = true;
		if ( MaxLen > 0 && t.Length > MaxLen )
		{
			return;
		}
		Text = t;
		if ( isPasswordMask == a )
		{
			mText.text = PersianCharacterPatcher.Patch(ReplaceMask(t));
		}
		else
		{
			if ( isTextFieldEng )
			{
				mText.text = Text;
			}
			else
			{
				mText.text = PersianCharacterPatcher.Patch(Text);
			}
		}
	}

	public virtual string ReplaceMask (string t)	{
		string a = string.Empty;
		for (int x = 0; x < t.Length; x++)
		{
			a += "*";
		}
		return a;
	}

	public virtual string ReplaceAll (string t)	{
		foreach ( Replacements ua in Replace )
		{
			t = t.Replace(char.Parse(ua.f), char.Parse(ua.e));
		}
		return t;
	}
}
