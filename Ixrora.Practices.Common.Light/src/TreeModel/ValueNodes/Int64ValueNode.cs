/*
 * Holds an optional 64-bit integer parsed from text, plus a comparer that matches nodes both by
 * value and by whether a value is set.
 */
using System;
using System.Collections.Generic;

namespace Ixrora.Practices.Common.Light.TreeModel.ValueNodes
{
    [Serializable()]
    public class Int64ValueNode : NullableValueNode<Int64>
    {
        public Int64ValueNode() { }
        public Int64ValueNode(long value) : base(value) { }
        protected override void SetValueFromStringInternal(string value)
        {
            // The current culture's group separators are stripped first, so "1,234" under a
            // comma-grouping culture becomes 1234.
            Value = Convert.ToInt64(value.Replace(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator, ""));
        }
    }


    public class Int64ValueNodeComparer : IEqualityComparer<Int64ValueNode>
    {
        #region IEqualityComparer<Int64ValueNode> Members

        public bool Equals(Int64ValueNode x, Int64ValueNode y)
        {
            // Any null argument gives false, and this is checked before the same-reference test.
            if (ReferenceEquals(x, null) || ReferenceEquals(y, null))
                return false;

            if (ReferenceEquals(x, y)) return true;

            long? valX = x.Value;
            long? valY = y.Value;

            // Comparing both the default value and HasValue keeps an empty node apart from one
            // holding 0.
            return valX.GetValueOrDefault() == valY.GetValueOrDefault() && valX.HasValue == valY.HasValue;
        }

        public int GetHashCode(Int64ValueNode obj)
        {
            return obj.GetHashCode();
        }

        #endregion
    }
}
