/*
 * Culture masks, formats, jQuery UI patterns, phone numbers and allowed languages, and accent
 * removal. Each test that means a culture sets it on its own thread and puts it back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using Ixrora.Practices.Common.Light.Entities;
using Ixrora.Practices.Common.Light.Helpers;
using Xunit;

namespace Ixrora.Practices.Tests.CommonLight
{
    /// <summary>
    /// Changes the thread culture only inside InCulture, so each assertion that depends on culture
    /// runs in a known one.
    /// </summary>
    public class CultureAndStringTests
    {
        /// <summary>
        /// Sets only CurrentCulture, not CurrentUICulture; the finally restores the earlier culture
        /// even when an assertion inside throws, so later code on the thread is not left in it.
        /// </summary>
        internal static void InCulture(string name, Action action)
        {
            CultureInfo previous = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo(name);
            try
            {
                action();
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = previous;
            }
        }

        [Fact]
        public void Culture_GivesMasksFormatsAndPatternsOfTheCurrentCulture()
        {
            // Exact en-US strings are pinned, so any change to how masks or formats are built
            // shows up here.
            InCulture("en-US", () =>
            {
                Assert.Equal("999,999,999,2", Culture.GetCurrentIntegerMask());
                Assert.Equal("999,93", Culture.GetCurrentShortMask());
                Assert.Equal("99.999,9", Culture.GetCurrentFloatMask());
                Assert.Equal("9999.999,999,999", Culture.GetCurrentDoubleMask());
                Assert.Equal("999.999,999,99", Culture.GetCurrentDecimalMask(3));
                Assert.Equal("n2", Culture.GetCurrentFloatFormat());
                Assert.Equal("n4", Culture.GetCurrentDoubleFormat());
                Assert.Equal("n2", Culture.GetCurrentCurrencyFormat());
                Assert.Equal("m/d/yy", Culture.GetDateFormatToJQueryUI());
                Assert.Equal("m/d/yy hh:ii", Culture.GetDateTimeFormatToJQueryUI());
                // Expected to combine en-US's short date and short time patterns.
                Assert.Equal("M/d/yyyy h:mm tt", Culture.GetCurrentDateTimePattern());
            });

            InCulture("pt-BR", () =>
            {
                Assert.Equal("dd/mm/yy", Culture.GetDateFormatToJQueryUI());
                Assert.Equal("dd/mm/yy hh:ii", Culture.GetDateTimeFormatToJQueryUI());
            });

            // For ja-JP the jQuery UI format is expected to equal the plain date pattern.
            InCulture("ja-JP", () => Assert.Equal(Culture.GetCurrentDatePattern(), Culture.GetDateFormatToJQueryUI()));
        }

        [Fact]
        public void Culture_FormatsPhoneNumbersInGroupsFromTheRight()
        {
            // Digits are grouped in threes from the right with the remainder in front: ten digits
            // give 1+3+3+3, eight give 2+3+3, and two digits stay as they are.
            Assert.Equal("5 551 234 567", Culture.GetCurrentPhoneNumberFormat("5551234567"));
            Assert.Equal("12 345 678", Culture.GetCurrentPhoneNumberFormat("12345678"));
            Assert.Equal("1 234", Culture.GetCurrentPhoneNumberFormat("1234"));
            Assert.Equal("12", Culture.GetCurrentPhoneNumberFormat("12"));
            // Null gives an empty string rather than an exception; no culture is set, so these run
            // in the thread's current one.
            Assert.Equal(string.Empty, Culture.GetCurrentPhoneNumberFormat(null));
        }

        [Fact]
        public void Culture_LoadsAllowedLanguagesFromTheSettingOrFromTheCaller()
        {
            // The private static cache is cleared by reflection so the list is built again, and
            // cleared once more in finally so other tests start unloaded.
            FieldInfo cache = typeof(Culture).GetField("_allowedLanguages", BindingFlags.Static | BindingFlags.NonPublic);
            try
            {
                cache.SetValue(null, null);
                // With the cache empty, reading the codes builds the list from the setting.
                Assert.Equal(new[] { "en-US", "pt-BR" }, Culture.AllowedLanguageCodes);

                // The list is built once: a later load does nothing.
                Culture.LoadAllowedLanguages(new List<string> { "fr-FR" });
                Assert.Equal(new[] { "en-US", "pt-BR" }, Culture.AllowedLanguageCodes);

                cache.SetValue(null, null);
                // Cleared first, the list comes from the caller, in the caller's order.
                Culture.LoadAllowedLanguages(new List<string> { "fr-FR", "es-ES" });
                Assert.Equal(new[] { "fr-FR", "es-ES" }, Culture.AllowedLanguages.Select(c => c.Name));
            }
            finally
            {
                cache.SetValue(null, null);
            }
        }

        [Fact]
        public void StringHelper_DropsAccentsWithAndWithoutCapitalising()
        {
            Assert.Equal("Cafe", StringHelper.Normalize("Café"));
            Assert.Equal("CAFE ACAO", StringHelper.Normalize("café ação", true));
            // An empty string throws ArgumentNullException, not only null.
            Assert.Throws<ArgumentNullException>(() => StringHelper.Normalize(string.Empty));
        }
    }
}
