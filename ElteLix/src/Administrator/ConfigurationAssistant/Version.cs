namespace ElteLix.Administrator.ConfigurationAssistant
{
    /// <summary>The server software releases the configuration assistant tells apart, oldest first.</summary>
    public enum Version
    {
        DynamicPromotion,
        WindowsRelease,
        Future
    }
}
