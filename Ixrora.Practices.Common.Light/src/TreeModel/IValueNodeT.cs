/*
 * Declares the value-changed delegates and a typed value node contract.
 */
#region using

using Ixrora.Practices.Common.Light.Expressions;
#endregion

namespace Ixrora.Practices.Common.Light.TreeModel
{
	public delegate void ValueNodeValueChangedEventHandler(ValueNodeValueChangedEventArguments args);

	public delegate void ValueNodeValueChangedEventHandler<T, CT> (ValueNodeValueChangedEventArguments<T, CT> args) where CT : INode;
	
	/// <summary>
	/// The typed Value and OriginalValue hide the object versions of IValueNode, so implementers
	/// must supply both forms.
	/// </summary>
	public interface IValueNode<T> : IValueNode, IValueWrapper<T>
	{
		new T Value { get; set; }

        new T OriginalValue { get; set; }
	}
}
