using System;
using System.ServiceProcess;

namespace ElteLix.Administrator.ContextViews.Servers
{
    /// <summary>
    /// A service of this machine watched by name (the database service a view waits on): UpdateServiceStatus asks the
    /// service control manager and raises PropertyChanged for "Exists", "CanPauseAndContinue" and "_controlsAccepted"
    /// (running or stopped) when they change. A service the manager does not know, or cannot tell, is absent and stopped.
    /// </summary>
    public partial class Service
    {
        private bool exists;
        private bool isRunning;
        private bool isStopped = true;
        private bool canPauseAndContinue;

        public static Service GetInstance(string serviceName)
        {
            Service service = new Service(null, null) { Name = serviceName };
            service.UpdateServiceStatus();
            return service;
        }

        [System.ComponentModel.Browsable(false)]
        public bool Exists { get { return this.exists; } }

        [System.ComponentModel.Browsable(false)]
        public bool IsRunning { get { return this.isRunning; } }

        [System.ComponentModel.Browsable(false)]
        public bool IsStopped { get { return this.isStopped; } }

        [System.ComponentModel.Browsable(false)]
        public bool CanPauseAndContinue { get { return this.canPauseAndContinue; } }

        public void UpdateServiceStatus()
        {
            bool nowExists = false, running = false, stopped = true, canPause = false;
            try
            {
                using (ServiceController controller = new ServiceController(this.Name))
                {
                    ServiceControllerStatus status = controller.Status;
                    nowExists = true;
                    running = status == ServiceControllerStatus.Running;
                    stopped = status == ServiceControllerStatus.Stopped;
                    canPause = controller.CanPauseAndContinue;
                }
            }
            catch (InvalidOperationException) { }
            catch (NotImplementedException) { }
            catch (System.ComponentModel.Win32Exception) { }

            bool controlsChanged = running != this.isRunning || stopped != this.isStopped;
            this.isRunning = running;
            this.isStopped = stopped;
            if (nowExists != this.exists)
            {
                this.exists = nowExists;
                this.NotifyPropertyChanged("Exists");
            }
            if (canPause != this.canPauseAndContinue)
            {
                this.canPauseAndContinue = canPause;
                this.NotifyPropertyChanged("CanPauseAndContinue");
            }
            if (controlsChanged)
                this.NotifyPropertyChanged("_controlsAccepted");
        }
    }
}
