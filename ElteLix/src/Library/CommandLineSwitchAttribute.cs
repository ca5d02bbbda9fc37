/*
 * Marks a property as a named switch for CommandArgs. Parse matches Name case-insensitively, and
 * ShowHelp prints Explanation beside it.
 */
using System;

namespace ElteLix.Library
{
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class CommandLineSwitchAttribute : Attribute
	{
		private string name;
		private string explanation;

		private CommandLineSwitchAttribute()
		{
		}

		public CommandLineSwitchAttribute(string name, string explanation)
		{
			this.name = name;
			this.explanation = explanation;
		}

		public string Name
		{
			get
			{
				return this.name;
			}
		}

		public string Explanation
		{
			get
			{
				return this.explanation;
			}
		}
	}
}
