/*
 * Holds one build's record for XML: the number as an attribute, date and source version as
 * elements, any extra name/value pairs, and a Log.
 */
using System.Xml;
using System.Xml.Serialization;

namespace Ixrora.Practices.ConfigurationManagement.Light.BuildInfo
{
    [XmlRootAttribute("Build")]
    public class Build
    {
        [XmlAttribute("Number")]
        public int Number
        {
            get;
            set;
        }

        [XmlElementAttribute("Date")]
        public string Date
        {
            get;
            set;
        }

        [XmlElementAttribute("SourceVersion")]
        public string SourceVersion
        {
            get;
            set;
        }

        /// <summary>
        /// Each array item becomes its own AdditionalInfo element, with no wrapping container
        /// element around them.
        /// </summary>
        [XmlElementAttribute("AdditionalInfo")]
        public AdditionalInfo[] AdditionalInfo
        {
            get;
            set;
        }

        public Log Log
        {
            get;
            set;
        }
    }    
}
