/*
 * An empty class with no members, placed in the build-information namespace.
 */
namespace Ixrora.Practices.ConfigurationManagement.Light.BuildInfo
{
    public class BuildProperty
    {
    }
}
