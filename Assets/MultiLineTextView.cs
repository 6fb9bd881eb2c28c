/*
 * Wraps a string for display in a TextMesh: Start passes the public Text to SetText, which inserts
 * line breaks at spaces, converts the text with FarsiPatcher, reverses the line order and writes
 * the result to the attached TextMesh.
 */
using UnityEngine;
using Farsi;
using System;
using System.Log;

public class MultiLineTextView : MonoBehaviour
{
    public string Text = string.Empty;

    public int WarpModeLine = 4;

    // Use this for initialization
    void Start()
    {
        SetText(Text);
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void SetText(string t)
    {
        if(string.IsNullOrEmpty(t))
            return;

        string txt = t;

        var forCounter = WarpModeLine;

        // From each break position the scan moves forward to the next space and inserts a newline
        // before it, then skips WarpModeLine characters; with WarpModeLine 4, "ab cd ef" becomes
        // "ab cd\n ef".
        while (forCounter < txt.Length)
        {
            if (forCounter > txt.Length) break;

            if (txt[forCounter] == ' ')
            {
                txt = txt.Insert(forCounter, "\n");
                print("x");
            }
            else
            {
                while (txt[forCounter] != ' ')
                {
                    forCounter++;
                    if(forCounter >= txt.Length) break;

                    if (txt[forCounter] == ' ')
                    {
                        txt = txt.Insert(forCounter, "\n");
                        print("y");

                        break;
                    }
                }
            }

            forCounter += WarpModeLine;
        }


        try
        {
            txt = FarsiPatcher.Convert(txt);
        }
        catch (Exception ex)
        {
            System.Log.Logger.ErrorLog(ex.ToString());
            // If conversion throws, the error is logged and the TextMesh keeps its previous text.
            return;
        }


        var l = txt.Split(new string[] { "\n" }, StringSplitOptions.None);

        if (l.Length > 0)
        {
            txt = null;
            // Lines are joined last to first, each followed by a newline, so the first wrapped
            // line ends up at the bottom.
            for (int i = l.Length - 1; i >= 0; i--)
            {
                txt += l[i] + "\n";
            }
        }


        TextMesh t_mesh = GetComponent(typeof(TextMesh)) as TextMesh;

        if (t_mesh == null)
        {
            print("Text Mesh is Null");
            return;
        }

        if (this.name.Equals("Date"))
        {
            txt = txt.Replace("\\", string.Empty);
        }


        t_mesh.text = txt;
    }
}
