/*
 * A file-set entry type used by the simple file-set collection, adding nothing to FileSetEntry.
 */
using System.Xml.Serialization;

namespace Ixrora.Practices.ConfigurationManagement.Light.Common
{
    public class SimpleFileSetEntry : FileSetEntry
    {
    }
}
