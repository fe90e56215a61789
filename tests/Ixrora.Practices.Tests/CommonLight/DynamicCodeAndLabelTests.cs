/*
 * Dynamic code snippets, enum labels and the settings helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixrora.Practices.Common.Light;
using Ixrora.Practices.Common.Light.Reflection;
using Xunit;

namespace Ixrora.Practices.Tests.CommonLight
{
    public class DynamicCodeAndLabelTests
    {
        /// <summary>
        /// Names the values a, b, c and so on by position: value 0 is a, value 2 is c, and a 27th
        /// value would be named {, past z. A bare expression works because AddReturnExpression is
        /// set.
        /// </summary>
        private static DynamicCodeRunnerArguments Snippet(string code, params object[] values)
        {
            DynamicCodeRunnerArguments args = new DynamicCodeRunnerArguments { CodeToRun = code, AddReturnExpression = true };
            for (int i = 0; i < values.Length; i++)
                args.Arguments.Add(new DynamicCodeArgument { Name = ((char)('a' + i)).ToString(), Value = values[i] });
            return args;
        }

        [Fact]
        public void DynamicCodeRunner_RunsASnippetWithTypedArgumentsAndReusesItsAssembly()
        {
            DynamicCodeRunnerResult<int> result = DynamicCodeRunner.ExecuteCode<int>(Snippet("a + b", 2, 3));
            Assert.False(result.HasErrors);
            Assert.Equal(5, result.ReturnValue);

            // Running the same code with other values, 5 and 6 giving 11, must leave the cached
            // assembly count unchanged.
            int cached = DynamicCodeRunner.CachedAssembliesCount;
            Assert.Equal(11, DynamicCodeRunner.ExecuteCode<int>(Snippet("a + b", 5, 6)).ReturnValue);
            Assert.Equal(cached, DynamicCodeRunner.CachedAssembliesCount);

            // Generic arguments and LINQ in the snippet: the list 1, 2, 3 filtered to items above
            // 1 gives 2, 3, and the dictionary's list 4, 5 sums to 9.
            DynamicCodeRunnerArguments list = Snippet("a.Where(x => x > 1).ToList()", new List<int> { 1, 2, 3 });
            Assert.Equal(new[] { 2, 3 }, DynamicCodeRunner.ExecuteCode<List<int>>(list).ReturnValue);

            DynamicCodeRunnerArguments nested = Snippet("a[\"x\"].Sum()", new Dictionary<string, List<int>> { { "x", new List<int> { 4, 5 } } });
            Assert.Equal(9, DynamicCodeRunner.ExecuteCode<int>(nested).ReturnValue);

            // No values go through Snippet; a is added with only a ValueType, so it arrives as
            // null and the snippet returns none.
            DynamicCodeRunnerArguments typed = Snippet("a == null ? \"none\" : a");
            typed.Arguments.Add(new DynamicCodeArgument { Name = "a", ValueType = typeof(string) });
            Assert.Equal("none", DynamicCodeRunner.ExecuteCode<string>(typed).ReturnValue);
        }

        [Fact]
        public void DynamicCodeRunner_ReportsCompilationAndResultTypeErrors()
        {
            // The bad operator fails to compile; the failure comes back in the result rather than
            // as an exception, and nothing runs.
            DynamicCodeRunnerResult<int> broken = DynamicCodeRunner.ExecuteCode<int>(Snippet("a +* b", 2, 3));
            Assert.True(broken.HasCompilationErrors);
            Assert.False(broken.HasExecutionErrors);
            Assert.NotEmpty(broken.GetAllErrors());

            // Inside the snippet this type's name means the generated class itself, so the result
            // is of another type than the one asked for.
            DynamicCodeRunnerResult<DynamicCodeRun.DynamicCodeClass> wrongType = DynamicCodeRunner.ExecuteCode<DynamicCodeRun.DynamicCodeClass>(Snippet("this"));
            Assert.True(wrongType.HasExecutionErrors);
            // For a class result type, the return value is null when the assignability check
            // fails.
            Assert.Null(wrongType.ReturnValue);
            Assert.Contains("its not assignable", wrongType.GetAllErrors().Single());

            DynamicCodeRunnerArguments untyped = Snippet("1");
            // An argument with neither Value nor ValueType makes ExecuteCode itself throw instead
            // of reporting a result error.
            untyped.Arguments.Add(new DynamicCodeArgument { Name = "a" });
            Assert.Throws<InvalidOperationException>(() => DynamicCodeRunner.ExecuteCode<int>(untyped));
        }

        /// <summary>
        /// Open carries a label and Closed does not, so Closed's label falls back to its member
        /// name and Open is found only by its label.
        /// </summary>
        private enum Door
        {
            [TypeLabel("Opened")]
            Open,
            Closed
        }

        /// <summary>
        /// Two members share one label, so looking up that label is ambiguous and expected to
        /// throw.
        /// </summary>
        private enum Clash
        {
            [TypeLabel("Same")]
            First,
            [TypeLabel("Same")]
            Second
        }

        [Fact]
        public void TypeLabelAttribute_MapsMembersAndLabelsBothWays()
        {
            Assert.Equal("Opened", TypeLabelAttribute.GetTypeLabel(Door.Open));
            Assert.Equal("Closed", TypeLabelAttribute.GetTypeLabel(Door.Closed));
            Assert.Equal(Door.Open, TypeLabelAttribute.GetValue(typeof(Door), "Opened"));
            Assert.Equal(Door.Closed, TypeLabelAttribute.GetValue(typeof(Door), "Closed"));
            Assert.Throws<KeyNotFoundException>(() => TypeLabelAttribute.GetValue(typeof(Door), "Open"));
            Assert.Throws<InvalidOperationException>(() => TypeLabelAttribute.GetValue(typeof(Clash), "Same"));
        }

        /// <summary>
        /// Makes SettingsBase's protected static helpers callable from the test.
        /// </summary>
        private class Settings : SettingsBase
        {
            public static void Missing(string key)
            {
                ThrowKeyNotFoundException(key);
            }

            public static void Invalid(string key, string value, Exception ex)
            {
                ThrowInvalidKeyValueException(key, value, ex);
            }
        }

        [Fact]
        public void SettingsBase_ReportsMissingAndInvalidKeys()
        {
            KeyNotFoundException missing = Assert.Throws<KeyNotFoundException>(() => Settings.Missing("Timeout"));
            Assert.Contains("\"Timeout\"", missing.Message);

            FormatException cause = new FormatException();
            // Both helpers throw KeyNotFoundException; the invalid-value one quotes the value in
            // its message and keeps the cause as the same inner exception object.
            KeyNotFoundException invalid = Assert.Throws<KeyNotFoundException>(() => Settings.Invalid("Timeout", "abc", cause));
            Assert.Contains("\"abc\"", invalid.Message);
            Assert.Same(cause, invalid.InnerException);
        }
    }
}

namespace DynamicCodeRun
{
    /// <summary>
    /// Empty and never created by the tests; only its namespace and name matter.
    /// </summary>
    public class DynamicCodeClass
    {
    }
}
