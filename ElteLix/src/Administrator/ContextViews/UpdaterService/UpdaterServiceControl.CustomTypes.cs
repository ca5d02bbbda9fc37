using System.Windows.Forms.Integration;
using ElteLix.Administrator.Controls;

namespace ElteLix.Administrator.ContextViews.UpdaterService
{
	public partial class UpdaterServiceControl : ContextViewControl
	{
        private ElementHost elementHost1;
        private ElementHost elementHost2;
        private ElteLix.Administrator.Updater.Service.Client.PackageManager packageManager;
                        
    }
}
