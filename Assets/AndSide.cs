/*
 * Holds shared static values and a helper that left-pads an integer with zeros to a set width.
 */
using System;
using UnityEngine;

[Serializable]
public class AndSide : MonoBehaviour
{
    public static int LastAddedCash;
    public static bool FileChanged;

    public static string FixNumber(int number, int Count)
    {
        string text = string.Empty;
        int num = Convert.ToString(number).Length;
        // FixNumber(7, 3) gives "007"; numbers already that long get no zeros.
        for (int i = 0; i < (Count - num); i++)
        {
            text = text + "0";
        }
        text = text + number;
        return text;
    }
}
