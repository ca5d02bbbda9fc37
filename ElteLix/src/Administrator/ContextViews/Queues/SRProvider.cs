namespace ElteLix.Administrator.StringResources
{
    /// <summary>The console's string resources behind one instance, for the code that reads them through a provider.</summary>
    public sealed class SRProvider
    {
        public static readonly SRProvider Instance = new SRProvider();

        private SRProvider()
        {
        }

        public string GetString(string key)
        {
            return SR.GetString(key);
        }
    }
}
