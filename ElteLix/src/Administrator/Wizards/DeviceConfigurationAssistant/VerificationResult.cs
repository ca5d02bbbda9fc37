namespace ElteLix.Administrator.ConfigurationAssistant
{
    /// <summary>
    /// The outcome of a check of a row the assistant verifies.
    /// </summary>
    public enum VerificationResult
    {
        Passed,
        Failed
    }
}
