namespace Ixrora.Practices.Common.Light.TreeModel
{
	using System.Linq;
	using Ixrora.Practices.Common.Light.Collections;
	using Ixrora.Practices.Common.Light.Entities;
	using Ixrora.Practices.Common.Light.Helpers;
	using Ixrora.Practices.Common.Light.Messages;
	using Ixrora.Practices.Common.Light.Reflection;

	/// <summary>
	/// Base node to define generic tree behavior
	/// </summary>
	public interface INode<T> : INode
	{
		/// <summary>
		/// Adds a node into the collection
		/// </summary>
		/// <param name="childNode"></param>
		void AddChildNode(T childNode);

		/// <summary>
		/// Removes the given node from the collection
		/// </summary>
		/// <param name="childNode"></param>
		/// <returns></returns>
		bool RemoveChildNode(T childNode);

		/// <summary>
		/// Gets a child node by the given index.
		/// </summary>
		/// <param name="idx"></param>
		/// <returns></returns>
		T GetChildNodeAt(int idx);

		/// <summary>
		/// Checks if the node has in its collection the given instance
		/// </summary>
		/// <param name="childNode"></param>
		/// <returns></returns>
		bool HasChildNode(T childNode);
    }
}
