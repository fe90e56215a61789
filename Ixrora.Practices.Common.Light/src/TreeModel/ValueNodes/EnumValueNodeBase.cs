/*
 * Holds an optional enum value parsed by Enum.Parse, which accepts a member name or its numeric
 * text and is case-sensitive.
 */
using System;

namespace Ixrora.Practices.Common.Light.TreeModel.ValueNodes
{
    [Serializable()]
    public class EnumValueNodeBase<T> : NullableValueNode<T> where T : struct
    {
        public EnumValueNodeBase() { }
        public EnumValueNodeBase(T value) : base(value) { }
        protected override void SetValueFromStringInternal(string value)
        {
            Value = (T)Enum.Parse(typeof(T), value);
        }
    }
}
