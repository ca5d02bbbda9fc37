/*
 * Maps command-line tokens onto the properties of a container object that carry
 * CommandLineSwitchAttribute or CommandLineParameterAttribute, found by reflection. Parse first
 * builds a case-insensitive table of tokens. It then assigns each matching property with
 * Convert.ChangeType and removes that entry from the table. Any entry left over makes Parse print
 * the ShowHelp usage text to standard error and throw ArgumentException.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Globalization;

namespace ElteLix.Library
{
	public sealed class CommandArgs
	{
		private CommandArgs()
		{}

		public static void ShowHelp(object container)
		{
			foreach (PropertyInfo pi in container.GetType().GetProperties())
			{
				if(pi.IsDefined(typeof(CommandLineSwitchAttribute), false) == true)
				{
					object[] arr = pi.GetCustomAttributes(typeof(CommandLineSwitchAttribute), false);
					CommandLineSwitchAttribute cs = (CommandLineSwitchAttribute) arr[0];
					object val = pi.GetValue(container, null);
					object msg = "";
					// A boolean switch is listed only while its property currently holds true.
					// Every other switch is shown with its property type, e.g. " out
					// [System.String Write to file]".
					if(pi.PropertyType == typeof(bool))
					{
						if(((bool) val) == true)
						{
							msg = " " + cs.Name + " " + cs.Explanation;
						}
					}
					else
					{
						msg = " " + cs.Name + " [" + pi.PropertyType.ToString() + " " + cs.Explanation + "]";
					}

					if(msg != null && ((string) msg).Length > 0)
					{
						Console.Error.WriteLine((string) msg);
					}
				}

				if(pi.IsDefined(typeof(CommandLineParameterAttribute), false) == true)
				{
					object[] arr = pi.GetCustomAttributes(typeof(CommandLineParameterAttribute), false);
					CommandLineParameterAttribute cp = (CommandLineParameterAttribute) arr[0];
          string msg;
          msg = cp.Name + " " + cp.Explanation;
          // Parameters not marked compulsory are wrapped in brackets in the help text.
          if (cp.Compulsory == false)
          {
            msg = "[" + msg + "]";
          }

					Console.Error.WriteLine(msg);
				}
			}

		}

		public static void Parse(string[] arguments, object container)
		{
			// Keys are compared ignoring case under the current culture, so /Out and /out are the
			// same name.
			Hashtable hashtable = new Hashtable(StringComparer.CurrentCultureIgnoreCase);
			for(int a = 0; a < arguments.Length; a++)
			{
				string key;
				string value;

				bool getName = false;
				bool getValue = false;

				if(arguments[a].StartsWith("--"))
				{
					getName = true;
				}

				if(arguments[a].StartsWith("-"))
				{
					getName = true;
				}
				else if(arguments[a].StartsWith("/"))
				{
					getName = true;
				}

				if(getName == true)
				{
					// A leading "--" drops two characters and a single "-" or "/" drops one, so
					// --out, -out and /out all give the key out.
					key = arguments[a].Substring(arguments[a].StartsWith("--") ? 2 : 1);
				}
				else
				{
					key = arguments[a];
				}

				// The next token counts as this token's value unless it begins with - or /. The
				// last token never has a value.
				if(a < (arguments.Length - 1))
				{
					if(arguments[a + 1].StartsWith("-", StringComparison.InvariantCulture))
					{
						getValue = false;
					}
					else if(arguments[a + 1].StartsWith("/", StringComparison.InvariantCulture))
					{
						getValue = false;
					}
					else
					{
						getValue = true;
					}
				}

				if(getValue == true)
				{
					value = arguments[a + 1];
				}
				else
				{
					// With no value, a plain token is stored under its own text with its index as
					// the value, which marks it as positional, and a switch is stored as "True".
					// Example: {"-v", "/out", "a.txt", "b.dat"} gives v=True, out=a.txt and
					// b.dat=3. Two plain tokens in a row become one name/value pair.
					if(getName == false)
					{
						value = a.ToString(CultureInfo.InvariantCulture);
					}
					else
					{
						value = Boolean.TrueString;
					}
				}

				// A repeated name, in any case, makes Hashtable.Add throw ArgumentException.
				hashtable.Add(key, value);

				if(getValue == true)
				{
					a++;
				}
			}

			foreach (PropertyInfo pi in container.GetType().GetProperties())
			{
				if(pi.IsDefined(typeof(CommandLineSwitchAttribute), false) == true)
				{
					object[] arr = pi.GetCustomAttributes(typeof(CommandLineSwitchAttribute), false);
					CommandLineSwitchAttribute cs = (CommandLineSwitchAttribute) arr[0];
					if(hashtable.ContainsKey(cs.Name))
					{
						pi.SetValue(container, Convert.ChangeType(hashtable[cs.Name], pi.PropertyType, CultureInfo.InvariantCulture), null);
						hashtable.Remove(cs.Name);
					}
				}

				if(pi.IsDefined(typeof(CommandLineParameterAttribute), false) == true)
				{
					ArrayList arrayList = new ArrayList();

					object[] arr = pi.GetCustomAttributes(typeof(CommandLineParameterAttribute), false);
					CommandLineParameterAttribute cp = (CommandLineParameterAttribute) arr[0];
					if(hashtable.ContainsKey(cp.Name))
					{
						pi.SetValue(container, Convert.ChangeType(hashtable[cp.Name], pi.PropertyType, CultureInfo.InvariantCulture), null);
						hashtable.Remove(cp.Name);
					}
					else
					{
						// With no named match, the property takes the earliest remaining
						// positional entry. A token counts as positional when its stored value
						// still equals its own index.
						for(int p = 0; p < arguments.Length; p++)
						{
							if(hashtable.ContainsKey(arguments[p]) && (string) hashtable[arguments[p]] == p.ToString(CultureInfo.InvariantCulture))
							{
								arrayList.Add(hashtable[arguments[p]]);
								hashtable.Remove(arguments[p]);
								break;
							}
						}
					}

					foreach(string position in arrayList)
					{
						int ndx = Convert.ToInt32(position, CultureInfo.InvariantCulture);

						if(pi != null && (ndx >= 0))
						{
							// The stored index points back into arguments, so the original token
							// text is what gets converted.
							pi.SetValue(container, Convert.ChangeType(arguments[ndx], pi.PropertyType, CultureInfo.InvariantCulture), null);
						}
					}
				}
			}

			// Unmatched tokens stay in the table, and only the first key is named in the
			// exception.
			if(hashtable.Count > 0)
			{
				CommandArgs.ShowHelp(container);
				throw new ArgumentException("Invalid Parameter: '" + (string) Enumerable.First(hashtable.Keys.Cast<object>()) + "'");
			}
		}
	}
}
