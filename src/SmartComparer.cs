/*
 * Orders strings by splitting each into tokens, each either a signed decimal number or a single
 * non-digit character, then comparing the two token lists pairwise. Numbers compare by value and
 * other tokens compare as text.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Collections;

namespace DORVODOR.CoreLib
{
    /// <summary>
    /// Compares string tokens like "w", "3", "3+w", "5-x*4" smartly.
    /// </summary>
    public class SmartComparer : IComparer
    {
        /// <summary>
        /// Each match is either an optional minus sign, digits and an optional fraction, or one
        /// non-digit character, so "5-x*4" splits into "5", "-", "x", "*", "4".
        /// </summary>
        static Regex tokenizer = new Regex("(-?[0-9]+(\\.[0-9]*)?)|[^0-9]");
        public int Compare(object x, object y)
        {
            IEnumerator<string> enumX = EnumStringTokens(x.ToString()).GetEnumerator();
            IEnumerator<string> enumY = EnumStringTokens(y.ToString()).GetEnumerator();
            while (true)
            {
                bool xValid = enumX.MoveNext();
                bool yValid = enumY.MoveNext();
                // When one string runs out of tokens first, it sorts earlier, so "3" comes before
                // "3+w".
                if (!xValid)
                {
                    if (!yValid)
                        return 0;
                    else //x ended first, shorter is smaller
                        return -1;
                }
                else if (!yValid)
                    return 1;
                if (enumX.Current != enumY.Current)
                {
                    double xOut = 0, yOut = 0;
                    // Two numbers compare by value, so "10" follows "9". A number against a
                    // non-number compares the text "0" with the other token, so "3" versus "w"
                    // uses "0".CompareTo("w"), which is negative.
                    if (Double.TryParse(enumX.Current, out xOut))
                    {
                        if (Double.TryParse(enumY.Current, out yOut))
                            return xOut.CompareTo(yOut);
                        else
                            return "0".CompareTo(enumY.Current);
                    }
                    else
                    {
                        if (Double.TryParse(enumY.Current, out yOut))
                            return enumX.Current.CompareTo("0");
                        else
                            return enumX.Current.CompareTo(enumY.Current);
                    }
                }
                else //they are equal, so far.
                    continue;

            }
        }

        private IEnumerable<string> EnumStringTokens(string text)
        {
            foreach (Match m in tokenizer.Matches(text))
            {
                yield return m.Value;
            }
        }
    }
}
