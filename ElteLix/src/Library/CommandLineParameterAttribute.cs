/*
 * Marks a property as a command-line parameter for CommandArgs. Parse fills the property either
 * from a token named Name or from the earliest unused positional token, and ShowHelp prints Name
 * and Explanation.
 */
using System;

namespace ElteLix.Library
{
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class CommandLineParameterAttribute : Attribute
	{
		private bool compulsory; // indicates whether a CommandLineParameterAttribute must include a value when performing a CommandArgs.Parse of a container
		private string name;
		private string explanation;

		private CommandLineParameterAttribute()
		{
		}

		public CommandLineParameterAttribute(string name, string explanation, bool compulsory)
		{
			this.name = name;
			this.explanation = explanation;
			this.compulsory = compulsory;
		}

		/// <summary>
		/// Leaves compulsory at its default of false, so ShowHelp brackets this parameter as
		/// optional.
		/// </summary>
		public CommandLineParameterAttribute(string name, string explanation)
		{
			this.name = name;
			this.explanation = explanation;
		}

		public bool Compulsory
		{
			get
			{
				return this.compulsory;
			}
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
