/*
 * Contract for values that write an argument to a TextWriter.
 */
namespace Ixrora.Practices.Common.Light.MVC.View
{
	using System.IO;

    public interface IMVCViewArgumentValue
    {
		void WriteValue(MVCViewArgument arg, TextWriter writer, bool writeArgumentName, bool isClientSide);
  }
}
