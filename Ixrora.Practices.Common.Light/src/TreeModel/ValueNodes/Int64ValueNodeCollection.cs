/*
 * A list of optional 64-bit integer nodes, with all behaviour inherited.
 */
using System;

namespace Ixrora.Practices.Common.Light.TreeModel.ValueNodes
{
    [Serializable()]
    public class Int64ValueNodeCollection : NullableValueNodeCollectionBase<Int64ValueNode, Int64>
    {

    }
}
