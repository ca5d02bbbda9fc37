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

        /// <summary>
        /// The type whose string resources (its SRDisplayName) describe objects of the type: the type itself when it
        /// declares them, else (inherit) its nearest base type that does; null when none does, or an error when asked.
        /// </summary>
        public static System.Type GetStringResourceType(System.Type type, bool inherit, bool throwIfMissing)
        {
            for (System.Type candidate = type; candidate != null; candidate = inherit ? candidate.BaseType : null)
            {
                if (candidate.IsDefined(typeof(SRDisplayNameAttribute), false))
                    return candidate;
            }
            if (throwIfMissing)
                throw new System.ArgumentException("No string resources describe " + type, "type");
            return null;
        }

        /// <summary>Whether the resources hold the key.</summary>
        public bool KeyExists(string key)
        {
            return key != null && SR.LoadString(key) != key;
        }
    }
}
