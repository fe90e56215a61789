/*
 * A tree value node that holds a nullable float, plus a matching collection type.
 */
using System;

namespace Ixrora.Practices.Common.Light.TreeModel.ValueNodes
{
	[Serializable]
    public class FloatValueNode: NullableValueNode<float>
	{
		public FloatValueNode() : base()
		{
		}

		public FloatValueNode(float value) : base(value)
		{
		}

        protected override void SetValueFromStringInternal(string value)
        {
            // float.Parse uses the current culture, so the decimal separator depends on the
            // thread's culture, and text it cannot read throws FormatException.
            Value = float.Parse(value);
        }
    }

	[Serializable]
	public class FloatValueNodeCollection : NullableValueNodeCollectionBase<FloatValueNode, float>
	{
		public FloatValueNodeCollection()
		{
		}
	}    
}
