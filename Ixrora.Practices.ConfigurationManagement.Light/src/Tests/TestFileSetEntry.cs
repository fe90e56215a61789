/*
 * Entry within a test file set that can give its own language and run count as XML attributes.
 * Unlike TestFileSet, NumberOfRuns here is kept exactly as read, so a missing attribute leaves it
 * at zero.
 */
using System.Xml.Serialization;

using Ixrora.Practices.ConfigurationManagement.Light.Common;


namespace Ixrora.Practices.ConfigurationManagement.Light.Tests
{
    /// <summary>
    /// Represents the standard file set entry
    /// </summary>
	public class TestFileSetEntry : FileSetEntry
    {
        private TestFileLanguage language;

        [XmlAttribute("language")]
        public TestFileLanguage Language
        {
            get { return language; }
            set { language = value; }
        }

        private int numberOfRuns;

        [XmlAttribute("numberOfRuns")]
        public int NumberOfRuns
        {
            get { return numberOfRuns; }
            set { numberOfRuns = value; }
        }
    }
}
