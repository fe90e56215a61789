/*
 * A plain list of node identifiers, built empty or from an existing sequence, with all behaviour
 * inherited from CustomList.
 */
using System.Collections.Generic;
using Ixrora.Practices.Common.Light.Collections;

namespace Ixrora.Practices.Common.Light.TreeModel
{
    public class NodeIdentifierCollection : CustomList<INodeIdentifier>
    { 
        #region constructors
        public NodeIdentifierCollection() : base() { }
        public NodeIdentifierCollection(IEnumerable<INodeIdentifier> coll) : base(coll) { }
        #endregion
    }
}
