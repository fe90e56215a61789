namespace Ixrora.Practices.Common.Light.TreeModel
{
    /// <summary>
    /// Represents the base class for <see cref="IValueNode"/> derived classes that
    /// have one or more <see cref="INode"/> references to other objects (property).
    /// </summary>
    /// <typeparam name="T">the type of the value the <see cref="IValueNode"/> represents</typeparam>
    /// <typeparam name="CT">the type of the child objects</typeparam>
    public class NodeValueNodeBase<T, CT> : ValueNodeBase<T, CT>
        where T : INode
        where CT : INode
    {
    }
}
