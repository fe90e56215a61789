/*
 * Holds an optional single-precision number, read from text with Convert.ToSingle under the
 * current culture's number format.
 */
using System;

namespace Ixrora.Practices.Common.Light.TreeModel.ValueNodes
{
    /// <summary>
    /// Represents a single precision decimal point
    /// number ValueNode
    /// </summary>
    [Serializable()]
    public class SingleValueNode : NullableValueNode<float>
    {
        protected override void SetValueFromStringInternal(string value)
        {
            Value = Convert.ToSingle(value);
        }
    }
}
