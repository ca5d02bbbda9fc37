using System.Globalization;
using System.IO;
using System.Resources;

namespace ElteLix.Administrator
{
    /// <summary>
    /// The console's administrator texts (resource ElteLix.Administrator.AdministratorText); while the
    /// resource is absent its set of texts is empty.
    /// </summary>
    internal static class AdministratorText
    {
        public static readonly ResourceManager ResourceManager = new TextResourceManager();

        private sealed class TextResourceManager : ResourceManager
        {
            public TextResourceManager()
                : base("ElteLix.Administrator.AdministratorText", typeof(AdministratorText).Assembly)
            {
            }

            protected override ResourceSet InternalGetResourceSet(CultureInfo culture, bool createIfNotExists, bool tryParents)
            {
                try {
                    return base.InternalGetResourceSet(culture, createIfNotExists, tryParents);
                } catch (MissingManifestResourceException) {
                    MemoryStream stream = new MemoryStream();
                    new ResourceWriter(stream).Generate();
                    stream.Position = 0;
                    return new ResourceSet(stream);
                }
            }
        }
    }
}
