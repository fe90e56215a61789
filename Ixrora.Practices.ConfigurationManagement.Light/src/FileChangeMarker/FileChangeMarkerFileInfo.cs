/*
 * Pairs a file path with a hash string, both written as XML attributes named after the properties.
 */
using System;
using System.Xml.Serialization;
using System.Security.Cryptography;

namespace Ixrora.Practices.ConfigurationManagement.Light.FileChangeMarker
{
    public class FileChangeMarkerFileInfo
    {
        [XmlAttribute]
        public string FilePath
        {
            get;
            set;
        }

        [XmlAttribute]
        public string HashCode
        {
            get;
            set;
        }
    }
}
