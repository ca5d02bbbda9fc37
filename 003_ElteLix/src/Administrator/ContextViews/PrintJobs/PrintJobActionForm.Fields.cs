namespace ElteLix.Administrator.ContextViews.PrintJobs
{
    partial class PrintJobActionForm
    {
        /// <summary>The form's texts, looked up by their readable keys.</summary>
        private readonly LocaleStrings locale = new LocaleStrings();

        private DevExpress.Utils.ImageCollection imageCollection1;

        private sealed class LocaleStrings
        {
            public string GetString(string key)
            {
                return Localization.GetString(key);
            }
        }
    }
}
