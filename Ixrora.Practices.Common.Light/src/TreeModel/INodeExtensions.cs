/*
 * Extension helpers that navigate and maintain trees of INode objects linked through ChildNodes
 * and ParentNode. Downward lookups match children by NodeId.Name, either along a dotted name path
 * or along the identifier chain of a NodeQualifiedIdentifier, which GetFullName builds by walking
 * ParentNode links up to the top. The upward helpers (GetFirstParentOfType, IsChildOf,
 * IsReallyEnabled, GetRoot, GetFullName) rely on correct ParentNode links, which NormalizeTree
 * restores from the child lists. Every GetChildNodes overload ends in one depth-first collector
 * that filters by type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Ixrora.Practices.Common.Light.TreeModel
{
    /// <summary>
    /// Provides extensions to <see cref="INode"/> instances.
    /// </summary>
    public static class INodeExtensions
    {
        /// <summary>
        /// Creates the node identifier for the specified node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="parent">The parent node.</param>
        /// <returns></returns>
        public static INodeIdentifier CreateNodeIdentifier(this INode node, INode parent)
        {
            INodeIdentifier nameId = null;

            // Children of a value node that asks for it get a hidden identifier whose name and
            // label are read from the parent's own id each time, so they follow later renames and
            // NodeQualifiedIdentifier.ToString skips them.
            if (parent is IValueNode && ((IValueNode)parent).CreateDynamicNodeIdentifierOnValue)
            {
                DynamicNodeIdentifier id = new DynamicNodeIdentifier();
                id.IsHidden = true;
                id.NameMethod = () => parent.NodeId.Name;
                id.LabelMethod = () => parent.NodeId.Label;
                id.Owner = node;
                nameId = id;
            }
            else if (parent is INodeCollection<INode>)
            {
                DynamicNodeIdentifier id = new DynamicNodeIdentifier();
                // Collection items are named by their position when the name is read: an IndexOf
                // result of 2 gives "#2", so the name changes when items move.
                id.NameMethod = () => $"#{((INodeCollection<INode>)parent).IndexOf(node)}";
                id.Owner = node;
                nameId = id;
            }
            else
            {
                // Any other parent yields a visible plain identifier; its name is not set here.
                nameId = new NodeIdentifier() { IsHidden = false, Owner = node };
            }

            return (nameId);
        }

        /// <summary>
        /// Gets the child <see cref="INode"/> with the specified name.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        public static INode GetChildNode(this INode node, string name)
        {
            INode childNode = null;

            // A node without children yields null for any name.
            if (node.HasChildNodes)
            {
                // criteria might be Container.PropertyName

                if (name.IndexOf('.') > -1)
                {
                    // Dotted paths go down one level per segment: "Address.Street" first finds the
                    // child Address, then looks for Street under it, and a missing segment yields
                    // null.
                    string currentName = name.Split('.').First();
                    // Drops the first segment and its dot, so "a.b.c" continues as "b.c".
                    name = name.Substring(currentName.Length + 1);
                    var containerNode = GetChildNode(node, currentName);
                    if (containerNode != null)
                        childNode = GetChildNode(containerNode, name);
                }
                else
                {
                    // Names must match exactly, including case; when two children share a name,
                    // the first in order wins.
                    childNode = node.ChildNodes
                                  .FirstOrDefault(inNode => inNode.NodeId.Name.Equals(name));
                }
            }
            return (childNode);
        }

        /// <summary>
        /// Gets the child <see cref="INode"/> with the specified id.
        /// </summary>
        /// <param name="currentNode">The current node.</param>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        public static INode GetChildNode(this INode currentNode, INodeIdentifier id)
        {
            INode childNode = null;

            // Looks only at direct children and compares names only; no other identifier property
            // is checked.
            if (currentNode.HasChildNodes)
                childNode = currentNode.ChildNodes.FirstOrDefault(inNode => inNode.NodeId.Name.Equals(id.Name));

            return (childNode);
        }

        /// <summary>
        /// Gets the child <see cref="INode"/> with the specified Id.
        /// </summary>
        /// <param name="currentNode">The current node.</param>
        /// <param name="id">The Id.</param>
        /// <returns></returns>
        public static INode GetChildNode(this INode currentNode, NodeQualifiedIdentifier id)
        {
            int idIndex = 0;

            // A chain that GetFullName built from this node starts with the node's own id, which
            // is skipped; Ids must not be empty, or First throws.
            if (id.Ids.First().Owner == currentNode)
                idIndex = 1;

            // Moves down one level per remaining id; the loop also stops when a lookup returns
            // null or the node reached has no children, and the node reached at that point is
            // returned.
            while (idIndex < id.Ids.Count && currentNode != null && currentNode.HasChildNodes)
            {
                currentNode = currentNode.GetChildNode(id.Ids[idIndex]);

                idIndex++;
            }

            return (currentNode);
        }

        /// <summary>
        /// Gets all child nodes recursively.
        /// </summary>
        /// <param name="currentNode">The current node.</param>
        /// <returns></returns>
		public static IList<INode> GetChildNodes(this INode currentNode)
		{
			// Defaults to a recursive search, as do the other overloads that take no recursive
			// flag.
			return GetChildNodes(currentNode, true);
		}

        /// <summary>
        /// Gets all child nodes.
        /// </summary>
        /// <param name="currentNode">The current node.</param>
        /// <param name="recursive">if set to <c>true</c> [recursive].</param>
        /// <returns></returns>
		public static IList<INode> GetChildNodes(this INode currentNode, bool recursive)
		{
			return GetChildNodes<INode>(currentNode, recursive);
		}

        /// <summary>
        /// Gets all child nodes of the specified type.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="currentNode">The current node.</param>
        /// <returns></returns>		
		public static IList<T> GetChildNodes<T>(this INode currentNode)
			where T : INode
		{
			return GetChildNodes<T>(currentNode, true);
		}

        /// <summary>
		/// Gets all child nodes of the type T recursivly.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="currentNode">The current node.</param>
		/// <param name="recursive"></param>
		/// <returns></returns>
	    public static IList<T> GetChildNodes<T>(this INode currentNode, bool recursive)
			where T : INode
	    {
            return GetChildNodes<T>(currentNode, recursive, null);
	    }

        /// <summary>
		/// Gets all child nodes of the type T recursivly.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="currentNode">The current node.</param>
		/// <param name="recursive"></param>
		/// <param name="predicate">An optional predicate to filter the result set</param>
		/// <returns></returns>
		public static IList<T> GetChildNodes<T>(this INode currentNode, bool recursive, Func<T, bool> predicate)
			where T : INode
		{
			// The type filter runs first, so the Cast cannot fail; the optional predicate is then
			// applied to the typed list.
			List<T> childNodes = GetChildNodes(currentNode, typeof(T), recursive).Cast<T>().ToList();
            if (predicate != null)
                childNodes = childNodes.Where(predicate).ToList();

            return childNodes;
		}

        /// <summary>
        /// Gets all child nodes of the specified type.
        /// </summary>
        /// <param name="currentNode">The current node.</param>
        /// <param name="childNodesType">The type of child node to retrieve.</param>
        /// <param name="recursive">True to search recursively, false for a flat list.</param>
        /// <returns></returns>
		public static IList<INode> GetChildNodes(this INode currentNode, Type childNodesType, bool recursive)
		{
			var nodes = new List<INode>();

			GetChildNodesRecursive(currentNode, childNodesType, nodes, recursive);

			return (nodes);
		}

        /// <summary>
        /// Gets the first parent of the given type.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="node">The node.</param>
        /// <returns></returns>
		public static T GetFirstParentOfType<T>(this INode node)
			where T : class, INode
		{
			// Defaults to leaving the node itself out of the search.
			return GetFirstParentOfType<T>(node, false);
		}

        /// <summary>
        /// Gets the first parent of the given type.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="node">The node.</param>
        /// <param name="includeCurrentNode">if set to <c>true</c> [include current node].</param>
        /// <returns></returns>
		public static T GetFirstParentOfType<T>(this INode node, bool includeCurrentNode)
			where T : class, INode
		{
			return GetFirstParentOfType<T>(node, includeCurrentNode, null);			
		}

        /// <summary>
        /// Gets the first parent of the given type.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="node">The node.</param>
        /// <param name="includeCurrentNode">if set to <c>true</c> [include current node].</param>
        /// <param name="predicate">The predicate.</param>
        /// <returns></returns>
		public static T GetFirstParentOfType<T>(this INode node, bool includeCurrentNode, Predicate<T> predicate)
			where T : class, INode
		{
			if (node == null)
			{
				throw new ArgumentNullException("node");
			}

		    var currentNode = node;

		    // The node itself is returned only when includeCurrentNode is set, the node is a T and
		    // it passes the predicate; otherwise the search starts at its parent.
		    if(!includeCurrentNode || 
                (currentNode as T == null) || 
                (predicate != null && !predicate((T)currentNode)))
            {
                currentNode = node.ParentNode;

                // Stops at the first ancestor that is a T and passes the predicate; reaching the
                // top leaves null, which the final as-cast returns.
                while (currentNode != null)
                {
                    if ((currentNode as T != null) && (predicate == null || predicate((T)currentNode)))
                    {
                        break;
                    }

                    currentNode = currentNode.ParentNode;
                }
            }

		    return currentNode as T;
		}

        /// <summary>
        /// Gets the full tree node name of the specified node.
        /// </summary>
        /// <param name="node">The child node.</param>
        /// <returns></returns>
		public static NodeQualifiedIdentifier GetFullName(this INode node)
		{
			if (node == null)
			{
				throw new ArgumentNullException("node");
			}

			// combine all names of parents reversed and built a list of names
			var names = new List<INodeIdentifier>();

			// Collects ids from the node up to the top, then reverses them, so a Field under a
			// Group under a root R gives [R, Group, Field]; a node without a NodeId throws.
			while (node != null)
			{
				if (node.NodeId == null)
				{
					throw new InvalidOperationException(string.Format("The node \"{0}\" does not have an Id!", node));
				}

				names.Add(node.NodeId);
				node = node.ParentNode;
			}

			names.Reverse();
			
			return new NodeQualifiedIdentifier(names);
		}

        /// <summary>
        /// Gets declared string value the display name of the the predicated INodeType.Displayname
        /// </summary>
        /// <param name="INodeType"></param>
        /// <returns></returns>
		public static string GetLabel(Type INodeType)
		{
			// Throws IndexOutOfRangeException when the type has no DisplayNameAttribute, because
			// the attribute array is then empty.
			return ((DisplayNameAttribute)Attribute.GetCustomAttributes(INodeType, typeof(DisplayNameAttribute))[0]).DisplayName;
		}

        /// <summary>
		/// Gets the root node of the given node.
		/// </summary>
		/// <param name="node">The node.</param>
		/// <returns></returns>
	    public static INode GetRoot(this INode node)
		{
			INode root = null;
			// A node with no parent gets null, not itself.
			INode parent = node.ParentNode;

			if (parent != null)
			{
				// Climbs to the topmost node, taking a non-null Root of an intermediate node as a
				// shortcut. Example: for C under B under A with B.Root null, parent moves from B
				// to A, whose ParentNode is null, so A is returned.
				while (parent != null
					&& root == null
					&& parent.ParentNode != null)
				{
					if (parent.Root != null)
						root = parent.Root;
					else
						parent = parent.ParentNode;
				}

				if (root == null)
					root = parent;

				if (root == null)
					throw new InvalidOperationException(string.Format("Node \"{0}\" does not have an TestDefinition!", node));
			}

			return root;
		}

        /// <summary>
        /// Determines whether the node has any children of the specified type.
        /// </summary>
        /// <param name="currentNode">The current node.</param>
        /// <param name="childNodeType">Type of the child node.</param>
        /// <param name="recursive">if set to <c>true</c> [recursive].</param>
        /// <returns></returns>
		public static bool HasChildNodeOfType(this INode currentNode, Type childNodeType, bool recursive)
		{
			// Builds the whole list of matches only to test whether it is empty.
			return GetChildNodes(currentNode, childNodeType, recursive).Count > 0;
		}

        /// <summary>
        /// Hides the invisible attributes properties.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="props">The props.</param>
		public static void HideInvisibleAttributesProperties(this INode node, PropertyDescriptorCollection props)
		{
			if(node.HasChildNodes)
			{
                foreach(INode child in node.ChildNodes)
                {
                    // Only direct children are checked; the property removed is the one named like
                    // the invisible child, so props must be a writable collection.
                    if(!child.IsVisible)
                    {
                        PropertyDescriptor pd = props[child.NodeId.Name];
                        if (pd != null)
                            props.Remove(pd);
                    }
                }
			}
		}

        /// <summary>
        /// Determines whether the provided <see cref="INode"/> reference is part of a hierarchy of type T.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="node">The node.</param>
        /// <returns></returns>
		public static bool IsChildOf<T>(this INode node)
			where T : class, INode
		{
			return IsChildOf<T>(node, false);
		}

        /// <summary>
        /// Determines whether the provided <see cref="INode"/> reference is part of a hierarchy of type T.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="node">The node.</param>
        /// <param name="includeCurrentNode">if set to <c>true</c> [include current node].</param>
        /// <returns></returns>
		public static bool IsChildOf<T>(this INode node, bool includeCurrentNode)
			where T : class, INode
		{
			return IsChildOf<T>(node, includeCurrentNode, null);
		}

        /// <summary>
        /// Determines whether the node is in a hierarchy of type T matching the optional predicate.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="node">The node.</param>
        /// <param name="includeCurrentNode">if set to <c>true</c> [include current node].</param>
        /// <param name="predicate">The predicate.</param>
        /// <returns></returns>
		public static bool IsChildOf<T>(this INode node, bool includeCurrentNode, Predicate<T> predicate)
			where T : class, INode
		{
			if (node == null)
			{
				throw new ArgumentNullException("node");
			}

			// True when GetFirstParentOfType finds a match; the node itself counts only if
			// includeCurrentNode is set.
			return (node.GetFirstParentOfType<T>(includeCurrentNode, predicate) != null);
		}

        /// <summary>
        /// Determines whether the specified <see cref="INode"/> is really enabled. (Tree traversal to check parents and current)
        /// </summary>
        /// <param name="node">the node.</param>
		public static bool IsReallyEnabled(this INode node)
		{
			var retVal = true;

			// Checks the node and then each ancestor, stopping at the first disabled one, so an
			// enabled node under a disabled parent returns false.
			do
			{
				retVal = node.IsEnabled;
				node = node.ParentNode;
			} while (retVal && node != null);

			return (retVal);
		}

        /// <summary>
		/// Ensures the parents of all nodes in the Path are correctly set.
		/// </summary>
		public static void NormalizeTree(this INode root)
		{
			if (root == null)
			{
				throw new ArgumentNullException("root");
			}

			// Parents are set top-down from each node's ChildNodes, and the root's own ParentNode
			// is left unchanged; upward walks such as GetFullName and IsReallyEnabled depend on
			// these links.
			NormalizeTreeRecursive(root);
		}
		
        /// <summary>
		/// Revalidates the node.
		/// </summary>
		/// <param name="node">The node.</param>
		public static void Revalidate(this INode node)
		{
			// Non-recursive: only this node is validated.
			Revalidate(node, false);
		}

        /// <summary>
		/// Revalidates the node.
		/// </summary>
		/// <param name="node">The node.</param>
		/// <param name="recursive">if set to <c>true</c> [recursive].</param>
		public static void Revalidate(this INode node, bool recursive)
		{
			try
			{
				// The node is validated before its children; if its own Validate throws, its
				// children are skipped.
				node.Validate();
				if (recursive)
				{
					if (node.HasChildNodes)
					{
						foreach (INode child in node.ChildNodes)
						{
							// Each child call has its own try, so one failing child does not stop
							// its siblings.
							Revalidate(child, recursive);
						}
					}
				}
			}
			catch (Exception ex)
			{
				// The exception is recorded on the node as an error validation message instead of
				// propagating, and its hash code becomes the message id.
				node.AddValidationMessage(new NodeValidationMessage(ex.GetHashCode().ToString())
					{
						MessageType = Messages.MessageType.Error,
						Text = ex.GetAllMessagesAndStackTrace()
					});
			}
		}

        /// <summary>
        /// Determines whether the node should be validated. (IsVisible  and IsEnabled)
        /// </summary>
        /// <param name="node">The node to check</param>
        /// <returns></returns>
		public static bool ShouldValidate(this INode node)
		{
			// Visibility is checked on the node alone, enabled state along the whole parent chain.
			return node.IsVisible && INodeExtensions.IsReallyEnabled(node);
		}

        /// <summary>
        /// Build up recursivly list of nodes of specified type.
        /// </summary>
        /// <param name="currentNode">The current node.</param>
        /// <param name="nodeType">Type of the Node.</param>
        /// <param name="nodes">The nodes</param>
        /// <param name="recursive">if set to <c>true</c> [recursive].</param>
        private static void GetChildNodesRecursive(INode currentNode, Type nodeType, IList<INode> nodes, bool recursive)
		{
			if (currentNode.HasChildNodes)
			{
				foreach (INode inode in currentNode.ChildNodes)
				{
					// The type test uses IsAssignableFrom, so subclasses and implementers of
					// nodeType match as well.
					if (nodeType.IsAssignableFrom(inode.GetType()))
						nodes.Add(inode);

					// The search also continues below nodes that do not match; the order is
					// depth-first, with each node before its descendants.
					if (recursive)
					{
						GetChildNodesRecursive(inode, nodeType, nodes, recursive);
					}
				}
			}
		}

        /// <summary>
		/// Sets the Parent of each child node to the specified parent.
		/// </summary>
		private static void NormalizeTreeRecursive(INode node)
		{
			if (node.HasChildNodes)
			{
				foreach (INode child in node.ChildNodes)
				{
					// Each child is pointed at the node whose ChildNodes holds it, replacing
					// whatever parent it referenced before.
					child.ParentNode = node;
					NormalizeTreeRecursive(child);
				}
			}
		}
    }
}
