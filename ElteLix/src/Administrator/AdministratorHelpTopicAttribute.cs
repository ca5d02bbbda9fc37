/*
 * Attribute that tags a class or property, once per target, with a help topic string, a nullable
 * numeric id, or both; each single-argument constructor leaves the other value null.
 */
using System;

namespace ElteLix.Administrator
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property, AllowMultiple = false)]
    public class AdministratorHelpTopicAttribute : Attribute
    {
        private string helpTopic;
        private int? id;

        public AdministratorHelpTopicAttribute() { }
        public AdministratorHelpTopicAttribute(string helpTopic, int? id)
        {
            this.helpTopic = helpTopic;
            this.id = id;
        }

        public AdministratorHelpTopicAttribute(string helpTopic) : this(helpTopic, null) { }
        public AdministratorHelpTopicAttribute(int id) : this(null, id) { }

        public string HelpTopic { get { return helpTopic; } set { helpTopic = value; } }
        public int? Id { get { return id; } set { id = value; } }

    }
}
