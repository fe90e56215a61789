/*
 * Holds the chain of node identifiers that leads from the top of a tree down to one node, and
 * resolves that chain back to the node when asked. Root defaults to the root of the last
 * identifier's owner. ReferencedTestNode searches from that root with GetChildNode and caches what
 * it finds. The two string forms join the identifiers with dots.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Ixrora.Practices.Common.Light.Text;
using System.Text;

namespace Ixrora.Practices.Common.Light.TreeModel
{
	/// <summary>
	/// Represents a full qualified identifier of a <see cref="INode"/>.
	/// </summary>
	/// <remarks>
	/// Used as referencing INodes that are not in the same node tree.
	/// </remarks>
	public class NodeQualifiedIdentifier
	{
		/// <summary>
		/// Null until set through the constructor or through Ids; Owner and both string methods
		/// need it to be non-null.
		/// </summary>
		private NodeIdentifierCollection _ids = null;
		/// <summary>
		/// Cache for the resolved node; once found it is never recomputed, even if the tree changes
		/// afterwards.
		/// </summary>
		private INode _referencedTestNode = null;
		/// <summary>
		/// Explicit root; while this is null, Root falls back to the owner's root.
		/// </summary>
		private INode _root = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="NodeQualifiedIdentifier"/> class.
		/// </summary>
		public NodeQualifiedIdentifier()
		{

		}

		/// <summary>
		/// Initializes a new instance of the <see cref="NodeQualifiedIdentifier"/> class.
		/// </summary>
		/// <param name="coll">a collection of <see cref="INodeIdentifier"/> that make up the full reference</param>
		public NodeQualifiedIdentifier(IEnumerable<INodeIdentifier> coll)
		{
			_ids = new NodeIdentifierCollection(coll);
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="NodeQualifiedIdentifier"/> has a value initialized.
		/// </summary>
		/// <value><c>true</c> if this instance has value; otherwise, <c>false</c>.</value>
		public bool HasValue
		{
			get
			{
				return _ids != null && _ids.Count > 0;
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="NodeIdentifierCollection"/> that make up this reference. (Serialization only)
		/// </summary>
		/// <value>
		/// The <see cref="NodeIdentifierCollection"/> that make up this reference 
		/// .</value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Browsable(false)]
		public NodeIdentifierCollection Ids
		{
			get { return _ids; }
			set { _ids = value; }
		}

		/// <summary>
		/// Gets the owner <see cref="INode"/> of the last <see cref="INodeIdentifier"/> that make up this reference
		/// .
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public INode Owner
		{
			get
			{
				// Throws when Ids is null or empty; check HasValue first.
				return Ids.Last().Owner;
			}
		}

		/// <summary>
		/// Gets ths <see cref="INode"/> represented by this <see cref="NodeQualifiedIdentifier"/>.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public INode ReferencedTestNode
		{
			get
			{
				if (
					_referencedTestNode == null
					&& _ids != null
					)
				{
					// The lookup happens only on first access; with null Ids the property returns
					// null without searching.
					_referencedTestNode = Root?.GetChildNode(this);

					//if no referenced node found, then INodes have been added later to the tree!
					if (_referencedTestNode == null)
					{
						throw new InvalidOperationException(string.Format("Could not find TestNode \"{0}\"!", ToString()));
					}
				}

				return _referencedTestNode;
			}
		}

		/// <summary>
		/// Gets or sets the root <see cref="INode"/> this reference is part of. 
		/// If this <see cref="NodeQualifiedIdentifier"/> is not yet explicitely set, then the root of the 
		/// <see cref="INodeIdentifier.Owner"/>  of the last <see cref="INodeIdentifier"/> is used.
		/// </summary>
		/// <value>The root <see cref="INode"/>.</value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public INode Root
		{
			get
			{

				// With no explicit root and no ids, the result is null.
				return (_root ?? (HasValue ? Owner.Root : null));
			}

			set
			{
				// Reads Owner, so Ids must be non-empty; a value equal to the owner's root clears
				// the explicit root, which leaves the fallback in charge.
				_root = value != Owner.Root ? value : null;
			}
		}

		public string ToSerializationString()
		{
            var builder = new StringBuilder(Ids.Count);

			foreach (INodeIdentifier id in Ids)
			{
				// Uses every id's Name, hidden ids included, joined with dots.
				builder.AppendDelimiter(id.Name, ".", Ids.IsLastItem(id));
			}

			return (builder.ToString());
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();

			foreach (INodeIdentifier id in _ids)
			{
				// Hidden ids, such as those created for children of value nodes, are left out of
				// this display form, which uses each id's ToString instead of its Name; no
				// delimiter follows the last visible id.
				if(!id.IsHidden)
					sb.AppendDelimiter(id.ToString(), ".", id == _ids.Last(inId => !inId.IsHidden));
			}

			return (sb.ToString());
		}
	}
}
