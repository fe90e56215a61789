/*
 * Removes accents from text by decomposing it to Unicode form D and dropping the combining marks,
 * optionally upper-casing it first.
 */
#region using

using System.Globalization;
using System.Text;
using System;
#endregion

namespace Ixrora.Practices.Common.Light.Helpers
{
	/// <summary>
	/// Contains helper methods for String manipulation
	/// </summary>
    public static class StringHelper
    {
        public static string Normalize(string str2Normalize)
        {
            return Normalize(str2Normalize, false);
        }

        public static string Normalize(string str2Normalize, bool capitalize)
        { 
            // Empty text is rejected with ArgumentNullException as well as null.
            if (String.IsNullOrEmpty(str2Normalize)) throw new ArgumentNullException("str2Normalize");

            if (capitalize)
            { 
                // ToUpper follows the current culture's casing rules.
                str2Normalize = str2Normalize.ToUpper();
            }

            // Form D splits "é" into "e" plus a combining acute accent, which is a NonSpacingMark
            // and is skipped, so "Café" becomes "Cafe".
            String normalizedString = str2Normalize.Normalize(NormalizationForm.FormD);
            StringBuilder result = new StringBuilder();

            for (int i = 0; i < normalizedString.Length; i++)
            {
                char c = normalizedString[i];
                if (CharUnicodeInfo.GetUnicodeCategory(c) !=
                    UnicodeCategory.NonSpacingMark)
                {
                    result.Append(c);
                }
            }

            return result.ToString();
        }
    }
}
