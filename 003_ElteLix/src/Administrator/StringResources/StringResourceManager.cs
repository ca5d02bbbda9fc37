using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator
{
    /// <summary>The console's string resources by key (SR); a key that they do not hold stands for itself.</summary>
    public sealed class StringResourceManager
    {
        public static readonly StringResourceManager Instance = new StringResourceManager();

        private StringResourceManager()
        {
        }

        public string this[string key]
        {
            get { return SR.LoadString(key); }
        }

        /// <summary>Whether the resources hold the key.</summary>
        public bool KeyExists(string key)
        {
            return key != null && SR.LoadString(key) != key;
        }
    }
}
