/*
 * Defines four message categories and a read-only contract pairing message text with its category.
 */
namespace Ixrora.Practices.Common.Light.Messages
{
	/// <summary>
	/// Message types
	/// </summary>
	public enum MessageType
    {
		/// <summary>
		/// Success messages.
		/// </summary>
		Success,

		/// <summary>
		/// Informative messages.
		/// </summary>
		Info,

		/// <summary>
		/// Warning messages.
		/// </summary>
		Warning,

		/// <summary>
		/// Error messages.
		/// </summary>
		Error
    }
	
	/// <summary>
	/// Message contracts
	/// </summary>
	public interface IMessage
    {
		string Text { get; }
		
		/// <summary>
		/// The enum values run from 0 to 3 in declaration order, from Success to Error.
		/// </summary>
		MessageType MessageType { get; }
  }
}
