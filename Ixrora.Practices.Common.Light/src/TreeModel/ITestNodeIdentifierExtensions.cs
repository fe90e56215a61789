/*
 * Display helpers for node identifiers. A label, when present, wins over the name, and a tip is
 * appended in parentheses. For example, Label "Root" with Tip "main" gives "Root(main)", and no
 * label with Name "n1" and no tip gives "n1".
 */
namespace Ixrora.Practices.Common.Light.TreeModel
{
    public static class ITestNodeIdentifierExtensions
    {
        /// <summary>
        /// Gets whether the <paramref name="testNodeId"/> has a label
        /// </summary>
        public static bool HasLabel(this INodeIdentifier testNodeId)
        {
            return !string.IsNullOrEmpty(testNodeId.Label);
        }

        /// <summary>
        /// Format node information
        /// </summary>
        public static string ToStringValue(this INodeIdentifier testNodeId)
        {
            return string.Format("{0}{1}", (HasLabel(testNodeId) ? testNodeId.Label : testNodeId.Name), (!string.IsNullOrEmpty(testNodeId.Tip) ? string.Format("({0})", testNodeId.Tip) : string.Empty));
        }
    }
}
