using Ixrora.Practices.ConfigurationManagement.Light.Common;

namespace Ixrora.Practices.ConfigurationManagement.Light.Tests
{
    /// <summary>
    /// Collection of TestFileSetEntry objects
    /// </summary>
    public class TestFileSetEntryCollection : FileSetEntryCollection<TestFileSetEntry>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TestFileSetEntryCollection"/> class.
        /// </summary>
        public TestFileSetEntryCollection()
            : base()
        {
        }
    }
}
