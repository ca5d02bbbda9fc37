using System;
using System.Collections.ObjectModel;
using System.Xml.Schema;
using ElteLix.LoggingLibrary.Properties;

namespace ElteLix.LoggingLibrary
{
    /// <summary>
    /// Represents an event schema.
    /// </summary>
    public class EventEntrySchema
    {
        private String name;
        private UInt32 id;
        private EventEntryKeywords keywords;
        private String keywordsDescription;
        private EventEntryLevel level;
        private UInt32 opcode;
        private String opcodeName;
        private ReadOnlyCollection<String> payload;
        private Guid providerId;
        private String providerName;
        private UInt32 version;

        /// <summary>
        /// Initializes a new instance of the EventEntrySchema class.
        /// </summary>
        public EventEntrySchema()
        {
        }

        /// <summary>
        /// Gets or sets the name
        /// </summary>
        public String Name { get { return name; } set { name = value; } }
        /// <summary>
        /// Gets or sets the id
        /// </summary>
        public UInt32 Id { get { return id; } set { id = value; } }
        /// <summary>
        /// gets or sets the keywords
        /// </summary>
        public EventEntryKeywords Keywords { get { return keywords; } set { keywords = value; } }
        /// <summary>
        /// gets or sets the keyword description
        /// </summary>
        public String KeywordsDescription { get { return keywordsDescription; } set { keywordsDescription = value; } }
        /// <summary>
        /// gets or sets the level.
        /// </summary>
        public EventEntryLevel Level { get { return level; } set { level = value; } }
        /// <summary>
        /// gets or sets the opCode.
        /// </summary>
        public UInt32 OpCode { get { return opcode; } set { opcode = value; } }
        /// <summary>
        /// gets or sets the opcode name.
        /// </summary>
        public String OpcodeName { get { return opcodeName; } set { opcodeName = value; } }
        /// <summary>
        /// gets or sets the payload.
        /// </summary>
        public ReadOnlyCollection<String> Payload { get { return payload; } set { payload = value; } }
        /// <summary>
        /// gets or sets the providerId.
        /// </summary>
        public Guid ProviderId { get { return providerId; } set { providerId = value; } }
        /// <summary>
        /// gets or sets the providerName.
        /// </summary>
        public String ProviderName { get { return providerName; } set { providerName = value; } }
        /// <summary>
        /// gets or sets the version.
        /// </summary>
        public UInt32 Version { get { return version; } set { version = value; } }
    }
}
