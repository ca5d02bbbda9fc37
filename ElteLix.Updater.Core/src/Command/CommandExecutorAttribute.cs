/*
 * Class-only attribute storing a Type from its constructor plus a settable SingleInstance flag.
 */
using System;

namespace ElteLix.Updater.Core.Command
{
    [AttributeUsage(AttributeTargets.Class)]
    public class CommandExecutorAttribute : Attribute
    {
        public CommandExecutorAttribute(Type type)
        {
            Type = type;
        }

        /// <summary>
        /// Assigned only in the constructor.
        /// </summary>
        public Type Type { get; private set; }
        public bool SingleInstance { get; set; }
    }
}
