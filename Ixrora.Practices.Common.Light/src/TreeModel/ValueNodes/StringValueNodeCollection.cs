/*
 * A list of string nodes, filled from comma-separated text with each piece stored untrimmed.
 */
using System;

namespace Ixrora.Practices.Common.Light.TreeModel.ValueNodes
{
    public class StringValueNodeCollection : PrimitiveValueNodeCollectionBase<StringValueNode, string>
    {
        protected override void SetValueFromStringInternal(string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                if (Value == null) Value = new NodeBase<StringValueNode>(); else Value.ClearChildNodes();

                // Splitting "a, b" yields "a" and " b". A whitespace-only piece still becomes a
                // child node, though that child reports no value. Empty text sets Value to null.
                string[] strValueList = value.Split(new char[] { ',' });
                foreach (string strValue in strValueList)
                {
                    StringValueNode valueNode = new StringValueNode();
                    valueNode.SetValue(strValue);
                    Value.AddChildNode(valueNode);
                }
            }
            else
                Value = null;
        }
    }
}
