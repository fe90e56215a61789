using System.Collections.Generic;

namespace Ixrora.Practices.ConfigurationManagement.Light.FileChangeMarker
{
    /// <summary>
    /// Collection of FileChangeMarkerFileInfo objects
    /// </summary>
    public class FileChangeMarkerFileInfoCollection : List<FileChangeMarkerFileInfo>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FileChangeMarkerFileInfoCollection"/> class.
        /// </summary>
        public FileChangeMarkerFileInfoCollection()
            : base()
        {
        }
    }
}
