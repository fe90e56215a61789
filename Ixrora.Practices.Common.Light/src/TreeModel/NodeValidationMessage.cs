/*
 * A validation message attached to a tree node. It carries a type, text, a required unique
 * identifier and the collection that owns it; the owner link is set from outside and not kept in
 * sync here.
 */
using Ixrora.Practices.Common.Light.Messages;
using System;

namespace Ixrora.Practices.Common.Light.TreeModel
{
	[Serializable]
    public class NodeValidationMessage : IMessage
    {
        private MessageType _messageType;
        private NodeValidationMessageCollection _owner;
        private string _text;
        private string _uniqueId;

        public NodeValidationMessage(string uniqueIdentifier)
        {
            // A null identifier is rejected, but an empty string is accepted.
            if (uniqueIdentifier == null)
                throw new ArgumentNullException("uniqueIdentifier");

            UniqueId = uniqueIdentifier;
        }

        /// <summary>
        /// Construction through this parameterless constructor leaves UniqueId null, which the
        /// public constructor does not allow.
        /// </summary>
        private NodeValidationMessage()
        {
        }

        public MessageType MessageType
        {
            get { return _messageType; }
            set { _messageType = value; }
        }

        public NodeValidationMessageCollection Owner
        {
            get { return _owner; }
            set { _owner = value; }
        }

        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        public string UniqueId
        {
            get { return _uniqueId; }
            set { _uniqueId = value; }
        }
    }
}
