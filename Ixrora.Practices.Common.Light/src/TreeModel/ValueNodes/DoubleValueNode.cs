using System;

namespace Ixrora.Practices.Common.Light.TreeModel.ValueNodes
{
	/// <summary>
	/// Represents an <see cref="INode"/> that wraps a Double value
	/// </summary>
	public class DoubleValueNode : NullableValueNode<Double>
	{
		protected override void SetValueFromStringInternal(string value)
		{
			Value = Convert.ToDouble(value);
		}
	}
}
