/*
 * Extends the tree node contract with a value held as object, for nodes whose content is data such
 * as an amount or a percentage. Callers assign Value directly, or pass text to SetValue for
 * parsing. HasValue tells whether a value was set, and ValueChanged reports changes. IsRequired
 * switches validation, and DefaultValue gives the value for the node's type.
 */
#region using

#endregion

namespace Ixrora.Practices.Common.Light.TreeModel
{
	/// <summary>
	/// Node value implementation
	/// Node value represents a node that contains any kind of value inside such as Client, Amount, Percentage,
	/// etc
	/// </summary>
	public interface IValueNode : INode
	{
		/// <summary>
		/// Event to be raised when the value changes.
		/// </summary>
		event ValueNodeValueChangedEventHandler ValueChanged;
		
		/// <summary>
		/// Gets a value indicating if the node value can be set using dynamic code from any Dynamic code generator.
		/// With this value we can create a introspection of the type of the node valie as reference to the
		/// appropriate node identifier class. This would be helpful when node identifier is created.
		/// </summary>
		bool CreateDynamicNodeIdentifierOnValue { get; }
		
		/// <summary>
		/// Gets the default value for the current node value type
		/// </summary>
		object DefaultValue { get; }
		
		/// <summary>
		/// Gets a value indicating if inner value variable is has been previously set
		/// </summary>
		bool HasValue { get; }
		
		/// <summary>
		/// Indicates if the node value is required. When node value is required it performs a different
		/// validation proecess.
		/// </summary>
		bool IsRequired { get; set; }
		
		/// <summary>
		/// Gets/sets the value variable
		/// </summary>
		object Value { get; set; }
		
		/// <summary>
		/// Facility to receive a plain string value and to perform a parse o its each type in
		/// order to set the inner property
		/// </summary>
		/// <param name="value"></param>
		void SetValue(string value);

        /// <summary>
        /// A separate read-write slot beside Value; the contract does not say when it is set, so
        /// each implementation decides whether assigning Value affects it.
        /// </summary>
        object OriginalValue { get; set; }
  }
}
