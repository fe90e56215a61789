using System;

namespace Ixrora.Practices.ConfigurationManagement.Light.FileChangeMarker
{
    /// <summary>
    /// File change FileSet mode
    /// </summary>
    [Flags()]
    public enum FileChangeMarkerFileSetMode
    {
        /// <summary>
        /// No mode filter.
        /// </summary>
        All = 0,
        /// <summary>
        /// Last modified file mode .
        /// </summary>
        Change = 1,
        /// <summary>
        /// New file mode.
        /// </summary>
        Create = 2,
        /// <summary>
        /// Deleted file mode.
        /// </summary>
        Delete = 4
    }
}
