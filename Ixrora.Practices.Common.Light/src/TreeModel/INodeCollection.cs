namespace Ixrora.Practices.Common.Light.TreeModel
{
	/// <summary>
	/// Contract for a node that holds its items by position, so each item can be named by its index
	/// </summary>
	public interface INodeCollection<T>
	{
		/// <summary>
		/// Gets the position of the item, or -1 when it is not held
		/// </summary>
		int IndexOf(T item);
	}
}
