/*
 * Tracks one validation context per thread and holds the nodes gathered while it is open. Creating
 * a context makes it the current one, and disposing it clears the current slot.
 */
using System;

namespace Ixrora.Practices.Common.Light.TreeModel
{
    public class NodeValidationContext : IDisposable
    {
        /// <summary>
        /// Because the field is thread-static, each thread sees only the context it created itself.
        /// </summary>
        [ThreadStatic]
        private static NodeValidationContext _current = null;

        public static NodeValidationContext Current
        {
            get { return _current; }
        }



        private Collections.CustomList<INode> _nodes = new Collections.CustomList<INode>();

        public Collections.CustomList<INode> Nodes
        {
            get { return _nodes; }
            
        }

        public NodeValidationContext()
        {
            _current = this;
        }

        

        public void Dispose()
        {
            _current = null;
        }
    }
}
