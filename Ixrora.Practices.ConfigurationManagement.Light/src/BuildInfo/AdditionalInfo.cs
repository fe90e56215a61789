/*
 * A free-form name and value pair attached to a build, serialized as Name and Value child
 * elements.
 */
using System.Xml.Serialization;

namespace Ixrora.Practices.ConfigurationManagement.Light.BuildInfo
{
    public class AdditionalInfo
    {
        [XmlElementAttribute("Name")]
        public string InfoName
        {
            get;
            set;
        }

        [XmlElementAttribute("Value")]
        public string InfoValue
        {
            get;
            set;
        }

    }
}
