using System;
using System.Collections.Generic;
using System.Linq;
using ElteLix.Administrator.ContextViews.UITypeEditors;

namespace ElteLix.Administrator.ContextViews.EvritroStations
{
    /// <summary>The family a terminal type definition belongs to.</summary>
    public enum XmlClasses { Unknown, PC, EDI }

    /// <summary>Where a terminal type is deployed.</summary>
    public class XmlDeploymentContext
    {
        public string PSI { get; set; }
        public string StationIdentifier { get; set; }
    }

    /// <summary>A menu of a terminal type: a named section with its section menus.</summary>
    public class XmlTerminalMenuItem
    {
        List<XmlTerminalMenuItem> sectionMenus = new List<XmlTerminalMenuItem>();
        public string Name { get; set; }
        public List<XmlTerminalMenuItem> SectionMenus { get { return sectionMenus; } }
        public XmlTerminalMenuItem PrimaryMenu { get; set; }
        public virtual void Reset()
        {
            sectionMenus.Clear();
            PrimaryMenu = null;
        }
    }

    /// <summary>
    /// The terminal type of a release station: its gateway definition (menu items, deployment) as listed by the
    /// server, and the attribute flags an EDI station stores beside it.
    /// </summary>
    public partial class XmlTerminalType : XmlTerminalMenuItem, IListBoxItem
    {
        public static readonly XmlTerminalType Unused = new XmlTerminalType(0);
        public static readonly XmlTerminalType MfdEnabled = new XmlTerminalType(0x1);
        public static readonly XmlTerminalType MfdCapEnabled = new XmlTerminalType(0x2);
        public static readonly XmlTerminalType MfdSmpEnabled = new XmlTerminalType(0x4);
        public static readonly XmlTerminalType WaitForAuth = new XmlTerminalType(0x8);

        public static readonly XmlTerminalType Payment = new EDIGateway { Name = "Payment", Uri = "Payment" };
        public static readonly XmlTerminalType Copy = new PCGateway { Name = "Copy", Uri = "Copy" };
        public static readonly XmlTerminalType LOCK_DOC = new EDIGateway { Name = "LOCK_DOC", Uri = "LOCK_DOC" };
        public static readonly XmlTerminalType WINCPD_ENV_TASKMON = new PCGateway { Name = "WINCPD_ENV_TASKMON", Uri = "WINCPD_ENV_TASKMON" };
        public static readonly Type[] SupportedTypes = { typeof(PCGateway), typeof(EDIGateway) };

        public const string EdiExternalDevice = "EdiExternalDevice";
        List<XmlTerminalMenuItem> menuItems = new List<XmlTerminalMenuItem>();
        XmlDeploymentContext deploymentContext = new XmlDeploymentContext();

        public XmlTerminalType() { }
        public XmlTerminalType(int flags) { Flags = flags; }

        public int Id { get; set; }
        public int Flags { get; private set; }
        public string Uri { get; set; }
        public bool PsProtected { get; set; }
        public string BuddyExe { get; set; }
        public XmlDeploymentContext DeploymentContext { get { return deploymentContext; } }
        public List<XmlTerminalMenuItem> MenuItems { get { return menuItems; } }
        public virtual XmlClasses MembershipClass { get { return XmlClasses.Unknown; } }

        public string ListBoxDisplayName { get { return Name; } }
        public int ListBoxId { get { return Id; } }
        public string DisplayText { get { return Name; } }
        public object Value { get { return this; } }

        public void ReplaceMenus(IEnumerable<XmlTerminalMenuItem> items)
        {
            menuItems = items.ToList();
        }

        public void AddEdiExternalDevice()
        {
            if (!menuItems.Any(m => m.Name == EdiExternalDevice))
                menuItems.Add(new XmlTerminalMenuItem { Name = EdiExternalDevice });
        }

        public void RemoveEdiExternalDevice()
        {
            menuItems.RemoveAll(m => m.Name == EdiExternalDevice);
        }

        /// <summary>The helper program the station starts: the external device's, while the type has one.</summary>
        public void UpdateBuddyExe()
        {
            BuddyExe = menuItems.Any(m => m.Name == EdiExternalDevice) ? EdiExternalDevice : null;
        }

        public PSStationSettings GetPsStationSettings()
        {
            return menuItems.OfType<PSStationSettings>().FirstOrDefault()
                ?? new PSStationSettings(menuItems.FirstOrDefault(m => m.Name == PSStationSettings.ClassId));
        }

        public string ToString(string format) { return Flags.ToString(format); }
        public override string ToString() { return Name ?? Flags.ToString(); }

        public static XmlTerminalType operator |(XmlTerminalType a, XmlTerminalType b) { return new XmlTerminalType(a.Flags | b.Flags); }
        public static XmlTerminalType operator &(XmlTerminalType a, XmlTerminalType b) { return new XmlTerminalType(a.Flags & b.Flags); }
        public static explicit operator int(XmlTerminalType t) { return t == null ? 0 : t.Flags; }
        public static bool operator ==(XmlTerminalType a, XmlTerminalType b) { return Equals(a, b); }
        public static bool operator !=(XmlTerminalType a, XmlTerminalType b) { return !Equals(a, b); }

        public override bool Equals(object obj)
        {
            XmlTerminalType other = obj as XmlTerminalType;
            return other != null && other.GetType() == GetType() && other.Flags == Flags
                && string.Equals(other.Uri, Uri, StringComparison.OrdinalIgnoreCase) && other.Name == Name;
        }

        public override int GetHashCode() { return Flags ^ (Uri ?? Name ?? string.Empty).ToUpperInvariant().GetHashCode(); }
    }

    /// <summary>A PC station's terminal type; as a menu item of another type, one ini file's settings.</summary>
    public class PCGateway : XmlTerminalType
    {
        public override XmlClasses MembershipClass { get { return XmlClasses.PC; } }
    }

    /// <summary>An EDI (device-embedded) station's terminal type.</summary>
    public class EDIGateway : XmlTerminalType
    {
        public override XmlClasses MembershipClass { get { return XmlClasses.EDI; } }

        public static PCGateway CreatePsIniGateway()
        {
            return new PSStationSettings(null);
        }

        /// <summary>True when the operations include no adding of value (money) at the station.</summary>
        public static bool CannotMakeMoneyOperation(EvritroStationOperationTypes operationType)
        {
            return (operationType & EvritroStationOperationTypes.AddValue) == 0;
        }
    }

    /// <summary>The ps.ini settings of a station (the PC gateway named <see cref="ClassId"/>).</summary>
    public class PSStationSettings : PCGateway
    {
        public const string ClassId = "ps.ini";

        public PSStationSettings(XmlTerminalMenuItem source)
        {
            Name = ClassId;
            if (source != null)
            {
                SectionMenus.AddRange(source.SectionMenus);
                PrimaryMenu = source.PrimaryMenu;
            }
        }

        public EDIGateway GenerateEdiGateway()
        {
            EDIGateway gateway = new EDIGateway { Name = Name };
            gateway.MenuItems.Add(this);
            return gateway;
        }
    }
}
