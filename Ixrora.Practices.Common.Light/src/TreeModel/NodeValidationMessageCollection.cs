/*
 * A serializable list of node validation messages, the owner of each message it holds.
 */
using System;
using Ixrora.Practices.Common.Light.Collections;

namespace Ixrora.Practices.Common.Light.TreeModel
{
    [Serializable]
    public class NodeValidationMessageCollection : CustomList<NodeValidationMessage>
    {
    }
}
