namespace Ixrora.Practices.ConfigurationManagement.Light.Tests
{
    /// <summary>
    /// Test state enum
    /// </summary>
    public enum TestStateEnum
    {
        /// <summary>
        /// Not executed yet.
        /// </summary>
        NonExecuted,
        /// <summary>
        /// Failed
        /// </summary>
        Failed,
        /// <summary>
        /// Sucess
        /// </summary>
        Succeded,
        /// <summary>
        /// Test executing.
        /// </summary>
        Executing
    }

    /// <summary>
    /// Test language enum
    /// </summary>
    public enum TestFileLanguage
    {
        /// <summary>
        /// No language defined.
        /// </summary>
        None,
        /// <summary>
        /// Selenium
        /// </summary>
        Selenium,
        /// <summary>
        /// SITE.Service tests.
        /// </summary>
        SITEService
    }
}
