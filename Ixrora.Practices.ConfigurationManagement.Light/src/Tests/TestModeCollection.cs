/*
 * Loads and saves a list of named test modes as an XML file whose root is TestModes, and looks
 * modes up by name. Deserialize reads the file through one shared serializer. It then has each
 * mode's file sets resolve their relative paths against the directory holding the file, so paths
 * written in the file are relative to the file itself. Serialize writes the list back indented and
 * replaces any existing file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Ixrora.Practices.ConfigurationManagement.Light.Tests
{
    [XmlRootAttribute("TestModes")]
    public class TestModeCollection : List<TestMode>
    {
        public TestMode this[string testModeName]
        {
            get
            {
                // Matching is exact and case-sensitive, and SingleOrDefault throws
                // InvalidOperationException when two modes share the name.
                TestMode testMode = this.SingleOrDefault(inTestMode => inTestMode.Name.Equals(testModeName));

                if (testMode == null)
                    throw new ArgumentException(string.Format("Could not find any test mode with the name \"{0}\"!", testModeName));

                return testMode;
            }
        }

        /// <summary>
        /// Built once for the type and reused by both Deserialize and Serialize, because
        /// constructing an XmlSerializer is costly.
        /// </summary>
        private static readonly XmlSerializer _xmlSerializer = new XmlSerializer(typeof(TestModeCollection));        
        /// <summary>
        /// Gets the test mode collection xml serializer instance.
        /// </summary>
        public static XmlSerializer XmlSerializer
        {
            get 
            {
                return _xmlSerializer;
            }
        }
                       
        /// <summary>
        /// Deserializes the test modes collection from the specified path.
        /// </summary>
        /// <param name="path">The path to deserialize from.</param>
        public static TestModeCollection Deserialize(string path)
        {
            // An empty string is rejected with ArgumentNullException as well.
            if (string.IsNullOrEmpty(path))
                throw new ArgumentNullException("path");

            TestModeCollection dependencies = null;

            using (FileStream inputStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                using (XmlReader reader = XmlReader.Create(inputStream))
                {
                    dependencies = (TestModeCollection)TestModeCollection.XmlSerializer.Deserialize(reader);
                }
            }

            foreach (TestMode mode in dependencies)
            {
                if (mode.FileSets != null)
                {
                    // The base directory comes from the file path, so C:\cfg\modes.xml gives
                    // C:\cfg; modes without file sets are skipped.
                    mode.FileSets.ResolveRelativeFilePaths(Path.GetDirectoryName(path));
                }
            }

            return dependencies;
        }

        /// <summary>
        /// Serializes the test mode collection into the specified path.
        /// </summary>
        /// <param name="path">The path to serialize to.</param>
        public void Serialize(string path)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;

            // FileMode.Create truncates an existing file before the new XML is written.
            using (FileStream outputStream = new FileStream(path, FileMode.Create))
            {
                using (XmlWriter writer = XmlWriter.Create(outputStream, settings))
                {
                    TestModeCollection.XmlSerializer.Serialize(writer, this);
                }
            }
        }
    }     
}
