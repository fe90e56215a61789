/*
 * A short caller of the Common.Light library: a small form as a tree of value nodes set from text,
 * validated, with its messages and full names printed, a page of a list, and a dynamic snippet.
 */
using System;
using System.Linq;
using Ixrora.Practices.Common.Light.Entities;
using Ixrora.Practices.Common.Light.Helpers;
using Ixrora.Practices.Common.Light.Reflection;
using Ixrora.Practices.Common.Light.TreeModel;
using Ixrora.Practices.Common.Light.TreeModel.ValueNodes;

namespace CommonLight
{
    /// <summary>
    /// Builds a customer form of three value nodes, validates it twice, then prints a page of
    /// numbers and a snippet result, all in one pass through Main.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Names and labels a node through an identifier made for its parent, then attaches it
        /// unless parent is null, as for the root form; returning the node as T keeps each caller's
        /// concrete value-node type.
        /// </summary>
        private static T Add<T>(T node, string name, string label, NodeBase<INode> parent) where T : NodeBase<INode>
        {
            // If CreateNodeIdentifier gives any other identifier type, this cast throws
            // InvalidCastException.
            NodeIdentifier id = (NodeIdentifier)node.CreateNodeIdentifier(parent);
            id.Name = name;
            id.Label = label;
            node.NodeId = id;
            if (parent != null)
                parent.AddChildNode(node);
            return node;
        }

        public static void Main(string[] args)
        {
            NodeBase form = Add(new NodeBase(), "customer", "Customer", null);
            StringValueNode name = Add(new StringValueNode(), "name", "Name", form);
            Int32ValueNode age = Add(new Int32ValueNode(), "age", "Age", form);
            DateTimeValueNode since = Add(new DateTimeValueNode(), "since", "Customer since", form);
            // Only name and age are required; since stays optional.
            name.IsRequired = true;
            age.IsRequired = true;

            // Every value is set from text; the name gets only spaces, and the first Validate
            // reports how the form handles it.
            name.SetValue("   ");
            age.SetValue("42");
            since.SetValue("2020-03-01");

            Console.WriteLine("Form valid: {0}", form.Validate());
            foreach (IValueNode node in form.GetChildNodes<IValueNode>())
            {
                // A null message list prints ok; otherwise each message shows as type: text,
                // joined by semicolons.
                string messages = node.ValidationMessages == null ? "ok" : string.Join("; ", node.ValidationMessages.Select(m => m.MessageType + ": " + m.Text));
                Console.WriteLine("  {0} = [{1}] {2}", node.GetFullName().ToSerializationString(), node.Value, messages);
            }

            name.SetValue("Ana Lúcia");
            // GetChildNode looks the node up again by "name", the name that Add gave it.
            Console.WriteLine("After setting the name, valid: {0}, found again: {1}", form.Validate(), form.GetChildNode("name").GetFullName());
            // Passing true also capitalises, as the tests expect "café ação" to become "CAFE
            // ACAO".
            Console.WriteLine("Normalized name: {0}", StringHelper.Normalize(name.Value, true));

            PagedList<int> page = Enumerable.Range(1, 35).AsQueryable().ToPagedList(2, 10);
            Console.WriteLine("Page {0} of size {1} out of {2}: {3} (previous: {4}, next: {5})",
                page.CurrentPage, page.PageSize, page.TotalCount, string.Join(",", page), page.IsPreviousPage, page.IsNextPage);

            DynamicCodeRunnerArguments snippet = new DynamicCodeRunnerArguments { CodeToRun = "age * 12", AddReturnExpression = true };
            snippet.Arguments.Add(new DynamicCodeArgument { Name = "age", Value = age.Value });
            DynamicCodeRunnerResult<int> result = DynamicCodeRunner.ExecuteCode<int>(snippet);
            // On errors the line prints every error joined by spaces in place of the return value.
            Console.WriteLine("Snippet \"{0}\" gives {1}", snippet.CodeToRun, result.HasErrors ? string.Join(" ", result.GetAllErrors()) : result.ReturnValue.ToString());
        }
    }
}
