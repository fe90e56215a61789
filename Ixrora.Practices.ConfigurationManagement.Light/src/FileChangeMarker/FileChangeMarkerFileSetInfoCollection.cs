/*
 * Saves and loads a list of file-set change records as an XML file. Each call builds its own
 * XmlSerializer for the collection type. Serialize writes indented XML to the given path, and
 * Deserialize reads the whole file back into a new collection instance.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.Xml;

namespace Ixrora.Practices.ConfigurationManagement.Light.FileChangeMarker
{    
    public class FileChangeMarkerFileSetInfoCollection : List<FileChangeMarkerFileSetInfo>
    {        
        /// <summary>
        /// Serializes this instance file change marker file set info to the specified file path.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        public void Serialize(string filePath)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(FileChangeMarkerFileSetInfoCollection));

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;

            // XmlWriter.Create with a path overwrites any file already at that path.
            using (XmlWriter writer = XmlWriter.Create(filePath, settings))
            {
                serializer.Serialize(writer, this);
            }
        }

        /// <summary>
        /// Deserializes the specified file path and creates an instance of file change marker file set info collection.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        public static FileChangeMarkerFileSetInfoCollection Deserialize(string filePath)
        {
            FileChangeMarkerFileSetInfoCollection info = null;
            XmlSerializer serializer = new XmlSerializer(typeof(FileChangeMarkerFileSetInfoCollection));
            
            // A missing file or malformed XML throws from the reader or the serializer, and
            // nothing here catches it.
            using (XmlReader reader = XmlReader.Create(filePath))
            {
                info = (FileChangeMarkerFileSetInfoCollection)serializer.Deserialize(reader);
            }

            return info;
        }
    }
}
