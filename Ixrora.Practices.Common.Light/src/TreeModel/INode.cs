/*
 * Defines the contract for a tree node that can be navigated, edited and validated. A node reaches
 * its parent through ParentNode, its children through ChildNodes and the child accessors, and the
 * top of the tree through Root. Validate runs the checks and records failures through
 * AddValidationMessage. IsValid, WasValid, HasValidationErrors and ValidationMessages then report
 * the outcome. Each node is paired with an INodeIdentifier that supplies its name, label and tip.
 */
#region using

using System.Collections.Generic;
using Ixrora.Practices.Common.Light.Messages;
#endregion

namespace Ixrora.Practices.Common.Light.TreeModel
{
	/// <summary>
	/// Node interface defines a contract to be fulfilled by node instances.
	/// The main idea about each other is to implement a basic tree structure
	/// </summary>
	public interface INode
	{
		/// <summary>
		/// A read-only sequence; children change only through AddChildNode, RemoveChildNode and
		/// ClearChildNodes. The interface does not enforce that HasChildNodes, ChildNodesCount and
		/// GetChildNodeAt agree with this sequence, nor that adding a child sets its ParentNode, so
		/// implementations must keep these consistent.
		/// </summary>
		IEnumerable<INode> ChildNodes { get; }

		/// <summary>
		/// Gets the value indicating if node is marked dirty.
		/// If node is dirty its validation shouldn't be skipped
		/// </summary>
		bool IsDirty { get; }

		/// <summary>
		/// Gets or sets a value indicating if node is enabled
		/// </summary>
		bool IsEnabled { get; set; }

		/// <summary>
		/// Gets or sets a value indicating if node is visible
		/// </summary>
		bool IsVisible { get; set; }

		/// <summary>
		/// Gets a value indicating if the node has child nodes
		/// </summary>
		bool HasChildNodes { get; }

		/// <summary>
		/// Gets the node identifier as a reference to its node type
		/// </summary>
		INodeIdentifier NodeId { get; }

		/// <summary>
		/// Gets or sets the value with the parent node
		/// </summary>
		INode ParentNode { get; set; }

		/// <summary>
		/// Gets the total count of child nodes
		/// </summary>
		int ChildNodesCount { get; }

		/// <summary>
		/// Gets the root node of the tree. If the node its a root, returns itself
		/// </summary>
		INode Root { get; }

		/// <summary>
		/// Checks if node contains the given child node
		/// </summary>
		/// <param name="childNode"></param>
		/// <returns></returns>
		bool HasChildNode(INode childNode);

		/// <summary>
		/// Appends a child node to current one
		/// </summary>
		/// <param name="childNode"></param>
		void AddChildNode(INode childNode);

		/// <summary>
		/// Gets a child node at given index
		/// </summary>
		/// <param name="idx"></param>
		/// <returns></returns>
		INode GetChildNodeAt(int idx);

		/// <summary>
		/// Removes the given node from the child nodes collection
		/// </summary>
		/// <param name="childNode"></param>
		/// <returns></returns>
		bool RemoveChildNode(INode childNode);

		/// <summary>
		/// Removes all the child nodes from the node
		/// </summary>
		void ClearChildNodes();
		
		/// <summary>
		/// Gets a boolean value indicating if all the node tree is valid
		/// </summary>
		bool IsValid { get; }

		/// <summary>
		/// Indicates if the node tree was valid
		/// </summary>
		bool WasValid { get; }

		/// <summary>
		/// Gets the validation messages collection with all the extra error messages validating the node
		/// </summary>
		IEnumerable<IMessage> ValidationMessages { get; }

		/// <summary>
		/// Generic method that performs the base validation. This implementation would execute some standard
		/// validations regarding to required fields and those validations related to DataType. Other validations implementations could be added
		/// to the ValidationMessages collection.
		/// </summary>
		/// <returns></returns>
		bool Validate();

		/// <summary>
		/// Appends a validation message to internal collection
		/// </summary>
		/// <param name="msg"></param>
		void AddValidationMessage(IMessage msg);

		/// <summary>
		/// Indicates if current node (Recursive) has validation messages
		/// </summary>
		bool HasValidationErrors { get; }
	}
}
