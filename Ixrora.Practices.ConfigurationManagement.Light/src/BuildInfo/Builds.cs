/*
 * Root of the build history XML: a nextBuildNumber attribute and one Build element per recorded
 * build, with no wrapper element around them.
 */
using System.Xml.Serialization;
using System.Xml;

namespace Ixrora.Practices.ConfigurationManagement.Light.BuildInfo
{
    [XmlRootAttribute("Builds")]
    public class Builds
    {
        [XmlAttribute("nextBuildNumber")]
        public int NextBuildNumber
        {
            get;
            set;
        }

        [XmlElementAttribute("Build")]
        public Build[] IndividualBuilds
        {
            get;
            set;
        }
    }  
}
