/*
 * A tree value node that holds a nullable bool and is set from text.
 */
using System;

namespace Ixrora.Practices.Common.Light.TreeModel.ValueNodes
{
	[Serializable]
    public class BooleanValueNode : NullableValueNode<bool>
    {
        protected override void SetValueFromStringInternal(string value)
        {
            // "on" in any letter case gives true. Other text goes to Convert.ToBoolean, which
            // accepts "true" or "false" and throws FormatException for anything else.
            if (value.ToLower().Equals("on"))
                Value = true;
            else
                Value = Convert.ToBoolean(value);
        }
    }
}
