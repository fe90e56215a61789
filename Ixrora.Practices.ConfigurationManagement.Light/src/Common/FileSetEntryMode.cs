namespace Ixrora.Practices.ConfigurationManagement.Light.Common
{
    /// <summary>
    /// File Set Entry Mode
    /// </summary>
    public enum FileSetEntryMode
    {
        /// <summary>
        /// Include mode
        /// </summary>
        Include,
        /// <summary>
        /// Exclude mode
        /// </summary>
        Exclude
    }
}
