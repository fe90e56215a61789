namespace Ixrora.Practices.Common.Light.TreeModel
{
    /// <summary>
    /// Represents the base class for <see cref="INode"/> derived classes
    /// </summary>
    [System.Serializable]
    public class NodeBase : NodeBase<INode>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NodeBase"/> class.
        /// </summary>
        public NodeBase() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="NodeBase"/> class.
        /// </summary>
        /// <param name="parentNode">The parent node.</param>
        public NodeBase(INode parentNode) : base(parentNode) { }
    }
}
