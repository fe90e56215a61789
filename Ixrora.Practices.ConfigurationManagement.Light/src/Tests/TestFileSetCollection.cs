/*
 * Closes the generic file-set collection over the test file-set, entry and file types used by test
 * modes.
 */
using Ixrora.Practices.ConfigurationManagement.Light.Common;

namespace Ixrora.Practices.ConfigurationManagement.Light.Tests
{
    public class TestFileSetCollection : FileSetCollection<TestFileSet, TestFileSetEntry, TestFileSetEntryCollection, TestFile>
    {
    }
}
