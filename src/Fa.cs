/*
 * Readies Persian text for a left-to-right Text that neither joins nor reorders letters. Each
 * Arabic-script letter takes its presentation form (isolated, final, initial or medial) from
 * whether it joins the letter before and after it; letters that join only to the right break the
 * join, and lam before alef becomes the lam-alef ligature. Each line is then reversed for display,
 * with runs of digits and Latin characters kept in their reading order.
 */
using System.Collections.Generic;
using System.Text;

namespace System.Collections {
    public static class Fa {
        /// <summary>
        /// Each letter's isolated form; its final, initial and medial forms follow it in that order.
        /// A count of 2 marks a letter that joins only to the right, 1 one that never joins.
        /// </summary>
        static readonly Dictionary<char, int[]> forms = new Dictionary<char, int[]> {
            { 'ء', new[] { 0xFE80, 1 } }, { 'آ', new[] { 0xFE81, 2 } }, { 'أ', new[] { 0xFE83, 2 } },
            { 'ؤ', new[] { 0xFE85, 2 } }, { 'إ', new[] { 0xFE87, 2 } }, { 'ئ', new[] { 0xFE89, 4 } },
            { 'ا', new[] { 0xFE8D, 2 } }, { 'ب', new[] { 0xFE8F, 4 } }, { 'ة', new[] { 0xFE93, 2 } },
            { 'ت', new[] { 0xFE95, 4 } }, { 'ث', new[] { 0xFE99, 4 } }, { 'ج', new[] { 0xFE9D, 4 } },
            { 'ح', new[] { 0xFEA1, 4 } }, { 'خ', new[] { 0xFEA5, 4 } }, { 'د', new[] { 0xFEA9, 2 } },
            { 'ذ', new[] { 0xFEAB, 2 } }, { 'ر', new[] { 0xFEAD, 2 } }, { 'ز', new[] { 0xFEAF, 2 } },
            { 'س', new[] { 0xFEB1, 4 } }, { 'ش', new[] { 0xFEB5, 4 } }, { 'ص', new[] { 0xFEB9, 4 } },
            { 'ض', new[] { 0xFEBD, 4 } }, { 'ط', new[] { 0xFEC1, 4 } }, { 'ظ', new[] { 0xFEC5, 4 } },
            { 'ع', new[] { 0xFEC9, 4 } }, { 'غ', new[] { 0xFECD, 4 } }, { 'ف', new[] { 0xFED1, 4 } },
            { 'ق', new[] { 0xFED5, 4 } }, { 'ك', new[] { 0xFED9, 4 } }, { 'ل', new[] { 0xFEDD, 4 } },
            { 'م', new[] { 0xFEE1, 4 } }, { 'ن', new[] { 0xFEE5, 4 } }, { 'ه', new[] { 0xFEE9, 4 } },
            { 'و', new[] { 0xFEED, 2 } }, { 'ى', new[] { 0xFEEF, 2 } }, { 'ي', new[] { 0xFEF1, 4 } },
            { 'پ', new[] { 0xFB56, 4 } }, { 'چ', new[] { 0xFB7A, 4 } }, { 'ژ', new[] { 0xFB8A, 2 } },
            { 'ک', new[] { 0xFB8E, 4 } }, { 'گ', new[] { 0xFB92, 4 } }, { 'ی', new[] { 0xFBFC, 4 } },
        };

        /// <summary>
        /// Lam followed by each alef: the ligature's isolated form; its final form follows it.
        /// </summary>
        static readonly Dictionary<char, int> lamAlef = new Dictionary<char, int> {
            { 'آ', 0xFEF5 }, { 'أ', 0xFEF7 }, { 'إ', 0xFEF9 }, { 'ا', 0xFEFB },
        };

        public static string faConvert(this string s) {
            if (string.IsNullOrEmpty(s))
                return s;
            string[] lines = s.Split('\n');
            for (int i = 0; i < lines.Length; i++)
                lines[i] = Reverse(Shape(lines[i]));
            return string.Join("\n", lines);
        }

        static int Joining(char c) {
            int[] f;
            return forms.TryGetValue(c, out f) ? f[1] : 0;
        }

        static string Shape(string line) {
            StringBuilder shaped = new StringBuilder();
            for (int i = 0; i < line.Length; i++) {
                char c = line[i];
                if (Joining(c) == 0) {
                    shaped.Append(c);
                    continue;
                }
                bool joinsBefore = i > 0 && Joining(line[i - 1]) == 4;
                char next = i + 1 < line.Length ? line[i + 1] : '\0';
                if (c == 'ل' && lamAlef.ContainsKey(next)) {
                    shaped.Append((char)(lamAlef[next] + (joinsBefore ? 1 : 0)));
                    i++;
                    continue;
                }
                bool joinsAfter = Joining(c) == 4 && Joining(next) > 1;
                int form = joinsBefore ? (joinsAfter ? 3 : 1) : (joinsAfter ? 2 : 0);
                shaped.Append((char)(forms[c][0] + form));
            }
            return shaped.ToString();
        }

        static bool KeepsOrder(char c) {
            return char.IsDigit(c) || (c < 128 && char.IsLetter(c));
        }

        static string Reverse(string line) {
            StringBuilder reversed = new StringBuilder();
            int i = line.Length - 1;
            while (i >= 0) {
                if (!KeepsOrder(line[i])) {
                    reversed.Append(line[i--]);
                    continue;
                }
                int end = i;
                while (i >= 0 && KeepsOrder(line[i]))
                    i--;
                reversed.Append(line, i + 1, end - i);
            }
            return reversed.ToString();
        }
    }
}
