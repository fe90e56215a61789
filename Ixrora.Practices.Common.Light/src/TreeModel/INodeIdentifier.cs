namespace Ixrora.Practices.Common.Light.TreeModel
{
  /// <summary>
	/// Describes a contract for node identifier
	/// Describes components that can be identified through node tree
	/// </summary>
	public interface INodeIdentifier
	{
		/// <summary>
		/// Gets a value indicating if this node is marked as hidden
		/// </summary>
		bool IsHidden { get; }
		
		/// <summary>
		/// The label for the node identifier
		/// </summary>
		string Label { get; }
		
		/// <summary>
		/// The name of the node identifier
		/// </summary>
		string Name { get; }
		
		/// <summary>
		/// Reference to the inner node
		/// </summary>
		INode Owner { get; }
		
		/// <summary>
		/// The tip for the node identifier
		/// </summary>
		string Tip { get; }
  }
}
