/*
 * Holds an optional date and time. Null or empty text clears the value, and any other text is read
 * by Convert.ToDateTime in the current culture.
 */
using System;

namespace Ixrora.Practices.Common.Light.TreeModel.ValueNodes
{
    /// <summary>
    /// Represents a Datetime ValueNode
    /// </summary>
    [Serializable()]
    public class DateTimeValueNode : NullableValueNode<DateTime>
    {
        protected override void SetValueFromStringInternal(string value)
        {
            if (!string.IsNullOrEmpty(value))
                Value = Convert.ToDateTime(value);
            else
                this.ClearValue();
        }
    }
}
