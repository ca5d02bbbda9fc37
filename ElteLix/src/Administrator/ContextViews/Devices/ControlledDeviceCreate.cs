namespace ElteLix.Administrator.ContextViews.Devices
{
    using ElteLix.Administrator;
    using ElteLix.Administrator.Security;
    using ElteLix.Administrator.StringResources;
    using ElteLix.Uniprint.BaseComClient;
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Security.Permissions;

    [AdministratorHelpTopic(13060), CreateResourcePermission(SecurityAction.Demand, ReferenceType="Context:Devices"), SRDisplayName("ControlledDevice.Insert.DisplayName")]
    public class ControlledDeviceCreate : ControlledDevice, IDatabaseCreateAction, IInsertionValidation, IBindingListInsertionCheck
    {
        public ControlledDeviceCreate()
        {
            base.InputPoolEnabled = false;
            base.OutputPoolEnabled = false;
            base.EnablePrintQualityChecking = false;
            base.SystemDuplex = false;
            base.Active = true; // also where the edition offers no Active property to set
            if (WorkbenchApplication.RunningAsStartCenter)
            {
                base.ManagedDeviceFunctions = ManagedDeviceFunctionType.Embedded;
            }
            else if (WorkbenchApplication.IsTouch)
            {
                base.ManagedDeviceFunctions = ManagedDeviceFunctionType.EmbeddedWithUPD;
            }
            this.CopyLines = new CopyLineConfiguration(string.Empty);
            DataObject.MarkAsInserted(this);
        }

        public void Create(PSComDBClient dbClient)
        {
            InsertRow(dbClient);
            Update(dbClient);
        }

        public InsertValidationResult InsertionValidation(PropertyGrid propertyGrid)
        {
            foreach (ControlledDevice device in DataObjectManager<ControlledDevice>.Instance.DataObjects)
            {
                if (device.Name == this.Name)
                {
                    propertyGrid.Refresh();
                    return DataObjectUtilities.FailureDisplayMessage(string.Format(SR.GetString("Duplicate Identifier"), device.Name));
                }
            }
            if (!this.CheckForSpecialCharacters(this.Name.ToUpper()))
            {
                propertyGrid.Refresh();
                return DataObjectUtilities.FailureDisplayMessage(SR.GetString("Device.InvalidName"));
            }
            if (base.ManagedDeviceFunctions == ManagedDeviceFunctionType.Embedded)
            {
                foreach (ControlledDevice device in DataObjectManager<ControlledDevice>.Instance.DataObjects)
                {
                    if (device.ManagedDeviceFunctions == ManagedDeviceFunctionType.Embedded)
                    {
                        propertyGrid.Refresh();
                        return DataObjectUtilities.FailureDisplayMessage(SR.GetString("ControlledDeviceCreate.EmbeddedValidationMessage"));
                    }
                }
            }
            string excludeAttributeName = "PrinterDriverId";
            if ((string.IsNullOrEmpty(this.PrinterDriverId) || (this.PrinterDriverId.ToString() == Guid.Empty.ToString("B"))) && ((base.ManagedDeviceFunctions == ManagedDeviceFunctionType.Embedded) || (base.ManagedDeviceFunctions == ManagedDeviceFunctionType.EmbeddedWithUPD)))
            {
                excludeAttributeName = null;
            }
            return DataObjectUtilities.ValidatePropertySet(this, excludeAttributeName, true);
        }

        public bool CanInsertDataObject(IBindingList bindingList, DataObject item)
        {
            if (bindingList.Count == 0)
            {
                return true;
            }
            ControlledDevice device = (from d in bindingList.OfType<ControlledDevice>()
                where ((ControlledDeviceCreate) item).CopyLines.ControlledDeviceId == d.Id
                select d).SingleOrDefault<ControlledDevice>();
            if (device != null)
            {
                base.OnInformation(this, new LogInformationEventArgs(string.Format(SR.GetString("CopyLineConfiguration.ConfigurationExists"), ((ControlledDeviceCreate) item).CopyLines.ControlledDeviceId)));
                return false;
            }
            if ((item as ControlledDeviceCreate).CopyLines.ControlledDeviceId != 0)
            {
                base.OnInformation(this, new LogInformationEventArgs(string.Format(SR.GetString("CopyLineConfiguration.NoMatchingDevice"), ((ControlledDeviceCreate) item).CopyLines.ControlledDeviceId)));
                return false;
            }
            return true;
        }

        public override string SRRootName
        {
            get
            {
                return this.GetType().ToString();
            }
        }
    }
}
