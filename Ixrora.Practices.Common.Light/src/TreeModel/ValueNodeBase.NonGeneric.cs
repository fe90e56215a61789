/*
 * Non-generic value node base that fixes the value type to object and the child type to INode; its
 * constructors take no argument, a parent node or an initial value, and each passes it to the
 * matching generic base constructor.
 */
using System;

namespace Ixrora.Practices.Common.Light.TreeModel
{
    /// <summary>
    /// Represents the base class for <see cref="IValueNode"/> derived classes
    /// </summary>
    [Serializable]
    public class ValueNodeBase : ValueNodeBase<object, INode>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ValueNodeBase"/> class.
        /// </summary>
        public ValueNodeBase() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ValueNodeBase"/> class.
        /// </summary>
        /// <param name="parentNode">the parent <see cref="INode"/></param>
        public ValueNodeBase(INode parentNode) : base(parentNode) { }

        public ValueNodeBase(object value) : base(value) { }
    }
}
