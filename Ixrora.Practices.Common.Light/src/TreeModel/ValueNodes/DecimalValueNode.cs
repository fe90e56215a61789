/*
 * Holds an optional decimal, parsing text with Convert.ToDecimal, which follows the current
 * culture's number format.
 */
using System;

namespace Ixrora.Practices.Common.Light.TreeModel.ValueNodes
{
    /// <summary>
    /// Represents a decimal
    /// number ValueNode
    /// </summary>
    [Serializable()]
    public class DecimalValueNode : NullableValueNode<decimal>
    {
        protected override void SetValueFromStringInternal(string value)
        {
            Value = Convert.ToDecimal(value);
        }
    }
}
