/*
 * A node identifier whose hidden flag, label, name, owner and tip are plain stored values.
 */
namespace Ixrora.Practices.Common.Light.TreeModel
{
    public class NodeIdentifier : INodeIdentifier
    {
        public bool IsHidden { get; set; }

        public string Label { get; set; }

        public string Name { get; set; }

        public INode Owner { get; set; }

        public string Tip { get; set; }

        public override string ToString()
        {
            // Delegates formatting to the ToStringValue extension.
            return this.ToStringValue();
        }
    }
}
