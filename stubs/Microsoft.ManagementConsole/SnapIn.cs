// Stand-in for MMC 3.0's library (Microsoft.ManagementConsole): the snap-in, its image lists, installer and attributes.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.Drawing;

namespace Microsoft.ManagementConsole
{
    /// <summary>What a host sees of a snap-in: its tree, images and start/stop hooks. Deliberately no Console property.</summary>
    public abstract class SnapInBase
    {
        private ScopeNode rootNode;
        private readonly SnapInImageList smallImages = new SnapInImageList();
        private readonly SnapInImageList largeImages = new SnapInImageList();

        public ScopeNode RootNode
        {
            get { return rootNode; }
            set
            {
                rootNode = value;
                if (value != null)
                {
                    value.Attach(this, null);
                }
                NotifyChanged(null);
            }
        }

        public SnapInImageList SmallImages { get { return smallImages; } }

        public SnapInImageList LargeImages { get { return largeImages; } }

        protected virtual void OnInitialize()
        {
        }

        protected virtual void OnShutdown(AsyncStatus status)
        {
        }

        /// <summary>Raised when a node (null: the whole tree) changed its name, image, children, views or actions.</summary>
        internal event Action<ScopeNode> Changed;

        /// <summary>Raised when the snap-in asks the host to select a node.</summary>
        internal event Action<ScopeNode> SelectRequested;

        /// <summary>The node the host has selected.</summary>
        internal ScopeNode Selected { get; set; }

        internal void Initialize()
        {
            OnInitialize();
        }

        internal void Shutdown()
        {
            OnShutdown(new AsyncStatus());
        }

        internal void NotifyChanged(ScopeNode node)
        {
            Action<ScopeNode> handler = Changed;
            if (handler != null)
            {
                handler(node);
            }
        }

        internal void RequestSelect(ScopeNode node)
        {
            Action<ScopeNode> handler = SelectRequested;
            if (handler != null)
            {
                handler(node);
            }
        }
    }

    public abstract class SnapIn : SnapInBase
    {
    }

    /// <summary>The snap-in's images; nodes and actions refer to them by index.</summary>
    public class SnapInImageList
    {
        private readonly List<Image> images = new List<Image>();

        internal int Count { get { return images.Count; } }

        internal Image this[int index] { get { return images[index]; } }

        public void Add(Image image)
        {
            images.Add(image);
        }

        public void Add(Icon icon)
        {
            images.Add(icon == null ? null : icon.ToBitmap());
        }

        public void Clear()
        {
            images.Clear();
        }
    }

    /// <summary>Registers the snap-in; run by InstallUtil. Nothing to register with no MMC here.</summary>
    [RunInstaller(true)]
    public class SnapInInstaller : Installer
    {
        public SnapInInstaller()
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class SnapInSettingsAttribute : Attribute
    {
        public SnapInSettingsAttribute(string snapInId)
        {
            SnapInId = new Guid(snapInId);
        }

        internal Guid SnapInId { get; private set; }

        public string ConfigurationFile { get; set; }

        public string DisplayName { get; set; }

        public string Description { get; set; }
    }

    /// <summary>Names the native resource file and its string/icon ids that MMC's About box reads.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class SnapInAboutAttribute : Attribute
    {
        public SnapInAboutAttribute(string resourceModule)
        {
            ResourceModule = resourceModule;
        }

        internal string ResourceModule { get; private set; }

        public int DisplayNameId { get; set; }

        public int DescriptionId { get; set; }

        public int VendorId { get; set; }

        public int VersionId { get; set; }

        public int IconId { get; set; }

        public int LargeFolderBitmapId { get; set; }

        public int SmallFolderBitmapId { get; set; }

        public int SmallFolderSelectedBitmapId { get; set; }

        public bool ApplicationBaseRelative { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class SnapInHelpTopicAttribute : Attribute
    {
        public SnapInHelpTopicAttribute(string helpTopic)
        {
            HelpTopic = helpTopic;
        }

        public string HelpTopic { get; private set; }

        public bool ApplicationBaseRelative { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class SnapInLinkedHelpTopicAttribute : Attribute
    {
        public SnapInLinkedHelpTopicAttribute(string helpTopic)
        {
            HelpTopic = helpTopic;
        }

        internal string HelpTopic { get; private set; }

        public bool ApplicationBaseRelative { get; set; }
    }
}
