// Stand-in for the Persian text plug-ins (the shaping both of them hand on to).
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Starloop.PersianPatcher
{
    public static class Shaper
    {
        // Per letter: its isolated presentation form and how many forms follow it (isolated, final, initial, medial).
        static readonly Dictionary<char, (int form, int count)> Forms = new Dictionary<char, (int, int)>();
        // Alef variants after lam: the isolated lam-alef ligature (final = +1).
        static readonly Dictionary<char, int> LamAlef = new Dictionary<char, int> { { '\u0622', 0xFEF5 }, { '\u0623', 0xFEF7 }, { '\u0625', 0xFEF9 }, { '\u0627', 0xFEFB } };

        static Shaper()
        {
            // Counts for U+0621..U+064A; their forms lie one after another from U+FE80.
            string counts = "12222424244444222244444444" + "000000" + "4444444224";
            int form = 0xFE80;
            for (int i = 0; i < counts.Length; i++)
            {
                int n = counts[i] - '0';
                if (n > 0) Forms[(char)(0x0621 + i)] = (form, n);
                form += n;
            }
            int[] persian = { 0x067E, 0xFB56, 4, 0x0686, 0xFB7A, 4, 0x0698, 0xFB8A, 2, 0x06A9, 0xFB8E, 4, 0x06AF, 0xFB92, 4, 0x06CC, 0xFBFC, 4 };
            for (int i = 0; i < persian.Length; i += 3) Forms[(char)persian[i]] = (persian[i + 1], persian[i + 2]);
        }

        static bool IsMark(char c)
        {
            UnicodeCategory u = CharUnicodeInfo.GetUnicodeCategory(c);
            return u == UnicodeCategory.NonSpacingMark || u == UnicodeCategory.EnclosingMark;
        }
        static bool JoinsBoth(char c) { return c == '\u0640' || c == '\u200D' || (Forms.TryGetValue(c, out var f) && f.count == 4); }
        static bool JoinsPrevious(char c) { return c == '\u0640' || c == '\u200D' || (Forms.TryGetValue(c, out var f) && f.count >= 2); }
        static bool IsRtl(char c) { return !char.IsDigit(c) && (c >= 0x0590 && c <= 0x08FF || c >= 0xFB1D && c <= 0xFDFF || c >= 0xFE70 && c <= 0xFEFF); }
        static bool IsLtr(char c) { return char.IsDigit(c) || char.IsLetter(c) && !IsRtl(c); }

        // Persian text in reading order -> what a left-to-right display must show; lines stay in order unless reverseLineOrder.
        public static string Shape(string text, bool reverseLineOrder = false)
        {
            if (string.IsNullOrEmpty(text)) return text;
            string[] lines = text.Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i], cr = "";
                if (line.EndsWith("\r")) { cr = "\r"; line = line.Substring(0, line.Length - 1); }
                lines[i] = Reverse(Join(line)) + cr;
            }
            if (reverseLineOrder) System.Array.Reverse(lines);
            return string.Join("\n", lines);
        }

        static int Neighbour(string s, int i, int step)
        {
            for (i += step; i >= 0 && i < s.Length; i += step) if (!IsMark(s[i])) return i;
            return -1;
        }

        static string Join(string s)
        {
            var sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (!Forms.TryGetValue(c, out var f)) { sb.Append(c); continue; }
                int p = Neighbour(s, i, -1), n = Neighbour(s, i, 1);
                bool prev = p >= 0 && JoinsBoth(s[p]) && f.count >= 2;
                if (c == '\u0644' && n >= 0 && LamAlef.TryGetValue(s[n], out int lig))
                {
                    sb.Append((char)(lig + (prev ? 1 : 0))).Append(s, i + 1, n - i - 1);
                    i = n;
                    continue;
                }
                bool next = f.count == 4 && n >= 0 && JoinsPrevious(s[n]);
                sb.Append((char)(f.form + (prev && next ? 3 : next ? 2 : prev ? 1 : 0)));
            }
            return sb.ToString();
        }

        // Reverses a line unit by unit: a run of digits and Latin text, or one character with its marks, keeps its own order.
        static string Reverse(string s)
        {
            var units = new List<string>();
            for (int i = 0; i < s.Length;)
            {
                int end = i + 1;
                if (IsLtr(s[i]))
                    for (int k = i + 1; k < s.Length && !IsRtl(s[k]); k++) { if (IsLtr(s[k]) || IsMark(s[k])) end = k + 1; }
                else
                    while (end < s.Length && (IsMark(s[end]) || char.IsLowSurrogate(s[end]))) end++;
                string u = s.Substring(i, end - i);
                int m = "()[]{}<>«»".IndexOf(u[0]);
                units.Add(u.Length == 1 && m >= 0 ? "()[]{}<>«»"[m ^ 1].ToString() : u);
                i = end;
            }
            units.Reverse();
            return string.Concat(units);
        }
    }
}
