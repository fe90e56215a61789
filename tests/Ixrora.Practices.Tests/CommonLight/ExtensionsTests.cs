/*
 * String, collection, exception and string builder extensions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Ixrora.Practices.Common.Light.Collections;
using Ixrora.Practices.Common.Light.Text;
using Xunit;

namespace Ixrora.Practices.Tests.CommonLight
{
    public class ExtensionsTests
    {
        [Fact]
        public void StringExtensions_MatchWildcardsFormatAndHash()
        {
            // % is the default wildcard and the match is anchored at the start, so xabc fails;
            // matching is case-sensitive unless RegexOptions.IgnoreCase is passed.
            Assert.True("abc".Like("ab%"));
            Assert.False("xabc".Like("ab%"));
            Assert.False("ABC".Like("ab*", '*'));
            Assert.True("ABC".Like("ab*", '*', RegexOptions.IgnoreCase));
            // A null pattern matches only a null string.
            Assert.True(((string)null).Like(null));
            Assert.False("abc".Like(null));

            // Run in en-US because the n2 output depends on the culture: 1234.5 becomes 1,234.50.
            CultureAndStringTests.InCulture("en-US", () => Assert.Equal("1,234.50 x", "{0:n2} {1}".FormatWith(1234.5, "x")));

            // The digest is expected as 32 uppercase hex digits; an empty string throws
            // InvalidOperationException.
            Assert.Equal("900150983CD24FB0D6963F7D28E17F72", "abc".ToMD5Hash());
            Assert.Throws<InvalidOperationException>(() => string.Empty.ToMD5Hash());
        }

        [Fact]
        public void CollectionExtensions_CheckAddFlattenAndFindNeighbours()
        {
            Assert.True(((List<int>)null).IsNullOrEmpty());
            Assert.True(new List<int>().IsNullOrEmpty());
            Assert.False(new List<int> { 1 }.IsNullOrEmpty());

            List<string> letters = new List<string> { "a", "b" };
            // b already exists and is skipped; c is appended, giving a, b, c.
            letters.AddIfNew("b");
            letters.AddIfNew("c");
            Assert.Equal(new[] { "a", "b", "c" }, letters);

            List<List<int>> nested = new List<List<int>> { new List<int> { 1, 2 }, new List<int> { 3 } };
            // Both overloads flatten the inner lists in order; the list-of-lists form needs its
            // type arguments written out.
            Assert.Equal(new[] { 1, 2, 3 }, nested.Converge<int, List<int>>());
            Assert.Equal(new[] { 1, 2, 3 }, new List<IList<int>> { nested[0], nested[1] }.Converge());

            // With a, b, c: the first item has no previous item and gives null, PreviousItems
            // returns everything before the item, Foward everything after it, and an item not in
            // the list makes Foward return the whole list.
            Assert.Equal("b", letters.PreviousItem("c"));
            Assert.Null(letters.PreviousItem("a"));
            Assert.Equal(new[] { "a", "b" }, letters.PreviousItems("c"));
            Assert.Equal(new[] { "b", "c" }, letters.Foward("a"));
            Assert.Equal(letters, letters.Foward("z"));
            Assert.True(letters.IsLastItem("c"));
            Assert.False(letters.IsLastItem("a"));
        }

        [Fact]
        public void CollectionExtensions_JoinVisitAndConvertItems()
        {
            List<string> items = new List<string> { "a", null, "c" };
            // A null item becomes an empty field between delimiters; the selector form is expected
            // to leave it empty too, without s.ToUpper() throwing.
            Assert.Equal("a;;c", items.ToDelimitedString(";"));
            Assert.Equal("A, , C", items.ToDelimitedString(s => s.ToUpper(), ", "));

            StringBuilder visited = new StringBuilder();
            items.Each(s => visited.Append(s ?? "-"));
            // The first pass appends a, - for the null, c; the indexed pass appends 0, 1, 2.
            items.Each((s, i) => visited.Append(i));
            Assert.Equal("a-c012", visited.ToString());

            CustomList<string> strings = new List<int> { 1, 2 }.ToStringList();
            Assert.Equal(new[] { "1", "2" }, strings);

            Assert.Equal(new[] { 4, 5 }, new[] { 4, 5 }.ToIntTable().Select(r => r.GetInt32(0)).ToList());
            Assert.Equal(SqlDbType.Int, new[] { 4 }.ToIntTable().First().GetSqlMetaData(0).SqlDbType);
            Assert.Equal(new[] { 6L }, new[] { 6L }.ToSqlDataRecord().Select(r => r.GetInt64(0)).ToList());
            Assert.Equal(SqlDbType.BigInt, new[] { 6L }.ToSqlDataRecord().First().GetSqlMetaData(0).SqlDbType);
        }

        [Fact]
        public void ExceptionAndStringBuilderExtensions_WriteEveryLevelAndDelimiter()
        {
            Exception ex = new InvalidOperationException("outer", new ArgumentException("inner"));
            string text = ex.GetAllMessagesAndStackTrace();
            // Levels are numbered from the outer exception, #1, to the inner, #2, each with its
            // message on the next line; a null exception gives an empty string.
            Assert.Contains("Exception #1" + Environment.NewLine + "Message: outer", text);
            Assert.Contains("Exception #2" + Environment.NewLine + "Message: inner", text);
            Assert.Equal(string.Empty, ((Exception)null).GetAllMessagesAndStackTrace());

            StringBuilder sb = new StringBuilder();
            // The last argument says whether the delimiter goes first: false appends a alone, true
            // appends ,b, giving a,b.
            sb.AppendDelimiter("a", ",", false);
            sb.AppendDelimiter("b", ",", true);
            Assert.Equal("a,b", sb.ToString());
        }
    }
}
