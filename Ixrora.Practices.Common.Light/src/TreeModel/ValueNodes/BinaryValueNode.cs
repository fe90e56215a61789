using System;

namespace Ixrora.Practices.Common.Light.TreeModel.ValueNodes
{
    /// <summary>
    /// Represents a binary data ValueNode
    /// </summary>
    [Serializable()]
    public class BinaryValueNode : ValueNodeBase<byte[]>
    {
 
    }
}
