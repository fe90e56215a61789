/*
 * Paging a query or a list, keeping the total in step, and rules enabled by a caller's expression.
 */
using System.Collections.Generic;
using System.Linq;
using Ixrora.Practices.Common.Light.Entities;
using Ixrora.Practices.Common.Light.Expressions;
using Ixrora.Practices.Common.Light.Expressions.Validation;
using Xunit;

namespace Ixrora.Practices.Tests.CommonLight
{
    /// <summary>
    /// Exercises paging, which slices a query or a list into one page while remembering the size of
    /// the whole source, and rules that an enable expression can switch off. Both source kinds are
    /// paged the same way. The page keeps TotalCount in step as its own items are added or removed,
    /// until RemoveAll leaves the total unknown. Each FailingRule counts its own checks, which
    /// shows that Evaluate reaches EvaluateIternal only while the rule is enabled.
    /// </summary>
    public class PagingAndRulesTests
    {
        [Fact]
        public void ToPagedList_TakesTheRequestedPageOfAQueryAndOfAList()
        {
            List<int> items = Enumerable.Range(1, 35).ToList();

            // Page 2 of size 10 skips 20 of the 35 items and takes 21 to 30, with items both
            // before and after it, so both neighbour flags are set for the queryable and the list
            // overload alike.
            foreach (PagedList<int> page in new[] { items.AsQueryable().ToPagedList(2, 10), items.ToPagedList(2, 10) })
            {
                Assert.Equal(Enumerable.Range(21, 10), page);
                Assert.Equal(35, page.TotalCount);
                Assert.True(page.IsPreviousPage);
                Assert.True(page.IsNextPage);
            }

            // With no size given, page 3 yields 31 to 35, so 30 items are skipped and nothing
            // follows; page 0 has nothing before it.
            PagedList<int> last = items.AsQueryable().ToPagedList(3);
            Assert.Equal(new[] { 31, 32, 33, 34, 35 }, last);
            Assert.False(last.IsNextPage);
            Assert.False(items.ToPagedList(0).IsPreviousPage);
        }

        [Fact]
        public void PagedList_KeepsTheTotalInStepAndDropsItOnRemoveAll()
        {
            PagedList<int> page = Enumerable.Range(1, 35).ToList().ToPagedList(0, 10);

            // Starting from a total of 35, one Add and a two-item AddRange raise it to 38.
            page.Add(100);
            page.AddRange(new[] { 101, 102 });
            Assert.Equal(38, page.TotalCount);

            page.Remove(100);
            // Removing a value that is not on the page leaves the total alone, so only Remove(100)
            // and RemoveAt(0) count: 38 minus 2 is 36.
            page.Remove(999);
            page.RemoveAt(0);
            Assert.Equal(36, page.TotalCount);

            // RemoveAll sets the total to null, and with the total unknown IsNextPage reads false;
            // a list built with no total keeps it null when items are added.
            page.RemoveAll(i => i > 100);
            Assert.Null(page.TotalCount);
            Assert.False(page.IsNextPage);

            PagedList<int> unknown = new PagedList<int>();
            unknown.Add(1);
            Assert.Null(unknown.TotalCount);
        }

        [Fact]
        public void RuleBase_RunsItsCheckOnlyWhileEnabled()
        {
            ValidationRuleCollection rules = new ValidationRuleCollection
            {
                new FailingRule(),
                new FailingRule { Enabled = new FixedExpression(true) },
                new FailingRule { Enabled = new FixedExpression(false) }
            };

            // A rule with no Enabled expression runs like an enabled one, while a disabled rule
            // reports true without running its check, as the Checks counts of 1, 1 and 0 confirm.
            Assert.Equal(new[] { false, false, true }, rules.Select(rule => rule.Evaluate()));
            Assert.Equal(new[] { 1, 1, 0 }, rules.Cast<FailingRule>().Select(rule => rule.Checks));
        }

        private class FixedExpression : BooleanExpressionBase
        {
            private readonly bool _value;

            public FixedExpression(bool value)
            {
                _value = value;
            }

            public override bool Evaluate()
            {
                return _value;
            }
        }

        private class FailingRule : ValidationRuleBase
        {
            public int Checks;

            protected override bool EvaluateIternal()
            {
                Checks++;
                return false;
            }
        }
    }
}
