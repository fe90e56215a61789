namespace Ixrora.Practices.Common.Light.TreeModel
{
	/// <summary>
	/// Declares a contract for node validator
	/// All classes that implements this interface can be attached to a node and its detach so it
	/// will be invoked by node implementation validation method
	/// </summary>
	public interface INodeValidator
	{
		/// <summary>
		/// Performs an validation on the given node
		/// Any error should be added to validation messages list
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		bool Validate(INode node);
  }
}
