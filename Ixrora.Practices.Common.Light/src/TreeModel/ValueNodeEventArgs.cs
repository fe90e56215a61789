/*
 * Event data for value nodes comes in two forms: an untyped pair that carries an IValueNode with
 * object values, and a generic pair typed by the value type and the child node type. In both
 * forms, the value-changed arguments add the old and new values beside the node.
 */
using System;

namespace Ixrora.Practices.Common.Light.TreeModel
{
    public class ValueNodeEventArgs : EventArgs {
        private IValueNode _Attribute;
        
        public IValueNode Attribute
        {
            get { return _Attribute; }
            set { _Attribute = value; }
        }
    }

    /// <summary>
    /// The values are held as object, so handlers must cast them to the node's value type.
    /// </summary>
    public class ValueNodeValueChangedEventArguments : ValueNodeEventArgs
    {
        private object _NewValue;

        public object NewValue
        {
            get { return _NewValue; }
            set { _NewValue = value; }
        }
        private object _OldValue;

        public object OldValue
        {
            get { return _OldValue; }
            set { _OldValue = value; }
        }
    }

    public class TestAttributeEventArgs<T,CT> : EventArgs where CT : INode
    {

        private ValueNodeBase<T, CT> _Attribute;

        public ValueNodeBase<T, CT> Attribute
        {
            get { return _Attribute; }
            set { _Attribute = value; }
        }
    }

    public class ValueNodeValueChangedEventArguments<T, CT> : TestAttributeEventArgs<T, CT> where CT : INode
    {
        private T _NewValue;

        public T NewValue
        {
            get { return _NewValue; }
            set { _NewValue = value; }
        }
        private T _OldValue;

        public T OldValue
        {
            get { return _OldValue; }
            set { _OldValue = value; }
        }
    }

    /// <summary>
    /// Uses the node type T as both the value type and the child node type, so T must implement
    /// INode.
    /// </summary>
    public class ValueNodeValueChangedEventArguments<T> : ValueNodeValueChangedEventArguments<T, T> where T : INode
    {

    }
}
