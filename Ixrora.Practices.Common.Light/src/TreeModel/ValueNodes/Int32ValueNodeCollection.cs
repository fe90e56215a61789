/*
 * A list of optional 32-bit integer nodes, with all behaviour inherited.
 */
using System;

namespace Ixrora.Practices.Common.Light.TreeModel.ValueNodes
{
    public class Int32ValueNodeCollection : NullableValueNodeCollectionBase<Int32ValueNode, Int32>
    {
    }
}
