using System.Collections.Generic;

namespace Ixrora.Practices.Common.Light.Reflection
{
	/// <summary>
	/// Represents a collection of <see cref="DynamicCodeArgument"/> references.
	/// </summary>
	public class DynamicCodeArgumentCollection : List<DynamicCodeArgument>
	{
	}
}
