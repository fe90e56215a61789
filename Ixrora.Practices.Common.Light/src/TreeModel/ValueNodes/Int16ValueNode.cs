/*
 * A tree value node that holds a nullable short, plus a matching collection type.
 */
using System;
using System.Globalization;

namespace Ixrora.Practices.Common.Light.TreeModel.ValueNodes
{
    [Serializable]
    public class Int16ValueNode : NullableValueNode<short>
    {
        public Int16ValueNode()
        {
        }

        public Int16ValueNode(short value)
            : base(value)
        {
        }

        protected override void SetValueFromStringInternal(string value)
        {
            // Group separators are stripped before conversion. For example, with a "," separator,
            // "1,234" becomes "1234" and then 1234. Values outside -32768..32767 throw
            // OverflowException.
            Value = Convert.ToInt16(value.Replace(CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator, ""));
        }
    }

    public class Int16ValueNodeCollection : NullableValueNodeCollectionBase<Int16ValueNode,short>
    {
		public Int16ValueNodeCollection()
		{
		}
    }

}
