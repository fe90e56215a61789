/*
 * Building, navigating, naming and validating trees of nodes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixrora.Practices.Common.Light.Messages;
using Ixrora.Practices.Common.Light.TreeModel;
using Ixrora.Practices.Common.Light.TreeModel.ValueNodes;
using Xunit;

namespace Ixrora.Practices.Tests.CommonLight
{
    /// <summary>
    /// Builds small trees of NodeBase and its subclasses by hand and checks how they are edited,
    /// navigated, named and validated. The Named helper gives each node an identifier created
    /// against its intended parent and only then attaches it, so identifier kinds that depend on
    /// the parent come out as the tree would make them. Local node types add a list node whose
    /// children are named by index, a validator that needs more than one child, and a node whose
    /// own check throws. Enabled and visible flags, full names and validation results are read back
    /// from the tree after each change.
    /// </summary>
    public class TreeModelTests
    {
        internal static T Named<T>(T node, string name, INode parent = null, string label = null) where T : INode
        {
            // The identifier is made for the parent before the node joins it, and NodeId is set
            // before AddChildNode, so AddedChildNode handlers already see the name.
            NodeIdentifier id = (NodeIdentifier)node.CreateNodeIdentifier(parent);
            id.Name = name;
            id.Label = label;
            ((NodeBase<INode>)(INode)node).NodeId = id;
            if (parent != null)
                parent.AddChildNode(node);
            return node;
        }

        private class GroupNode : NodeBase
        {
        }

        /// <summary>
        /// A caller's list node, whose items are named by their position.
        /// </summary>
        private class ListNode : NodeBase, INodeCollection<INode>
        {
            /// <summary>
            /// The position is read from a fresh list of ChildNodes, so the index, and any "#n"
            /// name built from it, shifts when an earlier sibling is removed.
            /// </summary>
            public int IndexOf(INode item)
            {
                return ChildNodes.ToList().IndexOf(item);
            }
        }

        private class Validator : NodeValidator<GroupNode>
        {
            protected override bool OnValidate(GroupNode node)
            {
                // Passes only when the group has two or more children, so a group holding just its
                // value node fails.
                return node.ChildNodesCount > 1;
            }
        }

        private class ThrowingNode : NodeBase
        {
            protected override bool OnValidate()
            {
                // Stands in for a rule that breaks, so that the way Revalidate handles exceptions
                // can be checked.
                throw new InvalidOperationException("broken rule");
            }
        }

        [Fact]
        public void NodeBase_AddsInsertsRemovesAndOrdersChildren()
        {
            NodeBase root = Named(new NodeBase(), "root");
            List<string> events = new List<string>();
            // The null-conditional matters for the node attached through its parent constructor at
            // the end, which joins with no identifier.
            root.AddedChildNode += n => events.Add("+" + n.NodeId?.Name);
            root.RemovedChildNode += n => events.Add("-" + n.NodeId.Name);
            // Checks that the child is already gone from the list by the time RemovedChildNode
            // fires.
            root.RemovedChildNode += n => Assert.False(root.HasChildNode(n));

            NodeBase b = Named(new NodeBase(), "b", root);
            NodeBase a = Named(new NodeBase(), "a");
            // InsertChildNode at 0 puts a before b, and AddRange appends d and then c in the order
            // given.
            root.InsertChildNode(0, a);
            NodeBase[] more = { Named(new NodeBase(), "d"), Named(new NodeBase(), "c") };
            root.AddRange(more);
            Assert.Same(root, a.ParentNode);
            Assert.Equal(new[] { "a", "b", "d", "c" }, root.ChildNodes.Select(n => n.NodeId.Name));
            Assert.Equal(new[] { "a", "b", "d", "c" }, root.Select(n => n.NodeId.Name));
            // Adding a node that is already a child throws instead of duplicating it.
            Assert.Throws<InvalidOperationException>(() => root.AddChildNode(b));

            root.OrderChildNodesByDescending(n => n.NodeId.Name);
            Assert.Equal(new[] { "d", "c", "b", "a" }, root.ChildNodes.Select(n => n.NodeId.Name));
            root.OrderChildNodesBy(n => n.NodeId.Name);
            Assert.Same(b, root[1]);

            Assert.True(root.RemoveChildNode(b));
            Assert.False(root.RemoveChildNode(b));
            Assert.Null(b.ParentNode);
            root.RemoveChildNodeAt(0);
            Assert.Equal(new[] { "c", "d" }, root.ChildNodes.Select(n => n.NodeId.Name));
            root.AddChildNodes(new[] { a, b });
            // From c, d, a, b, RemoveRange(1, 2) drops d and a, leaving c, b; the events show
            // these removals raised as -a then -d, while ClearChildNodes raises -c then -b in list
            // order.
            root.RemoveRange(1, 2);
            Assert.Equal(new[] { "c", "b" }, root.ChildNodes.Select(n => n.NodeId.Name));

            root.ClearChildNodes();
            Assert.False(root.HasChildNodes);
            Assert.Null(b.ParentNode);
            // Ordering and indexing an empty list are harmless: GetChildNodeAt returns null
            // instead of throwing.
            root.OrderChildNodesBy(n => n.NodeId.Name);
            Assert.Equal(0, root.ChildNodesCount);
            Assert.Null(root.GetChildNodeAt(0));
            Assert.Equal("+b +a +d +c -b -a +a +b -a -d -c -b", string.Join(" ", events));

            NodeBase attached = new NodeBase(root);
            Assert.Same(root, attached.ParentNode);
        }

        [Fact]
        public void NodeBase_CascadesEnabledAndVisibleToItsSubtree()
        {
            NodeBase root = Named(new NodeBase(), "root");
            NodeBase child = Named(new NodeBase(), "child", root);
            NodeBase leaf = Named(new NodeBase(), "leaf", child);

            // A disabled ancestor hides the leaf's own flag: setting the leaf to true still reads
            // false until the root is enabled again, and then the leaf's true shows through.
            root.IsEnabled = false;
            Assert.False(leaf.IsEnabled);
            leaf.IsEnabled = true;
            Assert.False(leaf.IsEnabled);
            root.IsEnabled = true;
            Assert.True(leaf.IsEnabled);

            // Visibility flows down only, so hiding child leaves root visible but hides leaf.
            child.IsVisible = false;
            Assert.True(root.IsVisible);
            Assert.False(leaf.IsVisible);
            child.IsVisible = true;
            Assert.True(leaf.IsVisible);

            // A disabled ancestor also makes IsReallyEnabled and ShouldValidate false for the
            // leaf, so the leaf drops out of validation.
            child.IsEnabled = false;
            Assert.False(leaf.IsReallyEnabled());
            Assert.False(leaf.ShouldValidate());
        }

        [Fact]
        public void INodeExtensions_NavigateTheTree()
        {
            NodeBase root = Named(new NodeBase(), "root");
            GroupNode address = Named(new GroupNode(), "Address", root);
            NodeBase street = Named(new NodeBase(), "Street", address);
            NodeBase other = Named(new NodeBase(), "Other", root);

            // Paths are dot-separated names below the node searched from; a missing segment, or a
            // search below a leaf, gives null.
            Assert.Same(street, root.GetChildNode("Address.Street"));
            Assert.Null(root.GetChildNode("Address.Missing"));
            Assert.Null(street.GetChildNode("Any"));
            Assert.Same(street, root.GetChildNode(street.GetFullName()));
            Assert.Same(other, root.GetChildNode(other.NodeId));

            // Without arguments the search is recursive in depth-first order, so street comes
            // between address and other; passing false keeps it to direct children.
            Assert.Equal(new INode[] { address, street, other }, root.GetChildNodes());
            Assert.Equal(new INode[] { address, other }, root.GetChildNodes(false));
            Assert.Equal(new[] { address }, root.GetChildNodes<GroupNode>());
            Assert.Equal(new[] { street }, root.GetChildNodes<NodeBase>(true, n => n.NodeId.Name == "Street"));
            Assert.True(root.HasChildNodeOfType(typeof(GroupNode), false));

            // The parent search skips the node itself unless true is passed, and a predicate
            // narrows which ancestor matches.
            Assert.Same(address, street.GetFirstParentOfType<GroupNode>());
            Assert.Null(address.GetFirstParentOfType<GroupNode>());
            Assert.Same(address, address.GetFirstParentOfType<GroupNode>(true));
            Assert.Same(root, street.GetFirstParentOfType<NodeBase>(false, n => n.NodeId.Name == "root"));
            Assert.True(street.IsChildOf<GroupNode>());
            Assert.False(other.IsChildOf<GroupNode>());

            // GetRoot returns null when called on the root itself, while Root on a descendant
            // gives the top node.
            Assert.Same(root, street.GetRoot());
            Assert.Null(root.GetRoot());
            Assert.Same(root, street.Root);

            // Only the upward link is cut, so street stays in the child list of address;
            // NormalizeTree walks down and restores ParentNode from those lists.
            street.ParentNode = null;
            root.NormalizeTree();
            Assert.Same(address, street.ParentNode);
        }

        [Fact]
        public void GetFullName_NamesTheNodeFromTheRootAndFindsItAgain()
        {
            NodeBase root = Named(new NodeBase(), "root", null, "Root");
            ((NodeIdentifier)root.NodeId).Tip = "main";
            NodeBase group = Named(new NodeBase(), "group", root);
            StringValueNode field = Named(new StringValueNode(), "field", group, "Field");
            NodeBase inner = new NodeBase();
            field.AddChildNode(inner);
            inner.NodeId = inner.CreateNodeIdentifier(field);

            // inner hangs under a value node, so its identifier is hidden and borrows the parent's
            // name: the display form leaves it out and uses labels and the tip, while the
            // serialization form uses names for every level, the borrowed one included.
            NodeQualifiedIdentifier fullName = inner.GetFullName();
            Assert.Equal("Root(main).group.Field", fullName.ToString());
            Assert.Equal("root.group.field.field", fullName.ToSerializationString());
            Assert.Same(root, fullName.Root);
            // Root can be moved to another ancestor and back, and Owner and ReferencedTestNode
            // both resolve to inner.
            fullName.Root = group;
            Assert.Same(group, fullName.Root);
            fullName.Root = root;
            Assert.Same(root, fullName.Root);
            Assert.Same(inner, fullName.Owner);
            Assert.Same(inner, fullName.ReferencedTestNode);

            // A node with no identifier cannot be named, so GetFullName throws.
            Assert.Throws<InvalidOperationException>(() => new NodeBase(root).GetFullName());
            NodeBase gone = Named(new NodeBase(), "gone", group);
            NodeQualifiedIdentifier goneName = gone.GetFullName();
            // The name is captured while gone is attached; once gone is removed, resolving the
            // name from root throws.
            group.RemoveChildNode(gone);
            goneName.Root = root;
            Assert.Throws<InvalidOperationException>(() => goneName.ReferencedTestNode);
        }

        [Fact]
        public void CreateNodeIdentifier_DependsOnTheKindOfParent()
        {
            StringValueNode value = Named(new StringValueNode(), "city", null, "City");
            // Under a value node the identifier is hidden and reads its Name from the value node
            // when asked, so renaming city to town shows through, while ToString gives the label.
            INodeIdentifier underValue = new NodeBase().CreateNodeIdentifier(value);
            Assert.True(underValue.IsHidden);
            Assert.Equal("city", underValue.Name);
            Assert.Equal("City", underValue.ToString());
            ((NodeIdentifier)value.NodeId).Name = "town";
            Assert.Equal("town", underValue.Name);

            ListNode list = Named(new ListNode(), "list");
            NodeBase first = new NodeBase(list);
            NodeBase second = new NodeBase(list);
            // Under an INodeCollection the name is "#" plus the index from IndexOf, computed when
            // read: second is "#1", and becomes "#0" once first is removed.
            INodeIdentifier byIndex = second.CreateNodeIdentifier(list);
            Assert.False(byIndex.IsHidden);
            Assert.Equal("#1", byIndex.Name);
            list.RemoveChildNode(first);
            Assert.Equal("#0", byIndex.Name);
            Assert.Same(second, byIndex.Owner);

            NodeBase plainParent = new NodeBase();
            // Any other parent yields a plain NodeIdentifier that is not hidden, and creating it
            // does not attach the node.
            INodeIdentifier plain = first.CreateNodeIdentifier(plainParent);
            Assert.IsType<NodeIdentifier>(plain);
            Assert.False(plain.IsHidden);
            Assert.Same(first, plain.Owner);
        }

        [Fact]
        public void Validate_FailsARequiredValueAndAFailingValidator()
        {
            NodeBase root = Named(new NodeBase(), "root");
            GroupNode group = Named(new GroupNode(), "group", root);
            StringValueNode name = Named(new StringValueNode(), "name", group, "Name");
            name.IsRequired = true;
            group.Validator = new Validator();

            // The required name is empty and the group's validator sees only one child, so
            // validation fails; the error sits on the name node, so root is invalid without errors
            // of its own.
            Assert.False(root.Validate());
            Assert.False(root.IsValid);
            Assert.False(root.HasValidationErrors);
            Assert.True(name.HasValidationErrors);
            IMessage message = name.ValidationMessages.Single();
            Assert.Equal(MessageType.Error, message.MessageType);
            Assert.Equal("Atributo \"Name\" é obrigatório!", message.Text);
            // The unique id joins the node's name with "RequiredMsg".
            Assert.Equal("nameRequiredMsg", ((NodeValidationMessage)message).UniqueId);

            // A value clears the name's messages, but the group still has one child, so root stays
            // invalid.
            name.SetValue("Ana");
            Assert.False(root.Validate());
            Assert.True(name.IsValid);
            Assert.Null(name.ValidationMessages);

            // A second child satisfies the validator and the whole tree passes.
            Named(new NodeBase(), "second", group);
            Assert.True(root.Validate());
            Assert.False(root.WasValid);

            // An empty required value no longer fails once its node is hidden.
            name.SetValue(null);
            name.IsVisible = false;
            Assert.True(root.Validate());

            // An Info message does not make the node invalid, while a null message is rejected.
            root.AddValidationMessage(new NodeValidationMessage("info") { MessageType = MessageType.Info, Text = "note" });
            Assert.True(root.IsValid);
            Assert.Throws<ArgumentNullException>(() => root.AddValidationMessage(null));
            // The validator is typed for GroupNode, so handing it a plain NodeBase through the
            // untyped interface fails the cast.
            Assert.Throws<InvalidCastException>(() => ((INodeValidator)new Validator()).Validate(root));
        }

        [Fact]
        public void Revalidate_RecordsAnExceptionAsAnErrorMessage()
        {
            NodeBase root = Named(new NodeBase(), "root");
            ThrowingNode broken = Named(new ThrowingNode(), "broken", root);

            // The exception from OnValidate is caught and turned into one Error message carrying
            // its text, and the node is marked invalid.
            broken.Revalidate();
            IMessage message = broken.ValidationMessages.Single();
            Assert.Equal(MessageType.Error, message.MessageType);
            Assert.Contains("broken rule", message.Text);
            Assert.False(broken.IsValid);

            // The root's own Validate reaches the broken child, so the message lands on the root.
            root.Revalidate(true);
            Assert.True(root.HasValidationErrors);
            Assert.Contains("broken rule", root.ValidationMessages.Single().Text);
        }

        [Fact]
        public void NodeValidationContext_IsCurrentUntilDisposed()
        {
            Assert.Null(NodeValidationContext.Current);
            // Constructing the context makes it Current and Dispose clears it, so Current is null
            // outside the using block.
            using (NodeValidationContext context = new NodeValidationContext())
            {
                Assert.Same(context, NodeValidationContext.Current);
                context.Nodes.Add(new NodeBase());
                Assert.Single(context.Nodes);
            }
            Assert.Null(NodeValidationContext.Current);
        }
    }
}
