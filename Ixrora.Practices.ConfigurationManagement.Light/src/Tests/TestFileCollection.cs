/*
 * A plain list of TestFile objects with no behavior of its own.
 */
using System.Collections.Generic;

namespace Ixrora.Practices.ConfigurationManagement.Light.Tests
{
	public class TestFileCollection : List<TestFile> { }
}
