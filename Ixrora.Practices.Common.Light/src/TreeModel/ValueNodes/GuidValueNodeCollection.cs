/*
 * Collection type for GuidValueNode items that hold Guid values.
 */
using System;

namespace Ixrora.Practices.Common.Light.TreeModel.ValueNodes
{
	[Serializable]
	public class GuidValueNodeCollection : NullableValueNodeCollectionBase<GuidValueNode, Guid>
	{
		public GuidValueNodeCollection()
		{
		}
	}
}
