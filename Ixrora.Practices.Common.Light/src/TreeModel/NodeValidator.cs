/*
 * Typed base for node validators: Validate passes straight to the abstract OnValidate, and the
 * explicit INodeValidator implementation casts the incoming INode to T, so a caller holding only
 * an INode can still use the validator.
 */
using System;

namespace Ixrora.Practices.Common.Light.TreeModel
{
    /// <summary>
    /// Represents the base class for <see cref="INode"/> validation classes
    /// </summary>
    [Serializable]
    public abstract class NodeValidator<T> : INodeValidator
        where T : INode
    {
        /// <summary>
        /// Called when <see cref="Validate"/> is called.
        /// Override this method in a subclass to perform validation on  the node.
        /// </summary>
        /// <param name="node">the <see cref="INode"/> reference to validate</param>
        /// <returns></returns>
        protected abstract bool OnValidate(T node);

        /// <summary>
        /// Validates the specified node
        /// </summary>
        /// <param name="node">the <see cref="INode"/> to validate</param>
        public virtual bool Validate(T node)
        {
            return OnValidate(node);
        }

        bool INodeValidator.Validate(INode node)
        {
            // A node that is not a T throws InvalidCastException here.
            return Validate((T)node);
        }
    }
}
