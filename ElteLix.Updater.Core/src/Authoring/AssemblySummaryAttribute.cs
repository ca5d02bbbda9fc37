/*
 * Assembly-level attribute holding one summary string, set once through the constructor and
 * readable afterwards.
 */
using System;

namespace ElteLix.Updater.Core.Authoring
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public class AssemblySummaryAttribute : Attribute
    {
        public AssemblySummaryAttribute(string summary)
        {
            Summary = summary;
        }

        public string Summary { get; private set; }
    }
}
