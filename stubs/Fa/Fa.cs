// Stand-in for the Persian display fix the scripts call (Fa): the engine draws text left to right
// without joining letters, so each Persian letter is put in its joined presentation form and the
// line's order is reversed, while runs of ASCII digits, Latin letters and format items such as
// "{0}" keep their reading order.
using System.Collections.Generic;
using System.Linq;
using System.Text;

public static class Fa
{
    // letter -> isolated, final, initial, medial (right-joining letters have only the first two)
    static readonly Dictionary<char, char[]> forms = new Dictionary<char, char[]>();
    static readonly Dictionary<char, char> lamAlef = new Dictionary<char, char> { ['\u0627'] = '\uFEFB', ['\u0622'] = '\uFEF5', ['\u0623'] = '\uFEF7', ['\u0625'] = '\uFEF9' };

    static Fa()
    {
        void Add(char letter, int first, int count) => forms[letter] = Enumerable.Range(first, count).Select(i => (char)i).ToArray();
        Add('\u0621', 0xFE80, 1);
        string twoForm = "\u0622\u0623\u0624\u0625";
        for (int i = 0; i < twoForm.Length; i++) Add(twoForm[i], 0xFE81 + 2 * i, 2);
        Add('\u0626', 0xFE89, 4); Add('\u0627', 0xFE8D, 2); Add('\u0628', 0xFE8F, 4); Add('\u0629', 0xFE93, 2);
        int code = 0xFE95;
        foreach (var c in "\u062A\u062B\u062C\u062D\u062E") { Add(c, code, 4); code += 4; }
        foreach (var c in "\u062F\u0630\u0631\u0632") { Add(c, code, 2); code += 2; }
        foreach (var c in "\u0633\u0634\u0635\u0636\u0637\u0638\u0639\u063A\u0641\u0642\u0643\u0644\u0645\u0646\u0647") { Add(c, code, 4); code += 4; }
        Add('\u0648', 0xFEED, 2); Add('\u0649', 0xFEEF, 2); Add('\u064A', 0xFEF1, 4);
        Add('\u067E', 0xFB56, 4); Add('\u0686', 0xFB7A, 4); Add('\u0698', 0xFB8A, 2);
        Add('\u06A9', 0xFB8E, 4); Add('\u06AF', 0xFB92, 4); Add('\u06CC', 0xFBFC, 4);
    }

    static bool Transparent(char c) => c >= '\u064B' && c <= '\u0652';
    static bool JoinsNext(char c) => forms.TryGetValue(c, out var f) && f.Length == 4;

    static char Neighbour(string s, int i, int step)
    {
        for (i += step; i >= 0 && i < s.Length; i += step) if (!Transparent(s[i])) return s[i];
        return '\0';
    }

    static string Shape(string line)
    {
        var sb = new StringBuilder();
        for (int i = 0; i < line.Length; i++)
        {
            char c = line[i];
            if (!forms.TryGetValue(c, out var f)) { sb.Append(c); continue; }
            bool fromPrevious = JoinsNext(Neighbour(line, i, -1));
            char next = Neighbour(line, i, 1);
            if (c == '\u0644' && lamAlef.TryGetValue(next, out var ligature))
            {
                sb.Append((char)(ligature + (fromPrevious ? 1 : 0)));
                i = line.IndexOf(next, i + 1);
                continue;
            }
            bool toNext = f.Length == 4 && forms.ContainsKey(next);
            sb.Append(f.Length == 1 ? f[0] : fromPrevious && toNext ? f[3] : toNext ? f[2] : fromPrevious ? f[1] : f[0]);
        }
        return sb.ToString();
    }

    static bool Ltr(char c) => c < 128 && (char.IsLetterOrDigit(c) || c == '{' || c == '}');

    /// <summary>Reverses the line for display, keeping each left-to-right run in its reading order.</summary>
    static string Reorder(string line)
    {
        var tokens = new List<string>();
        for (int i = 0; i < line.Length;)
        {
            if (!Ltr(line[i])) { tokens.Add(line[i].ToString()); i++; continue; }
            int j = i + 1;
            while (j < line.Length && (Ltr(line[j]) || (".:/-_@,%+".IndexOf(line[j]) >= 0 && j + 1 < line.Length && Ltr(line[j + 1])))) j++;
            tokens.Add(line.Substring(i, j - i));
            i = j;
        }
        tokens.Reverse();
        return string.Concat(tokens);
    }

    public static string faConvertLine(string line) => line == null ? null : Reorder(Shape(line));

    public static string faConvert(string text) => text == null ? null : string.Join("\n", text.Split('\n').Select(faConvertLine));
}
