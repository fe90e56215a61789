/*
 * Builds input masks, numeric format strings and jQuery UI date patterns from the culture of the
 * calling thread, and caches a list of allowed cultures. The allowed list is built once and then
 * reused. It comes either from the AllowedLanguages app setting, on the first read of
 * AllowedLanguages, or from LoadAllowedLanguages. Whichever runs first wins, because both build
 * only while the cached field is null. Mask and format methods read CultureInfo.CurrentCulture on
 * every call, so two threads with different cultures get different results. Phone numbers are
 * grouped from the right by reversing the text before and after splitting.
 */
#region using

using System;
using System.Configuration;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using Ixrora.Practices.Common.Light.Entities;
using Ixrora.Practices.Common.Light.Reflection;
#endregion

namespace Ixrora.Practices.Common.Light.Helpers
{
	/// <summary>
	/// Static helper class for Culture
	/// unleash the power of CultureInfo class to return culture related values
	/// </summary>
    public static class Culture
    {
        /// <summary>
        /// Shared cache behind AllowedLanguages, AllowedLanguageCodes and LoadAllowedLanguages;
        /// null means not yet built, and once set the code here never replaces it.
        /// </summary>
        static PagedList<CultureInfo> _allowedLanguages;

        /// <summary>
        /// Digit count used by the float mask and float format when the caller passes null.
        /// </summary>
        public const short FLOAT_DEFAULT_DECIMAL_DIGITS = 2;
        /// <summary>
        /// Digit count used by the double mask and double format when the caller passes null.
        /// </summary>
        public const short DOUBLE_DEFAULT_DECIMAL_DIGITS = 4;

        public static PagedList<CultureInfo> AllowedLanguages
        {
            get 
            {
                if (_allowedLanguages == null)
                {
                    // When the setting is absent, an empty list is cached, so the configuration is
                    // not checked again on later reads.
                    if (ConfigurationManager.AppSettings["AllowedLanguages"] != null)
                    { 
                        PagedList<CultureInfo> languages = new PagedList<CultureInfo>();
                        // Each comma-separated entry goes unchanged to the CultureInfo
                        // constructor, so "en-US,es-ES" yields two cultures in that order, and a
                        // name the constructor does not recognise makes it throw, leaving nothing
                        // cached. The list is cached only once it is complete.
                        List<String> langs = ConfigurationManager.AppSettings["AllowedLanguages"].Split(",".ToCharArray()).ToList();

                        foreach (string item in langs) 
                        { 
                            languages.Add(new CultureInfo(item));
                        }
                        _allowedLanguages = languages;
                    }
                    else 
                    {
                        _allowedLanguages = new PagedList<CultureInfo>();
                    }
                }

                return _allowedLanguages;
            }
        }

        public static String[] AllowedLanguageCodes
        {
            get 
            {
                // Culture names in the same order as AllowedLanguages, for example "en-US";
                // reading this triggers the lazy load.
                return AllowedLanguages.ConvertAll(item => item.Name).ToArray();
            }
        }

		/// <summary>
		/// Gets the Current
		/// </summary>
		public static CultureInfo Current
		{
            get { return CultureInfo.CurrentCulture; }
		}

		/// <summary>
		/// Gets current UI Culture
		/// </summary>
		public static CultureInfo CurrentUI
		{
            get { return CultureInfo.CurrentUICulture; }
		}

		/// <summary>
		/// Gets Global culture information
		/// </summary>
		public static CultureInfo Invariant
		{
            get { return CultureInfo.InvariantCulture; }
		}

        /// <summary>
        /// Takes effect only if the list has not been built yet; after any read of
        /// AllowedLanguages, even one that cached an empty list, this call does nothing. A null
        /// argument caches an empty list.
        /// </summary>
        public static void LoadAllowedLanguages(List<String> langs)
        {
            if (_allowedLanguages == null)
            {
                // The list is cached only once it is complete, so a name the CultureInfo
                // constructor rejects leaves nothing cached.
                PagedList<CultureInfo> languages = new PagedList<CultureInfo>();

                if (langs != null)
                {
                    foreach (string item in langs)
                    {
                        languages.Add(new CultureInfo(item));
                    }
                }
                _allowedLanguages = languages;
            }
        }

        #region [ Patterns Methods ]

        #region [ JQuery ]

        /// <summary>
        /// Only these four short date patterns are translated to jQuery UI tokens, where "m" is the
        /// month without a leading zero and "yy" the four-digit year, so en-US "M/d/yyyy" becomes
        /// "m/d/yy". Any other pattern comes back unchanged in .NET syntax.
        /// </summary>
        public static String GetDateFormatToJQueryUI()
        { 
            var mask = Culture.Current.DateTimeFormat.ShortDatePattern;

            switch (mask)
            { 
                case "M/d/yyyy" : return "m/d/yy";
                case "M-d-yyyy": return "m-d-yy";
                case "dd-MM-yyyy" : return "dd-mm-yy";
                case "dd/MM/yyyy" : return "dd/mm/yy";
            }

            return mask;
        }

        public static String GetDateTimeFormatToJQueryUI()
        {
            // The key is the short date and short time patterns joined by one space, for example
            // "dd/MM/yyyy HH:mm".
            var pattCult = GetDateTimePattern(Culture.Current);

            // In all five matched cases the time part becomes "hh:ii", whether the culture uses a
            // 12-hour or a 24-hour clock; unmatched patterns are returned as .NET patterns.
            switch(pattCult)
            { 
                case "M/d/yyyy h:mm tt":
                    return "m/d/yy hh:ii";
                case "M-d-yyyy h:mm tt":
                    return "m-d-yy hh:ii";
                case "dd/MM/yyyy HH:mm":
                    return "dd/mm/yy hh:ii";
                case "dd-MM-yyyy HH:mm":
                    return "dd-mm-yy hh:ii";
                case "dd/MM/yyyy H:mm":
                    return "dd/mm/yy hh:ii";
            }

            return pattCult;
        }

        #endregion
     
        public static String GetDateTimePattern(CultureInfo cult)
        {
            return String.Format("{0} {1}", cult.DateTimeFormat.ShortDatePattern, cult.DateTimeFormat.ShortTimePattern);
        }

        public static String GetDatePattern(CultureInfo cult) 
        { 
            return cult.DateTimeFormat.ShortDatePattern;
        }

        public static String GetCurrentDateTimePattern()
        {
            return GetDateTimePattern(Current);
        }

        public static String GetCurrentDatePattern()
        {
            return GetDatePattern(Current);
        }

        public static String GetCurrentShortMask()
        {
            String integerCharacter = "999";
            
            // With "," as group separator the result is "999,93", five digits as a short has.
            return String.Format("{1}{0}93", Current.NumberFormat.NumberGroupSeparator, integerCharacter);
        }
        
        public static String GetCurrentIntegerMask()
        {
            String integerCharacter = "999";
            
            // With "," as group separator the result is "999,999,999,2".
            return String.Format("{1}{0}{1}{0}{1}{0}2", Current.NumberFormat.NumberGroupSeparator, integerCharacter);
        }

        public static String GetCurrentLongMask()
        {
            String integerCharacter = "999";
            
            // Six "999" groups and a final "9", so with "," the result is
            // "999,999,999,999,999,999,9".
            return String.Format("{1}{0}{1}{0}{1}{0}{1}{0}{1}{0}{1}{0}9", Current.NumberFormat.NumberGroupSeparator, integerCharacter);
        }

        public static String GetCurrentFloatMask()
        { 
            return GetCurrentFloatMask(null);
        }

        public static String GetCurrentFloatMask(short? decimalDigits)
        {
            String integerCharacter = "999";
            
            Char decimalDigitCharacter = '9';
            // A count of 0 gives an empty string, and a negative count makes the String
            // constructor throw ArgumentOutOfRangeException.
            String decimalDigitString = new String(decimalDigitCharacter, decimalDigits ?? FLOAT_DEFAULT_DECIMAL_DIGITS);
            
            // The pieces run fractional digits first, then the decimal separator, then the integer
            // groups, so en-US with the default of 2 gives "99.999,9".
            return String.Format("{3}{1}{2}{0}9", Current.NumberFormat.NumberGroupSeparator, Current.NumberFormat.NumberDecimalSeparator, integerCharacter, decimalDigitString);
        }

        public static String GetCurrentDoubleMask()
        {
            return GetCurrentDoubleMask(null);
        }

        public static String GetCurrentDoubleMask(short? decimalDigits)
        { 
			String integerCharacter = "999";
            
            Char decimalDigitCharacter = '9';
            String decimalDigitString = new String(decimalDigitCharacter, decimalDigits ?? DOUBLE_DEFAULT_DECIMAL_DIGITS);
            
            // Same layout as the float mask with three integer groups; en-US with the default of 4
            // gives "9999.999,999,999".
            return String.Format("{3}{1}{2}{0}{2}{0}{2}", Current.NumberFormat.NumberGroupSeparator, Current.NumberFormat.NumberDecimalSeparator, integerCharacter, decimalDigitString);
        }

        public static String GetCurrentDecimalMask()
        {
            return GetCurrentDecimalMask(null);
        }

        public static String GetCurrentDecimalMask(short? decimalDigits)
        {
            String integerCharacter = "999";

            Char decimalDigitCharacter = '9';
            // The default digit count comes from the culture (2 for en-US), giving
            // "99.999,999,99".
            String decimalDigitString = new String(decimalDigitCharacter, decimalDigits ?? Culture.Current.NumberFormat.NumberDecimalDigits);

            return String.Format("{3}{1}{2}{0}{2}{0}99", Current.NumberFormat.NumberGroupSeparator, Current.NumberFormat.NumberDecimalSeparator, integerCharacter, decimalDigitString);
        }

        public static String GetCurrentCurrencyMask()
        {
            return GetCurrentCurrencyMask(null);
        }

        public static String GetCurrentCurrencyMask(short? decimalDigits)
        { 
			String integerCharacter = "999";
                     
            Char decimalDigitCharacter = '9';
            // Uses the culture's currency separators and currency digit count instead of the
            // number ones; for en-US the result matches the decimal mask.
            String decimalDigitString = new String(decimalDigitCharacter, decimalDigits ?? Culture.Current.NumberFormat.CurrencyDecimalDigits);
            
            return String.Format("{3}{1}{2}{0}{2}{0}99", Current.NumberFormat.CurrencyGroupSeparator, Current.NumberFormat.CurrencyDecimalSeparator, integerCharacter, decimalDigitString);
        }
		
		public static String GetCurrentPhoneNumberMask()
        {
            String integerCharacter = "999";

            // Ignores the culture and always returns "999 999 999 9999".
            return String.Format("{0} {0} {0} {0}9", integerCharacter);
        }

        public static String GetCurrentFloatFormat() 
        { 
            return GetCurrentFloatFormat(null);
        }

        public static String GetCurrentFloatFormat(short? decimalDigits)
        { 
            // Standard "N" numeric format with the given precision; null gives "n2", so 1234.5
            // formats as "1,234.50" under en-US.
            return String.Format("n{0}", decimalDigits ?? FLOAT_DEFAULT_DECIMAL_DIGITS);
        }

        public static String GetCurrentDoubleFormat()
        {
            return GetCurrentDoubleFormat(null);
        }

        public static String GetCurrentDoubleFormat(short? decimalDigits)
        { 
            return String.Format("n{0}", decimalDigits ?? DOUBLE_DEFAULT_DECIMAL_DIGITS);
        }

        public static String GetCurrentDecimalFormat()
        {
            return GetCurrentDecimalFormat(null);
        }

        public static String GetCurrentDecimalFormat(short? decimalDigits)
        { 
            return String.Format("n{0}", decimalDigits ?? Culture.Current.NumberFormat.NumberDecimalDigits);
        }

        public static String GetCurrentCurrencyFormat()
        {
            return GetCurrentCurrencyFormat(null);
        }

        public static String GetCurrentCurrencyFormat(short? decimalDigits)
        { 
            // Uses the number specifier rather than the currency one, so values get group
            // separators but no currency symbol, with the precision taken from
            // CurrencyDecimalDigits.
            return String.Format("n{0}", decimalDigits ?? Culture.Current.NumberFormat.CurrencyDecimalDigits);
        }

        /// <summary>
        /// Reverses the characters, which lets the phone formatter cut groups of three starting
        /// from the last digit.
        /// </summary>
        static String InvertString(String text) 
        { 
            char[] arrayCharacteres = text.ToCharArray();
            
            Array.Reverse(arrayCharacteres);    
            
            return new String(arrayCharacteres);
        }

		/// <summary>
		/// Null or empty input returns an empty string. For "5551234567" the reversed text
		/// "7654321555" is cut into "765", "432", "155" and "5", and joined and trimmed. Reversing
		/// that gives "5 551 234 567". A shorter leading group keeps its digits, so "12345678"
		/// gives "12 345 678", and digits beyond the ninth from the right all stay in the leading
		/// group.
		/// </summary>
		public static String GetCurrentPhoneNumberFormat(String value)
		{
            if (String.IsNullOrEmpty(value))
                return String.Empty;

            value = InvertString(value);

            return InvertString(String.Format("{0} {1} {2} {3}", value.Substring(0, Math.Min(3, value.Length)),
                     value.Length > 3 ? value.Substring(3, Math.Min(3, value.Length - 3)) : String.Empty, 
                     value.Length > 6 ? value.Substring(6, Math.Min(3, value.Length - 6)) : String.Empty, 
                     value.Length > 9 ? value.Substring(9, value.Length - 9) : String.Empty).Trim());
        }

		#endregion
    }
}
