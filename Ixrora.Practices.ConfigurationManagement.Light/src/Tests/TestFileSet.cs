/*
 * File set of test files that adds a language and a run count to each set, both read from XML
 * attributes, and copies them onto each file it finds. The run count the set reports is never
 * below one.
 */
using System.Xml.Serialization;

using Ixrora.Practices.ConfigurationManagement.Light.Common;

namespace Ixrora.Practices.ConfigurationManagement.Light.Tests
{
    /// <summary>
    /// Represents a set of test files in the file system
    /// </summary>
    public class TestFileSet : FileSet<TestFile, TestFileSetEntry, TestFileSetEntryCollection>
    {
        private TestFileLanguage language;

        [XmlAttribute("language")]
        public TestFileLanguage Language
        {
            get { return language; }
            set { language = value; }
        }

        /// <summary>
        /// Defaults to one run.
        /// </summary>
        private int _numberOfRuns = 1;

        [XmlAttribute("numberOfRuns")]
        public int NumberOfRuns
        {
            get {
                // A zero or negative value read from XML is replaced by 1 and stored, so
                // numberOfRuns="0" yields one run.
                if (_numberOfRuns <= 0)
                    _numberOfRuns = 1;
                
                return _numberOfRuns; 
            }
            set { _numberOfRuns = value; }
        }

        /// <summary>
        /// Does nothing here; a subclass may override it.
        /// </summary>
        public virtual void AddProperties(FileSetFile file)
        {
            //Do nothing on Base Clase

        }

        /// <summary>
        /// Sets the set's language and number of runs on each file
        /// </summary>
        protected override void AddAditionalProperties(TestFile file)
        {
            base.AddAditionalProperties(file);
            file.Language = this.Language;
            file.NumberOfRuns = this.NumberOfRuns;
        }

    }
}
