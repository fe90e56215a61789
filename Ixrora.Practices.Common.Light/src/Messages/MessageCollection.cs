/*
 * A serializable list of messages, such as a node's validation messages.
 */
using System;
using Ixrora.Practices.Common.Light.Collections;

namespace Ixrora.Practices.Common.Light.Messages
{
    [Serializable]
    public class MessageCollection : CustomList<IMessage>
    {
    }
}
