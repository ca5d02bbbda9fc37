/*
 * Validation helpers that check strings as hostnames, IPv4 or IPv6 addresses and e-mail addresses,
 * plus a blank-string fallback. Hostnames are checked by total length and then label by label
 * against one anchored regex. IP addresses are matched by anchored regexes built once as static
 * fields, and e-mail checks go to a nested private validator. IsValidNetworkName accepts a string
 * that passes any of the three network checks, trying hostname first.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Diagnostics;

namespace ElteLix.Shared.Library.Extensions
{
	public static class StringExtensions
	{
		/// <summary>
		/// The same limit is applied both to the whole name and to each label.
		/// </summary>
		public const int MAX_HOSTNAME_LENGTH = 255;

		// ordinary matches on RFC3986 3.5 would look like this: @"^([a-zA-Z0-9]+[\.-])*[a-zA-Z0-9]$"
		// but helper function checks for overall length, so a single label regex can be used:
		public static readonly Regex HostnameLabelRegex = new Regex(@"^[a-zA-Z0-9]+([a-zA-Z0-9-]*[a-zA-Z0-9])?$");

		// ordinary matches on dec-octet = "25" %x30-35 | "2" %x30-34 DIGIT | "1" 2DIGIT | %x31-39 DIGIT | DIGIT
		public static readonly Regex IPv4Regex = new Regex("^" + string.Join(@"\.", Enumerable.Repeat(@"([2]([0-4][0-9]|[5][0-5])|[1]?[0-9]?[0-9])", 4)) + "$");

		// ordinary matches on IPv6 addresses for a lot of crazy compressed forms zero sets
		public static readonly Regex IPv6Regex = new Regex(@"^(([0-9A-Fa-f]{1,4}:){7}[0-9A-Fa-f]{1,4}|([0-9A-Fa-f]{1,4}:){6}:[0-9A-Fa-f]{1,4}|([0-9A-Fa-f]{1,4}:){5}:([0-9A-Fa-f]{1,4}:)?[0-9A-Fa-f]{1,4}|([0-9A-Fa-f]{1,4}:){4}:([0-9A-Fa-f]{1,4}:){0,2}[0-9A-Fa-f]{1,4}|([0-9A-Fa-f]{1,4}:){3}:([0-9A-Fa-f]{1,4}:){0,3}[0-9A-Fa-f]{1,4}|([0-9A-Fa-f]{1,4}:){2}:([0-9A-Fa-f]{1,4}:){0,4}[0-9A-Fa-f]{1,4}|[0-9A-Fa-f]{1,4}::([0-9A-Fa-f]{1,4}:){0,5}[0-9A-Fa-f]{1,4}|::([0-9A-Fa-f]{1,4}:){0,6}[0-9A-Fa-f]{1,4}|::)$");

		public static string IfNullorBlank(this string value, string alternative)
		{
			// A blank value (null, empty or whitespace) yields the alternative when that is not
			// blank, and otherwise an empty string; e.g. (null, " ") returns "", while ("  ", "x")
			// returns "x".
			return String.IsNullOrWhiteSpace(value) && !String.IsNullOrWhiteSpace(alternative) ? alternative : (String.IsNullOrWhiteSpace(value) ? "" : value);
		}

		/// <summary>
		/// Returns true if value represents a valid network name, false otherwise.
		/// </summary>
		public static bool IsValidNetworkName(this string value)
		{
			return value.IsValidHostname() || value.IsValidIpv4Address() || value.IsValidIpv6Address();
		}

		private static bool ValidateHostnameLabel(string label)
		{
			return label.Length <= StringExtensions.MAX_HOSTNAME_LENGTH && StringExtensions.HostnameLabelRegex.IsMatch(label);
		}

		public static bool IsValidHostname(this string value)
		{
			// Splitting on '.' means an empty label, as in "a..b" or the trailing dot in "host.",
			// fails the label regex and rejects the whole name.
			return !string.IsNullOrEmpty(value) && value.Length <= StringExtensions.MAX_HOSTNAME_LENGTH && value.Split('.').All(ValidateHostnameLabel);
		}

		public static bool IsValidIpv4Address(this string value)
		{
			return StringExtensions.IPv4Regex.IsMatch(value);
		}

		public static bool MightBeIpv4Address(this string value)
		{
			return value.Replace('.', ' ').Split(' ').Length == 4 && value.Replace('.', ' ').Split(' ').All(ValidateIPv4Octet);
		}

		public static bool IsValidIpv6Address(this string value)
		{
			return StringExtensions.IPv6Regex.IsMatch(value);
		}

		public static bool IsValidEmailAddress(this string value)
		{
			return EmailAddressValidator.Validate(value);
		}

		public static bool IsValidEmailAddressDelimiters(this string value)
		{
			return EmailAddressValidator.ValidateDelimiters(value);
		}

		public static bool IsValidEmailAddressList(this string value)
		{
			return EmailAddressValidator.ValidateMultiple(value);
		}

		private static bool ValidateIPv4Octet(string octet)
		{
			byte value;
			return Byte.TryParse(octet, out value);
		}

		#region testing
		private static class EmailAddressValidator
		{
			private static Regex matchEmailAddress = new Regex(@"^[a-zA-Z0-9_\.\-\+]+\@[a-zA-Z0-9_\-]{1}[a-zA-Z0-9_\-\.]*\.[a-zA-Z0-9_\-]{2,}$", RegexOptions.Singleline);
			private static Regex matchEmailDelimiters = new Regex(@"(\;|\,|" + System.Environment.NewLine + ")");

			public static bool Validate(string email)
			{
				return matchEmailAddress.IsMatch(email);
			}

			public static bool ValidateDelimiters(string emails)
			{
				return StringExtensions.EmailAddressValidator.Validate(emails);
			}

			public static bool ValidateMultiple(string emails)
			{
				// The list is split on ';' only and each trimmed entry must match. An empty or
				// null string is rejected, and a trailing ';' leaves an empty entry that fails the
				// whole list.
				return string.IsNullOrEmpty(emails) ? false : emails.Split(new char[] { ';' }).All(email => Validate(email.Trim()));
			}

			/// <summary>
			/// Conditional("DEBUG") removes calls to this method from builds compiled without the
			/// DEBUG symbol.
			/// </summary>
			[Conditional("DEBUG")]
			public static void Test()
			{
				System.Console.WriteLine(Validate("sample.person@mail.example"));
				System.Console.WriteLine(Validate("testing.test.test@hotmail.com"));
				System.Console.WriteLine(Validate("testing.test.test+test@hotmail.com"));
				System.Console.WriteLine(Validate("testing.test.test_test@hotmail.com"));
				System.Console.WriteLine(Validate("testing-tes--t.test_test@test-test-test.com.uk"));
				System.Console.WriteLine(Validate("test"));
				System.Console.WriteLine(Validate("test@test"));
				System.Console.WriteLine(Validate("test@test.c"));
				System.Console.WriteLine(Validate("test@te_st.com"));

				System.Console.WriteLine(ValidateMultiple("test@test.c;sample.person@mail.example;test@test.com"));
				System.Console.WriteLine(ValidateMultiple("test@test.c;sample.person@mail.example;test@test.com;testing.test.test+test@hotmail.com"));
			}
			#endregion
		}
	}
}
