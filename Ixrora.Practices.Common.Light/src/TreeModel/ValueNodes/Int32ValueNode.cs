/*
 * Holds an optional 32-bit integer, parsed from text after the current culture's group separators
 * are removed, so "12,345" reads as 12345 in a comma-grouping culture.
 */
using System;

namespace Ixrora.Practices.Common.Light.TreeModel.ValueNodes
{
    [Serializable()]
    public class Int32ValueNode : NullableValueNode<Int32>
    {
        public Int32ValueNode() { }
        public Int32ValueNode(int value) : base(value) { }
        protected override void SetValueFromStringInternal(string value)
        {
            Value = Convert.ToInt32(value.Replace(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator, ""));
        }
    }
}
