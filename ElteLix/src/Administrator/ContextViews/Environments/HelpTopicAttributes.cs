/*
 * Help topics that a data object sets on itself when it is made: the topic of its properties in the
 * property grid, and the topic of the insert dialog its Create type opens. Set registers the topic as an
 * attribute of that one object, where TypeDescriptor.GetAttributes(object) finds it.
 */
namespace ElteLix.Administrator.ContextViews
{
    using System;
    using System.ComponentModel;

    [AttributeUsage(AttributeTargets.Class)]
    public class PropertyHelpTopicAttribute : AdministratorHelpTopicAttribute
    {
        public PropertyHelpTopicAttribute(int id) : base(id)
        {
        }

        public static void Set(object component, int id)
        {
            TypeDescriptor.AddAttributes(component, new PropertyHelpTopicAttribute(id));
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ControlHelpTopicAttribute : AdministratorHelpTopicAttribute
    {
        public ControlHelpTopicAttribute(int id) : base(id)
        {
        }

        public static void Set(object component, int id)
        {
            TypeDescriptor.AddAttributes(component, new ControlHelpTopicAttribute(id));
        }
    }
}
