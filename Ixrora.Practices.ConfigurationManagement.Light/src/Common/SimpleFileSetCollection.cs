/*
 * Closes the generic file-set collection over the simple file-set, entry and file types.
 */
namespace Ixrora.Practices.ConfigurationManagement.Light.Common
{    
    public class SimpleFileSetCollection : FileSetCollection<SimpleFileSet, SimpleFileSetEntry, SimpleFileSetEntryCollection, SimpleFile>
    {        
    }
}
