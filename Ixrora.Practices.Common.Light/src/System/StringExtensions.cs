/*
 * Adds string extensions that live in the System namespace, so they are visible wherever System is
 * imported. They provide wildcard matching, which turns a pattern into an anchored regular
 * expression, formatting with the current culture, and an upper-case hexadecimal MD5 digest.
 */
#region using

using System;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Ixrora.Practices.Common.Light.Helpers;
#endregion

namespace System
{
	/// <summary>
	/// Contains extension methods for the String class
	/// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Returns true if the text matches the given pattern string (% wildcard)
        /// </summary>
        public static bool Like(this string text, string pattern)
        {
            return Like(text, pattern, '%');
        }

        /// <summary>
        /// Returns true if the text matches the given pattern string using the selected wildcard
        /// </summary>
        public static bool Like(this string text, string pattern, char wildcard)
        {
            return LikeInternal(text, pattern, wildcard, null);
        }

        /// <summary>
        /// Returns true if the text matches the given pattern string using the selected wildcard
        /// </summary>
        public static bool Like(this string text, string pattern, char wildcard, RegexOptions options)
        {
            return LikeInternal(text, pattern, wildcard, options);
        }

        static bool LikeInternal(this string text, string pattern, char wildcard, RegexOptions? options)
        {
            bool result = false;

            // Two nulls match and a single null never matches; the regular expression is built
            // only when both strings are non-null.
            if (text == null && pattern == null) result = true;
            else if ((text != null && pattern == null) || (text == null && pattern != null))
                result = false;
            else if (!result)
            {
                // Only the wildcard is translated, so "ab%" becomes "^ab.*$" and matches both "ab"
                // and "abc". Other characters are not escaped, so a '.' or '(' in the pattern acts
                // as regex syntax. Without options the match is case-sensitive.
                string regexPattern = String.Format("^{0}$", pattern.Replace(wildcard.ToString(), ".*"));
                if (options == null) result = Regex.IsMatch(text, regexPattern);
                else result = Regex.IsMatch(text, regexPattern, options.Value);
            }

            return result;
        }

        /// <summary>
        /// An alternative syntax for String.Format()
        /// with the String as target.
        /// </summary>
        /// <param name="args">
        /// Objects to insert into the format string.
        /// </param>
        public static string FormatWith(this string instance, params object[] args)
        {
            // Formats with the current culture, so "{0:n2}".FormatWith(1234.5) gives "1,234.50"
            // under en-US.
            return String.Format(Culture.Current, instance, args);
        }

        /// <summary>
        /// Converts a string to MD5 hash.
        /// </summary>
        public static string ToMD5Hash(this string str)
        {
            // Null and empty input both throw InvalidOperationException.
            if (String.IsNullOrEmpty(str))
                throw new System.InvalidOperationException("str");

            // Encoding.Default is the system ANSI code page on .NET Framework, so the digest of
            // non-ASCII text depends on the machine's settings.
            byte[] defaultBytes = System.Text.Encoding.Default.GetBytes(str);
            HashAlgorithm hash = HashAlgorithm.Create("MD5");
            byte[] hashedBytes = hash.ComputeHash(defaultBytes);

            StringBuilder strBuilder = new StringBuilder(hashedBytes.Length);
            // Each byte becomes two upper-case hex digits, so MD5's 16 bytes give 32 characters.
            foreach (byte Value in hashedBytes)
                strBuilder.AppendFormat("{0:X2}", Value);

            return strBuilder.ToString();
        }
    }
}
