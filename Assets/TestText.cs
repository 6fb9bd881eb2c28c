/*
 * Shows a string on the attached TextMesh. In Start it first applies the configured character
 * replacements and then PersianCharacterPatcher.Patch. SetText later swaps the text, with a length
 * limit, an optional password mask and an English mode that skips patching. Start must run before
 * SetText, which uses the TextMesh found there.
 */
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
		// Text longer than MaxLen is ignored and the old text stays. A MaxLen of zero or less
		// means no limit.
		if ( MaxLen > 0 && t.Length > MaxLen )
		{
			return;
		}
		Text = t;
		if ( isPasswordMask )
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
		string mask = string.Empty;
		for (int x = 0; x < t.Length; x++)
		{
			mask += "*";
		}
		return mask;
	}

	public virtual string ReplaceAll (string t)	{
		foreach ( Replacements r in Replace )
		{
			t = t.Replace(char.Parse(r.f), char.Parse(r.e));
		}
		return t;
	}
}
