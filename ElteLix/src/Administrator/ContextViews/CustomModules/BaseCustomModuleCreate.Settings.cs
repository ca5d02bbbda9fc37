using System.ComponentModel;
using ElteLix.Administrator.Security;

namespace ElteLix.Administrator.ContextViews.CustomModules
{
    /// <summary>
    /// The spool-queue settings a custom module is created with (the CCustomModuleInsert parameters 0 to 12)
    /// and the resource object it is registered under.
    /// </summary>
    public partial class BaseCustomModuleCreate
    {
        [Browsable(false)]
        public string Class { get; set; }

        [Browsable(false)]
        public int Duplex { get; set; }

        [Browsable(false)]
        public int FidelityFactor { get; set; }

        [Browsable(false)]
        public int GrayScale { get; set; }

        [Browsable(false)]
        public int Image { get; set; }

        [Browsable(false)]
        public int ImageCompression { get; set; }

        [Browsable(false)]
        public int ImageResolution { get; set; }

        [Browsable(false)]
        public int PDFJob { get; set; }

        [Browsable(false)]
        public int ProcessingZones { get; set; }

        [Browsable(false)]
        public string Text { get; set; }

        [Browsable(false)]
        public string Logo { get; set; }

        /// <summary>The resource object the module is registered under (until one is set: the data object's own).</summary>
        [Browsable(false)]
        public ResourceObject ResourceObject
        {
            get { return resourceObject ?? (resourceObject = base.GetResourceObject()); }
            set { resourceObject = value; }
        }

        private ResourceObject resourceObject;

        /// <summary>The module's flags as its list entry shows them.</summary>
        [Browsable(false)]
        public string DisplayFlags
        {
            get { return this.ModuleFlags.ToString(); }
        }
    }
}
