namespace Ixrora.Practices.Common.Light.Logging
{
	/// <summary>
	/// Logging extensions enumarations
	/// </summary>
    public enum LogLevel
    {
        /// <summary>
        /// Log for information levels.
        /// </summary>
        Info = 0,

        /// <summary>
        /// Category for warning levels.
        /// </summary>
        Warning = 1,

        /// <summary>
        /// Category for error levels.
        /// </summary>
        Error = 2,

        /// <summary>
        /// Category for debug levels.
        /// </summary>
        Debug = 3
    }

	/// <summary>
	/// Logging formats enumarations
	/// </summary>
    public enum LogFormat
    {
        /// <summary>
        /// Created in regular text format
        /// </summary>
        Text = 0,

        /// <summary>
        /// Created in regular xml format
        /// </summary>
        Xml = 1
    }
}
