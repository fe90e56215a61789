/*
 * Nullable Guid value node; string input is parsed by the Guid constructor, which throws
 * FormatException for unrecognised text.
 */
using System;

namespace Ixrora.Practices.Common.Light.TreeModel.ValueNodes
{
	[Serializable]
	public class GuidValueNode : NullableValueNode<Guid>
	{
		public GuidValueNode()
		{
		}

		public GuidValueNode(Guid value)
			: base(value)
		{
		}

		protected override void SetValueFromStringInternal(string value)
		{
			Value = new Guid(value);
		}
	}
}
