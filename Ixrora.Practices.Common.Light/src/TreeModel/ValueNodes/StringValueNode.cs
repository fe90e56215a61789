/*
 * Holds an optional string, stored exactly as given.
 */
using System;

namespace Ixrora.Practices.Common.Light.TreeModel.ValueNodes
{
    [Serializable()]
    public class StringValueNode : PrimitiveValueNodeBase<string>
    {
        public StringValueNode() { }
        public StringValueNode(string value) : base(value) { }

        protected override void SetValueFromStringInternal(string value)
        {
            Value = value;
        }


        /// <summary>
        /// Counts as empty when the text is null, empty or only whitespace, so "  " reports no
        /// value even though it is stored.
        /// </summary>
        public override bool HasValue
        {
            get
            {
                return base.HasValue
                    && !string.IsNullOrEmpty(base.Value)
                    && base.Value.Trim().Length != 0;
            }
        }
    }
}
