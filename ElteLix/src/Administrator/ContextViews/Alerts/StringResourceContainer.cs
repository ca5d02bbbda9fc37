/*
 * The alert views' readable strings by key; a key the resources do not hold stands for itself.
 */
namespace ElteLix.Administrator.ContextViews.Alerts
{
    using System.Resources;

    internal class StringResourceContainer
    {
        public static readonly StringResourceContainer Instance = new StringResourceContainer();

        private readonly ResourceManager manager =
            new ResourceManager("ElteLix.Administrator.ContextViews.Alerts.Alerts", typeof(StringResourceContainer).Assembly);

        public string this[string key]
        {
            get { return ResourceLookup.Get(this.manager, key); }
        }
    }
}
