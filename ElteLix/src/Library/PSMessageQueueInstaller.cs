using System;
using System.Configuration.Install;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Messaging;
using System.Messaging.Design;
using Microsoft.Win32;

namespace ElteLix.Library
{
	public class PSMessageQueueInstaller
	{
		private string label;
		private bool transactional;
		private string path;
		private bool useJournalQueue;
		private bool authenticate;
		private short basePriority;
		private long maximumQueueSize = MessageQueue.InfiniteQueueSize;
		private long maximumJournalSize = MessageQueue.InfiniteQueueSize;
		private Guid category = Guid.Empty;

		private EncryptionRequired encryptionRequired = EncryptionRequired.Optional;
		private AccessControlList permissions;	
	
		public PSMessageQueueInstaller()
		{
			label = string.Empty;
			permissions = new AccessControlList();
			path = string.Empty;
		}

		/// <summary>
		/// Creates a queue with the specified path.
		/// </summary>
		public void Install()
		{
			if ((path == null) || (path == string.Empty))
				throw new ArgumentException("MessageQueueInstaller_ArgumentRequired");

			MessageQueue queue = MessageQueue.Create(path, transactional);
			queue.Authenticate    = authenticate;
			queue.EncryptionRequired = encryptionRequired;
			queue.BasePriority = basePriority;
			queue.Label = label;
			queue.MaximumJournalSize = maximumJournalSize;
			queue.MaximumQueueSize = maximumQueueSize;
			queue.UseJournalQueue = useJournalQueue;
			queue.Category = category;
            queue.Close();
		}

		/// <summary>
		/// Deletes the queue with the specified path.
		/// </summary>
		public void Uninstall()
		{
			if ((path == null) || (path == string.Empty))
				throw new ArgumentException("MessageQueueInstaller_ArgumentRequired");
	
			MessageQueue.Delete(path);
		}
		

		/// <summary>
		/// Gets or sets a value indicating whether to send authenticated messages only.
		/// </summary>
		[DefaultValue(false)]
		public bool Authenticate
		{
			get	{return authenticate;}
			set	{authenticate = value;}
		}

		/// <summary>
		/// Gets or sets the base priority associated with all transactions within this queue.
		/// </summary>
		[DefaultValue((short)0)]
		public short BasePriority
		{
			get	{return basePriority;}
			set	{basePriority = value;}
		}

		/// <summary>
		/// Gets or sets the identifier that categorizes the queue.
		/// </summary>
		[TypeConverter(typeof(GuidConverter))]
		public Guid Category
		{
			get	{return category;}
			set	{category = value;}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the queue accepts encrypted messages.
		/// </summary>
		[DefaultValue(EncryptionRequired.Optional)]
		public EncryptionRequired EncryptionRequired
		{
			get	{return encryptionRequired;}
			set
			{
				if (!EncryptionRequired.IsDefined(typeof(EncryptionRequired), value))
					throw new InvalidEnumArgumentException("value", (int)value, 
						typeof(EncryptionRequired));
				encryptionRequired = value;
			}
		}

		/// <summary>
		/// Gets or sets the description for the queue.
		/// </summary>
		[DefaultValue("")]
		public string Label
		{
			get	{return label;}
			set	{label = value;}
		}

		/// <summary>
		/// Gets or sets the maximum allowed size of the queue journal.
		/// </summary>
		[TypeConverter(typeof(SizeConverter))]
		public long MaximumJournalSize
		{
			get	{return maximumJournalSize;}
			set	{maximumJournalSize = value;}
		}

		/// <summary>
		/// Gets or sets the maximum allowed size of the queue.
		/// </summary>
		[TypeConverter(typeof(SizeConverter))]
		public long MaximumQueueSize
		{
			get	{return maximumQueueSize;}
			set	{maximumQueueSize = value;}
		}

		/// <summary>
		/// Gets or sets the path of the queue that will be created.
		/// </summary>
		[Editor(typeof(QueuePathEditor), typeof(UITypeEditor))]
		public string Path
		{
			get	{return path;}
			set	{path = value;}
		}

		/// <summary>
		/// Gets the permissions allocated for the queue.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public AccessControlList Permissions
		{
			get {return permissions;}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the queue accepts recoverable (transactional) messages.
		/// </summary>
		[DefaultValue(false)]
		public bool Transactional
		{
			get {return transactional;}
			set	{transactional = value;}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to use the queue journal.
		/// </summary>
		[DefaultValue(false)]
		public bool UseJournalQueue
		{
			get	{return useJournalQueue;}
			set	{useJournalQueue = value;}
		}
	}
}
