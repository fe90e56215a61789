/*
 * Typed value nodes parsing text, tracking changes and writing their values, and the value-node
 * collections.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ixrora.Practices.Common.Light.Expressions;
using Ixrora.Practices.Common.Light.MVC.View;
using Ixrora.Practices.Common.Light.TreeModel;
using Ixrora.Practices.Common.Light.TreeModel.ValueNodes;
using Xunit;

namespace Ixrora.Practices.Tests.CommonLight
{
    /// <summary>
    /// Checks typed value nodes, which turn text into typed values, compare the current value with
    /// an original one to report dirtiness, and raise typed and untyped change events. A node whose
    /// value is itself a node holds that node as its only child. The value-node collections take
    /// values as arrays, comma-separated text or flagged selection lists. WriteValue renders a view
    /// argument either raw for the server or quoted and escaped for client script.
    /// </summary>
    public class ValueNodeTests
    {
        /// <summary>
        /// Builds a node with its parameterless constructor and feeds it text through SetValue, so
        /// parse errors surface from this call.
        /// </summary>
        private static TNode Parsed<TNode>(string text) where TNode : IValueNode, new()
        {
            TNode node = new TNode();
            node.SetValue(text);
            return node;
        }

        [Fact]
        public void SetValue_ParsesTheTextOfEachTypedNode()
        {
            // Text is parsed under en-US, where the comma is the group separator and dates read
            // month first.
            CultureAndStringTests.InCulture("en-US", () =>
            {
                // "ON" parses as true whatever its case, while "yes" is rejected with
                // FormatException.
                Assert.True(Parsed<BooleanValueNode>("ON").Value);
                Assert.False(Parsed<BooleanValueNode>("false").Value);
                Assert.Throws<FormatException>(() => Parsed<BooleanValueNode>("yes"));
                Assert.Equal(new DateTime(2024, 1, 15, 10, 30, 0), Parsed<DateTimeValueNode>("1/15/2024 10:30").Value);
                Assert.Equal(1234.5m, Parsed<DecimalValueNode>("1,234.5").Value);
                Assert.Equal(0.25, Parsed<DoubleValueNode>("0.25").Value);
                Assert.Equal(2.5f, Parsed<SingleValueNode>("2.5").Value);
                Assert.Equal(-1.5f, Parsed<FloatValueNode>("-1.5").Value);
                Assert.Equal((short)1234, Parsed<Int16ValueNode>("1,234").Value);
                // 40000 is above the Int16 maximum of 32767, so parsing throws OverflowException
                // instead of wrapping.
                Assert.Throws<OverflowException>(() => Parsed<Int16ValueNode>("40,000"));
                Assert.Equal(12345, Parsed<Int32ValueNode>("12,345").Value);
                Assert.Equal(1234567890123L, Parsed<Int64ValueNode>("1,234,567,890,123").Value);
                Guid guid = Guid.NewGuid();
                Assert.Equal(guid, Parsed<GuidValueNode>(guid.ToString()).Value);
                Assert.Equal(DayOfWeek.Friday, Parsed<EnumValueNodeBase<DayOfWeek>>("Friday").Value);
                Assert.Equal(new TimeSpan(1, 30, 0), Parsed<TimeSpanTestAttribute>("01:30:00").Value);
            });

            Int32ValueNode cleared = new Int32ValueNode(5);
            // An empty string clears the value instead of failing to parse.
            cleared.SetValue("");
            Assert.False(cleared.HasValue);

            // Whitespace is stored as given but counts as no value, while text with any other
            // character counts.
            StringValueNode blank = Parsed<StringValueNode>("   ");
            Assert.Equal("   ", blank.Value);
            Assert.False(blank.HasValue);
            Assert.True(Parsed<StringValueNode>(" x ").HasValue);

            // Through IValueWrapper<string> the Int32 node takes text and gives it back.
            IValueWrapper<string> wrapper = new Int32ValueNode();
            wrapper.Value = "42";
            Assert.Equal("42", wrapper.Value);
        }

        [Fact]
        public void ValueNode_TracksChangesAgainstItsOriginalValue()
        {
            Int32ValueNode node = new Int32ValueNode(5);
            List<string> changes = new List<string>();
            node.TypedValueChanged += args => changes.Add(args.OldValue + ">" + args.NewValue);
            List<string> untyped = new List<string>();
            ((IValueNode)node).ValueChanged += args => untyped.Add(args.OldValue + ">" + args.NewValue);
            Assert.False(node.IsDirty);

            // From original 5: setting 6 raises 5>6 and makes the node dirty, repeating 6 raises
            // nothing, "5" raises 6>5 and clears dirtiness, and ResetValue empties the value with
            // 5> and makes it dirty again.
            node.Value = 6;
            node.Value = 6;
            Assert.True(node.IsDirty);
            node.SetValue("5");
            Assert.False(node.IsDirty);
            node.ResetValue();
            Assert.True(node.IsDirty);
            Assert.Equal(new[] { "5>6", "6>5", "5>" }, changes);
            Assert.Equal(changes, untyped);

            // With the original set to null the empty value matches it; SetAttributeValue with
            // these flags changes the value without raising a change event.
            node.OriginalValue = null;
            Assert.False(node.IsDirty);
            node.SetAttributeValue(7, false, true);
            Assert.Equal(3, changes.Count);
        }

        [Fact]
        public void ValueNode_AttachesANodeValueAsItsChild()
        {
            NodeBase first = new NodeBase();
            NodeBase second = new NodeBase();
            // Holding a node makes that node a child of the holder.
            ValueNodeBase<NodeBase> holder = new ValueNodeBase<NodeBase>(first);
            Assert.Same(holder, first.ParentNode);
            Assert.False(holder.IsDirty);

            StringValueNode inner = new StringValueNode("a") { OriginalValue = "a" };
            first.AddChildNode(inner);
            // A change inside the held node makes the holder dirty too.
            inner.Value = "b";
            Assert.True(holder.IsDirty);

            // Replacing the value detaches the old node and leaves the new one as the only child,
            // and adding it again throws.
            holder.Value = second;
            Assert.Null(first.ParentNode);
            Assert.Same(second, holder.Single());
            Assert.Throws<InvalidOperationException>(() => holder.AddChildNode(second));
        }

        [Fact]
        public void ValueNodeCollections_SetReadAndChangeTheirValues()
        {
            Int32ValueNodeCollection numbers = new Int32ValueNodeCollection();
            numbers.SetValue(new int?[] { 1, 2, 3 });
            Assert.Equal(new int?[] { 1, 2, 3 }, numbers.ToValueList());
            Assert.Equal(new[] { 1, 2, 3 }, numbers.ToNonNullableValueList());
            Assert.True(numbers.Contains(2));
            Assert.True(numbers.Remove(2));
            Assert.False(numbers.Remove(2));
            Assert.Equal(new int?[] { 1, 3 }, numbers.ToValueList<int?>());

            // Text is split on commas, and string arrays are parsed item by item.
            numbers.SetValue("4,5");
            Assert.Equal(new[] { 4, 5 }, numbers.ToNonNullableValueList());
            numbers.SetValue(new[] { "6", "7" });
            Assert.Equal(new[] { 6, 7 }, numbers.ToNonNullableValueList());
            Assert.True(numbers.IsDirty);

            // Only "true" entries are selected: 7 is false and "maybe|8" is neither, so 7 goes, 6
            // keeps its place and 5 is appended, giving 6, 5.
            numbers.SetValueFromSelectionList(new[] { "true|5", "false|7", "true|6", "maybe|8" });
            Assert.Equal(new[] { 6, 5 }, numbers.ToNonNullableValueList());
            numbers.AddChildValueNode(new[] { "8" });
            // Removing 9, which is absent, is ignored, so only 5 goes.
            numbers.RemoveChildValueNode(new[] { "5", "9" });
            Assert.Equal(new[] { 6, 8 }, numbers.ToNonNullableValueList());

            Int64ValueNodeCollection fresh = new Int64ValueNodeCollection();
            fresh.SetValueFromSelectionList(new[] { "true|9" });
            Assert.Equal(new[] { 9L }, fresh.ToNonNullableValueList());

            // An empty input leaves Value null rather than an empty list, so ToValueList is null
            // and Contains is false.
            numbers.SetValue(new string[0]);
            Assert.Null(numbers.Value);
            Assert.Null(numbers.ToValueList());
            Assert.False(numbers.Contains(6));
            numbers.SetValue(new int?[0]);
            Assert.False(numbers.HasValue);
            // An empty required collection fails validation.
            numbers.IsRequired = true;
            ((NodeBase<NodeBase<Int32ValueNode>>)numbers).NodeId = new NodeIdentifier { Name = "numbers", Label = "Numbers" };
            Assert.False(numbers.Validate());

            StringValueNodeCollection words = new StringValueNodeCollection();
            words.SetValue("a, b");
            // Items are split on commas without trimming, so " b" keeps its space, and empty text
            // gives a null value.
            Assert.Equal(new[] { "a", " b" }, words.ToValueList());
            words.SetValue("");
            Assert.Null(words.Value);

            GuidValueNodeCollection ids = new GuidValueNodeCollection();
            Guid id = Guid.NewGuid();
            ids.SetValue(id.ToString());
            Assert.True(ids.Contains(id));
        }

        [Fact]
        public void WriteValue_WritesServerAndClientSideArguments()
        {
            MVCViewArgument arg = new MVCViewArgument { Name = "Who" };
            StringValueNode node = new StringValueNode(@"O'Brien\x");
            arg.Value = node;

            StringWriter server = new StringWriter();
            // On the server side the third argument adds the "Who=" prefix, and the text is
            // written as is, quote and backslash included.
            arg.Value.WriteValue(arg, server, true, false);
            node.WriteValue(arg, server, false, false);
            Assert.Equal(@"Who=O'Brien\xO'Brien\x", server.ToString());

            StringWriter client = new StringWriter();
            // On the client side each part is a single-quoted string with ' and \ escaped, parts
            // are joined by " + ", and an empty Int32 node writes ''.
            node.WriteValue(arg, client, true, true);
            new Int32ValueNode().WriteValue(arg, client, false, true);
            Assert.Equal(@"'Who=' + 'O\'Brien\\x'''", client.ToString());
        }
    }
}
