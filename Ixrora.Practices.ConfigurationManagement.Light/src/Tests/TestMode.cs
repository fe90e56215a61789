/*
 * Describes one named test mode read from XML: its name and default flag as attributes, plus test
 * file sets whose relative paths TestModeCollection resolves after loading.
 */
using System.Xml;
using System.Xml.Serialization;

namespace Ixrora.Practices.ConfigurationManagement.Light.Tests
{
    public class TestMode
    {
        public TestFileSetCollection FileSets
        {
            get;
            set;
        }

        [XmlAttribute("isDefault")]
        public bool IsDefault
        {
            get;
            set;
        }

        [XmlAttribute("name")]
        public string Name
        {
            get;
            set;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
