// Part of the PSCom server stand-in: a "@VERB&key=value" request and the text answers (ElteLix.Com.PSComPacket).
namespace PSComServer
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using ElteLix.Com;

    public class Request
    {
        private readonly List<KeyValuePair<string, string>> values = new List<KeyValuePair<string, string>>();

        public Request(string text)
        {
            string[] parts = (text ?? string.Empty).Split('&');
            Verb = parts[0].TrimStart('@');
            foreach (string part in parts.Skip(1))
            {
                int equals = part.IndexOf('=');
                if (equals >= 0)
                    values.Add(new KeyValuePair<string, string>(part.Substring(0, equals), part.Substring(equals + 1)));
                else if (part.Length > 0)
                    values.Add(new KeyValuePair<string, string>(part, string.Empty));
            }
        }

        public string Verb { get; private set; }

        public bool Has(string key)
        {
            return values.Any(v => v.Key == key);
        }

        public string this[string key]
        {
            get
            {
                foreach (var value in values)
                    if (value.Key == key)
                        return value.Value;
                return string.Empty;
            }
        }

        public List<string> All(string key)
        {
            return values.Where(v => v.Key == key).Select(v => v.Value).ToList();
        }

        /// <summary>The cost centres of GetAccountParameterString: account1, account2, ...</summary>
        public List<string> Accounts()
        {
            return values.Where(v => v.Key.StartsWith("account", StringComparison.Ordinal)).Select(v => v.Value).ToList();
        }

        public int Int(string key)
        {
            int result;
            return int.TryParse(this[key], NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : 0;
        }

        public double Double(string key)
        {
            double result;
            return double.TryParse(this[key], NumberStyles.Float, CultureInfo.CurrentCulture, out result) ? result : 0;
        }

        /// <summary>"R&amp;key=value&amp;..."</summary>
        public static string Equated(params object[] keysAndValues)
        {
            StringBuilder result = new StringBuilder("R");
            for (int i = 0; i + 1 < keysAndValues.Length; i += 2)
                result.Append('&').Append(keysAndValues[i]).Append('=').Append(Convert.ToString(keysAndValues[i + 1], CultureInfo.CurrentCulture));
            return result.ToString();
        }

        /// <summary>A text table: "T", the column names, then a line per row.</summary>
        public static string Table(string[] columns, IEnumerable<object[]> rows)
        {
            StringBuilder result = new StringBuilder("T");
            result.Append(string.Join("\t", columns.Select(PSComTable.Escape)));
            foreach (object[] row in rows)
                result.Append('\n').Append(string.Join("\t", row.Select(v => PSComTable.Escape(Convert.ToString(v, CultureInfo.CurrentCulture)))));
            return result.ToString();
        }
    }
}
