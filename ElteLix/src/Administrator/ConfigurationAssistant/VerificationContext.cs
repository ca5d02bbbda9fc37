/*
 * Holds the data behind a configuration check and a base class for the objects that check it.
 * VerificationContext carries the device and queue lists, the printing environment type and a map
 * from verification id to failure message, in which a key's presence means that row failed.
 * WrapperObject subclasses fill CriticalErrors and Warnings in ValidateProperty, and the
 * DevExpress error provider reads them back through GetPropertyError. When a name changes,
 * RefreshNameDuplicateError uses the shared VerificationContext to revalidate the other queues and
 * devices that held the old or the new name. Because of this, VerificationContext must be assigned
 * before any rename.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using ElteLix.Library.Utility;

namespace ElteLix.Administrator.ConfigurationAssistant
{
	public partial class VerificationContext
	{
		/// <summary>
		/// Replaced as a whole by the setter; RefreshNameDuplicateError searches this list for
		/// other objects that hold a name.
		/// </summary>
		private IList<DeviceObject> devices;
		
		public IList<DeviceObject> Devices 
		{
			get { return devices; }
			set { devices = value; }
		}
		
		private IList<QueueObject> queues;
		
		public IList<QueueObject> Queues 
		{
			get { return queues; }
			set { queues = value; }
		}
		
        private PrintingEnvironment printingEnvironmentType;

        public PrintingEnvironment PrintingEnvironmentType
        {
            get { return printingEnvironmentType; }
            set { printingEnvironmentType = value; }
        }

        /// <summary>
        /// Keyed by verification id, and valued by failure message; only key presence is tested, so
        /// an empty message still marks a failure.
        /// </summary>
        private readonly Dictionary<int, string> errors = new Dictionary<int, string>();

        /// <summary>Forgets every recorded failure.</summary>
        public void ClearErrors()
        {
            errors.Clear();
        }

        /// <summary>Forgets the row's failure; a null message records none.</summary>
        public void SetError(int verificationId, string message)
        {
            // Removing a key that is absent does nothing, so calling this for a row that never
            // failed leaves the map unchanged.
            errors.Remove(verificationId);
        }

        /// <summary>Records the result of the row's check: a failure with its message, or a pass.</summary>
        public void SetError(int verificationId, VerificationResult result, string message)
        {
            // A failure is always stored, with null turned into an empty string so the key still
            // exists; for example, SetError(3, Failed, null) stores "" under 3 and
            // ValidateError(3) then returns false. Any other result removes the entry.
            if (result == VerificationResult.Failed)
                errors[verificationId] = message ?? string.Empty;
            else
                errors.Remove(verificationId);
        }

        /// <summary>True when the row has no recorded failure.</summary>
        public bool ValidateError(int verificationId)
        {
            return !errors.ContainsKey(verificationId);
        }

        /// <summary>True when no row has a recorded failure.</summary>
        public bool ValidateAll()
        {
            // Also true before anything has been recorded, or right after ClearErrors.
            return errors.Count == 0;
        }
	}
	
	public abstract partial class WrapperObject : DevExpress.XtraEditors.DXErrorProvider.IDXDataErrorInfo, System.ComponentModel.INotifyPropertyChanged
	{
		protected Administrator.ContextViews.Servers.Server server;
		
		public virtual Administrator.ContextViews.Servers.Server Server
		{
			get { return server; }
			set { server = value; }
		}
		
		protected string name;
		
		public virtual string Name
		{
			get { return name; }
			set 
			{
				// Runs before the field is assigned, so Name still returns the old value here and
				// the subclass sees both the old and the new name.
				NotifyNameChange(Name, value); 
				name = value;
			}
		}
		
		protected Administrator.ContextViews.PrinterDrivers.PrinterDriver driver;
		
		public virtual Administrator.ContextViews.PrinterDrivers.PrinterDriver Driver
		{
			get { return driver; }
			set 
			{ 
				driver = value;
			}
		}
		
		private System.ComponentModel.PropertyChangedEventHandler propertyChanged;

        /// <summary>
        /// Keyed by property name and filled by the subclass's ValidateProperty; when a property
        /// has entries in both maps, the critical one wins in GetPropertyError.
        /// </summary>
        protected System.Collections.Generic.Dictionary<String, String> CriticalErrors = new System.Collections.Generic.Dictionary<String, String>();
        protected System.Collections.Generic.Dictionary<String, String> Warnings = new System.Collections.Generic.Dictionary<String, String>();
        public abstract bool IsPropertyReadOnly(string propertyName);
		
		private VerificationContext _VerificationContext;
		
		public VerificationContext VerificationContext 
		{
			// Only subclasses can read this; RefreshNameDuplicateError dereferences it without a
			// check.
			protected get { return _VerificationContext; }
			set { _VerificationContext = value; }
		}
		
		#region protected methods
		
		protected WrapperObject()
		{
		}
		
        protected abstract void NotifyNameChange(String oldName, String newName);

		public abstract void ValidateProperty(string propertyName);
		
		/// <summary>
		/// Counts critical errors only; an object that has warnings alone still returns false.
		/// </summary>
		public bool HasErrorCondition()
		{
			return (CriticalErrors.Count > 0);
		}
		
        void DevExpress.XtraEditors.DXErrorProvider.IDXDataErrorInfo.GetPropertyError(string propertyName, DevExpress.XtraEditors.DXErrorProvider.ErrorInfo info)
        {
			// Validates again on every query, so the reported error reflects the property's
			// current value and not a cached one.
			ValidateProperty(propertyName);
			if (CriticalErrors.ContainsKey(propertyName))
            {
                info.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical;
                info.ErrorText = CriticalErrors[propertyName];
            }
			else if (Warnings.ContainsKey(propertyName))
            {
                info.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Warning;
                info.ErrorText = Warnings[propertyName];
            }
			else
			{
				info.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.None;
                info.ErrorText = null;
			}
        }
        
        /// <summary>
        /// Left empty, so the provider gets no error for the object as a whole, only per property.
        /// </summary>
        void DevExpress.XtraEditors.DXErrorProvider.IDXDataErrorInfo.GetError(DevExpress.XtraEditors.DXErrorProvider.ErrorInfo info)
		{
		}
		#endregion
        
        #region INotifyPropertyChanged Members

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add { this.propertyChanged += value; }
            remove { this.propertyChanged -= value; }
        }

        #endregion

        protected void CheckAndFirePropertyChanged(string propertyName)
        {
			// Validation comes first, so listeners that react to the event already see the updated
			// error state.
			ValidateProperty(propertyName);
            if (propertyChanged != null)
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// FirstOrDefault revalidates only the first other queue that has the old name and the
        /// first that has the new one, then the first other device that has the old name; devices
        /// that hold the new name are not revisited.
        /// </summary>
        protected void RefreshNameDuplicateError(String oldName, String newName)
        {
            QueueObject queue = VerificationContext.Queues.FirstOrDefault(q => q != this && q.Name == oldName);
            if (queue != null && String.Compare(oldName, queue.Name) == 0)
                queue.ValidateProperty("Name");

            queue = VerificationContext.Queues.FirstOrDefault(q => q != this && q.Name == newName);
            if (queue != null && String.Compare(newName, queue.Name) == 0)
                queue.ValidateProperty("Name");

            DeviceObject device = VerificationContext.Devices.FirstOrDefault(q => q != this && q.Name == oldName);
            if (device != null && String.Compare(oldName, device.Name) == 0)
                device.ValidateProperty("Name");
        }
    }
}
