// Stand-in for the DevExpress control library (DevExpress.Data, DevExpress.Data.Filtering):
// sort orders, summary and unbound types, and filter criteria with a small parser and evaluator.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;

namespace DevExpress.Data
{
    public enum ColumnSortOrder { None, Ascending, Descending }
    public enum SummaryItemType { Sum, Min, Max, Count, Average, Custom, None }
    public enum UnboundColumnType { Bound, Integer, Decimal, DateTime, String, Boolean, Object }
    public delegate void OperationCompleted(object arguments);

    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs() : this(CollectionChangeAction.Refresh, int.MinValue) { }
        public SelectionChangedEventArgs(CollectionChangeAction action, int controllerRow) { Action = action; ControllerRow = controllerRow; }
        public CollectionChangeAction Action { get; private set; }
        public int ControllerRow { get; private set; }
    }
    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

    /// <summary>Rows that a data controller reads; the items of a filter list built from a view.</summary>
    public class DataProcessor : IEnumerable
    {
        private readonly IList rows;
        public DataProcessor(IDataController controller, IList rows) { DataController = controller; this.rows = rows ?? new object[0]; }
        public IDataController DataController { get; private set; }
        public IEnumerator GetEnumerator() { return rows.GetEnumerator(); }
    }

    public static class PropertyDescriptorHelper
    {
        public static readonly PropertyDescriptor[] EmptyArray = new PropertyDescriptor[0];
        /// <summary>The property of that name, matched exactly first and then ignoring case.</summary>
        public static PropertyDescriptor GetMemberByName(this PropertyDescriptorCollection properties, string name)
        {
            return properties == null || name == null ? null : properties.Find(name, false) ?? properties.Find(name, true);
        }
    }

    /// <summary>The rows and columns a view reads its values through.</summary>
    public interface IDataController
    {
        int ListSourceRowCount { get; }
        object GetListSourceRowValue(int listSourceRow, string fieldName);
        string GetDisplayValue(object value, PropertyDescriptor descriptor);
    }
}

namespace DevExpress.Data.Filtering
{
    public enum BinaryOperatorType { Equal, NotEqual, Greater, Less, LessOrEqual, GreaterOrEqual, Like, Plus, Minus, Multiply, Divide, Modulo }
    public enum GroupOperatorType { And, Or }
    public enum UnaryOperatorType { Not, IsNull, Minus, Plus }
    public enum FunctionOperatorType { Custom, IsNull, IsNullOrEmpty, Iif, ToStr, Upper, Lower, Len, Trim, Contains, StartsWith, EndsWith, Concat }

    /// <summary>A filter expression: built in code or parsed from its text form, and evaluated against a row.</summary>
    public abstract class CriteriaOperator
    {
        public static readonly OperandProperty ThisItemOperator = new OperandProperty("This");
        private static readonly CriteriaOperatorCollection none = new CriteriaOperatorCollection();
        public virtual CriteriaOperatorCollection Operands { get { return none; } }

        /// <summary>Evaluates the expression; fields are read through the given getter.</summary>
        public abstract object Evaluate(Func<string, object> field);

        public static bool Fit(CriteriaOperator criteria, Func<string, object> field)
        {
            if (ReferenceEquals(criteria, null)) return true;
            object r = criteria.Evaluate(field);
            return r is bool ? (bool)r : r != null && !(r is DBNull) && string.Equals(Convert.ToString(r, CultureInfo.InvariantCulture), "True", StringComparison.OrdinalIgnoreCase);
        }

        public static CriteriaOperator Or(IEnumerable<CriteriaOperator> operands) { return GroupOperator.Combine(GroupOperatorType.Or, operands); }
        public static CriteriaOperator Or(params CriteriaOperator[] operands) { return GroupOperator.Combine(GroupOperatorType.Or, operands); }
        public static CriteriaOperator And(IEnumerable<CriteriaOperator> operands) { return GroupOperator.Combine(GroupOperatorType.And, operands); }
        public static CriteriaOperator And(params CriteriaOperator[] operands) { return GroupOperator.Combine(GroupOperatorType.And, operands); }
        public static string ToString(CriteriaOperator criteria) { return ReferenceEquals(criteria, null) ? string.Empty : criteria.ToString(); }
        public static CriteriaOperator Parse(string text, params object[] parameters)
        {
            if (string.IsNullOrWhiteSpace(text)) return null;
            return new CriteriaParser(text, parameters).ParseAll();
        }

        internal static object Number(object v)
        {
            if (v is string) { decimal d; if (decimal.TryParse((string)v, NumberStyles.Any, CultureInfo.InvariantCulture, out d)) return d; return null; }
            if (v is IConvertible && !(v is DateTime) && !(v is bool) && !(v is char)) { try { return Convert.ToDecimal(v, CultureInfo.InvariantCulture); } catch { return null; } }
            return null;
        }

        internal static int? Compare(object a, object b)
        {
            if (a is DBNull) a = null; if (b is DBNull) b = null;
            if (a == null || b == null) return a == null && b == null ? 0 : (int?)null;
            if (a is Enum || b is Enum) { a = a is Enum ? Convert.ToInt64(a) : a; b = b is Enum ? Convert.ToInt64(b) : b; }
            if (a.GetType() == b.GetType() && a is IComparable) return ((IComparable)a).CompareTo(b);
            if (!(a is string) && !(b is string))
            {
                object na = Number(a), nb = Number(b);
                if (na != null && nb != null) return ((decimal)na).CompareTo((decimal)nb);
            }
            if (a is DateTime && b is string) { DateTime d; if (DateTime.TryParse((string)b, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) return ((DateTime)a).CompareTo(d); }
            if (b is DateTime && a is string) { DateTime d; if (DateTime.TryParse((string)a, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) return d.CompareTo((DateTime)b); }
            return string.Compare(Convert.ToString(a, CultureInfo.InvariantCulture), Convert.ToString(b, CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase);
        }

        internal static string Quote(object v)
        {
            if (v == null || v is DBNull) return "null";
            if (v is string) return "'" + ((string)v).Replace("'", "''") + "'";
            if (v is bool) return (bool)v ? "True" : "False";
            if (v is DateTime) return "#" + ((DateTime)v).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "#";
            if (v is Enum) return Convert.ToInt64(v).ToString(CultureInfo.InvariantCulture);
            return Convert.ToString(v, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>A text searched for in all fields of a row.</summary>
    public class SearchOperator : CriteriaOperator
    {
        public SearchOperator(string searchText) { SearchText = searchText; }
        public string SearchText { get; set; }
        public override object Evaluate(Func<string, object> field) { return true; }
        public override string ToString() { return "Search(" + Quote(SearchText) + ")"; }
    }

    public class CriteriaOperatorCollection : List<CriteriaOperator>
    {
        public CriteriaOperatorCollection() { }
        public CriteriaOperatorCollection(IEnumerable<CriteriaOperator> items) : base(items) { }
    }

    public class OperandProperty : CriteriaOperator
    {
        public OperandProperty() { }
        public OperandProperty(string propertyName) { PropertyName = propertyName; }
        public string PropertyName { get; set; }
        public override object Evaluate(Func<string, object> field) { return field(PropertyName); }
        public override string ToString() { return "[" + PropertyName + "]"; }
    }

    public class OperandValue : CriteriaOperator
    {
        public OperandValue() { }
        public OperandValue(object value) { Value = value; }
        public object Value { get; set; }
        public override object Evaluate(Func<string, object> field) { return Value; }
        public override string ToString() { return Quote(Value); }
    }

    public class ConstantValue : OperandValue
    {
        public ConstantValue() { }
        public ConstantValue(object value) : base(value) { }
    }

    public class BinaryOperator : CriteriaOperator
    {
        public BinaryOperator() { }
        public BinaryOperator(CriteriaOperator left, CriteriaOperator right, BinaryOperatorType type) { LeftOperand = left; RightOperand = right; OperatorType = type; }
        public BinaryOperator(string propertyName, object value) : this(new OperandProperty(propertyName), new OperandValue(value), BinaryOperatorType.Equal) { }
        public BinaryOperator(string propertyName, object value, BinaryOperatorType type) : this(new OperandProperty(propertyName), new OperandValue(value), type) { }
        public CriteriaOperator LeftOperand { get; set; }
        public CriteriaOperator RightOperand { get; set; }
        public BinaryOperatorType OperatorType { get; set; }
        public override object Evaluate(Func<string, object> field)
        {
            object a = LeftOperand.Evaluate(field), b = RightOperand.Evaluate(field);
            switch (OperatorType)
            {
                case BinaryOperatorType.Plus:
                    if (a is string || b is string) return Convert.ToString(a) + Convert.ToString(b);
                    goto case BinaryOperatorType.Modulo;
                case BinaryOperatorType.Minus: case BinaryOperatorType.Multiply: case BinaryOperatorType.Divide: case BinaryOperatorType.Modulo:
                    object na = Number(a), nb = Number(b);
                    if (na == null || nb == null) return null;
                    decimal x = (decimal)na, y = (decimal)nb;
                    switch (OperatorType)
                    {
                        case BinaryOperatorType.Plus: return x + y;
                        case BinaryOperatorType.Minus: return x - y;
                        case BinaryOperatorType.Multiply: return x * y;
                        case BinaryOperatorType.Divide: return y == 0 ? (object)null : x / y;
                        default: return y == 0 ? (object)null : x % y;
                    }
                case BinaryOperatorType.Like:
                    if (a == null || b == null) return false;
                    string pattern = "^" + System.Text.RegularExpressions.Regex.Escape(Convert.ToString(b)).Replace("%", ".*").Replace("_", ".") + "$";
                    return System.Text.RegularExpressions.Regex.IsMatch(Convert.ToString(a), pattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline);
            }
            int? c = Compare(a, b);
            switch (OperatorType)
            {
                case BinaryOperatorType.Equal: return c == 0;
                case BinaryOperatorType.NotEqual: return c != 0;
                case BinaryOperatorType.Greater: return c > 0;
                case BinaryOperatorType.Less: return c < 0;
                case BinaryOperatorType.GreaterOrEqual: return c >= 0;
                default: return c <= 0;
            }
        }
        private static readonly string[] signs = { "=", "<>", ">", "<", "<=", ">=", "Like", "+", "-", "*", "/", "%" };
        public override string ToString() { return LeftOperand + " " + signs[(int)OperatorType] + " " + RightOperand; }
    }

    public class GroupOperator : CriteriaOperator
    {
        private readonly CriteriaOperatorCollection operands = new CriteriaOperatorCollection();
        public GroupOperator() { }
        public GroupOperator(GroupOperatorType type, params CriteriaOperator[] operands) : this(type, (IEnumerable<CriteriaOperator>)operands) { }
        public GroupOperator(GroupOperatorType type, IEnumerable<CriteriaOperator> operands) { OperatorType = type; this.operands.AddRange(operands.Where(o => !ReferenceEquals(o, null))); }
        public GroupOperatorType OperatorType { get; set; }
        public override CriteriaOperatorCollection Operands { get { return operands; } }
        internal static CriteriaOperator Combine(GroupOperatorType type, IEnumerable<CriteriaOperator> items)
        {
            List<CriteriaOperator> list = items == null ? new List<CriteriaOperator>() : items.Where(o => !ReferenceEquals(o, null)).ToList();
            if (list.Count == 0) return null;
            return list.Count == 1 ? list[0] : new GroupOperator(type, list);
        }
        public override object Evaluate(Func<string, object> field)
        {
            foreach (CriteriaOperator o in operands)
            {
                bool fit = Fit(o, field);
                if (OperatorType == GroupOperatorType.Or && fit) return true;
                if (OperatorType == GroupOperatorType.And && !fit) return false;
            }
            return OperatorType == GroupOperatorType.And;
        }
        public override string ToString() { return string.Join(OperatorType == GroupOperatorType.And ? " And " : " Or ", operands.Select(o => "(" + o + ")")); }
    }

    public class UnaryOperator : CriteriaOperator
    {
        public UnaryOperator() { }
        public UnaryOperator(UnaryOperatorType type, CriteriaOperator operand) { OperatorType = type; Operand = operand; }
        public UnaryOperator(UnaryOperatorType type, string propertyName) : this(type, new OperandProperty(propertyName)) { }
        public UnaryOperatorType OperatorType { get; set; }
        public CriteriaOperator Operand { get; set; }
        public override object Evaluate(Func<string, object> field)
        {
            switch (OperatorType)
            {
                case UnaryOperatorType.Not: return !Fit(Operand, field);
                case UnaryOperatorType.IsNull: { object v = Operand.Evaluate(field); return v == null || v is DBNull; }
                case UnaryOperatorType.Minus: { object n = Number(Operand.Evaluate(field)); return n == null ? null : (object)(-(decimal)n); }
                default: return Operand.Evaluate(field);
            }
        }
        public override string ToString()
        {
            return OperatorType == UnaryOperatorType.Not ? "Not (" + Operand + ")" : OperatorType == UnaryOperatorType.IsNull ? Operand + " Is Null" : (OperatorType == UnaryOperatorType.Minus ? "-" : "+") + Operand;
        }
    }

    public class InOperator : CriteriaOperator
    {
        private readonly CriteriaOperatorCollection operands = new CriteriaOperatorCollection();
        public InOperator() { }
        public InOperator(CriteriaOperator left, IEnumerable<CriteriaOperator> values) { LeftOperand = left; operands.AddRange(values); }
        public InOperator(string propertyName, IEnumerable values) : this(new OperandProperty(propertyName), values.Cast<object>().Select(v => (CriteriaOperator)new OperandValue(v))) { }
        public CriteriaOperator LeftOperand { get; set; }
        public override CriteriaOperatorCollection Operands { get { return operands; } }
        public override object Evaluate(Func<string, object> field)
        {
            object a = LeftOperand.Evaluate(field);
            return operands.Any(o => Compare(a, o.Evaluate(field)) == 0);
        }
        public override string ToString() { return LeftOperand + " In (" + string.Join(", ", operands.Select(o => o.ToString())) + ")"; }
    }

    public class BetweenOperator : CriteriaOperator
    {
        public BetweenOperator(CriteriaOperator test, CriteriaOperator begin, CriteriaOperator end) { TestExpression = test; BeginExpression = begin; EndExpression = end; }
        public CriteriaOperator TestExpression { get; set; }
        public CriteriaOperator BeginExpression { get; set; }
        public CriteriaOperator EndExpression { get; set; }
        public override object Evaluate(Func<string, object> field)
        {
            object v = TestExpression.Evaluate(field);
            return Compare(v, BeginExpression.Evaluate(field)) >= 0 && Compare(v, EndExpression.Evaluate(field)) <= 0;
        }
        public override string ToString() { return TestExpression + " Between(" + BeginExpression + ", " + EndExpression + ")"; }
    }

    public class FunctionOperator : CriteriaOperator
    {
        private readonly CriteriaOperatorCollection operands = new CriteriaOperatorCollection();
        public FunctionOperator() { }
        public FunctionOperator(FunctionOperatorType type, params CriteriaOperator[] operands) : this(type, (IEnumerable<CriteriaOperator>)operands) { }
        public FunctionOperator(FunctionOperatorType type, IEnumerable<CriteriaOperator> operands) { OperatorType = type; this.operands.AddRange(operands); }
        public FunctionOperator(string customName, IEnumerable<CriteriaOperator> operands) : this(FunctionOperatorType.Custom, operands) { CustomName = customName; }
        public FunctionOperatorType OperatorType { get; set; }
        public string CustomName { get; set; }
        public override CriteriaOperatorCollection Operands { get { return operands; } }
        public override object Evaluate(Func<string, object> field)
        {
            object[] v = operands.Select(o => o.Evaluate(field)).Select(o => o is DBNull ? null : o).ToArray();
            string s0 = v.Length > 0 && v[0] != null ? Convert.ToString(v[0], CultureInfo.InvariantCulture) : null;
            string s1 = v.Length > 1 && v[1] != null ? Convert.ToString(v[1], CultureInfo.InvariantCulture) : null;
            switch (OperatorType)
            {
                case FunctionOperatorType.IsNull: return v.Length == 1 ? v[0] == null : (v[0] ?? v[1]);
                case FunctionOperatorType.IsNullOrEmpty: return string.IsNullOrEmpty(s0);
                case FunctionOperatorType.Iif: return v.Length >= 3 ? (Fit(operands[0], field) ? v[1] : v[2]) : null;
                case FunctionOperatorType.ToStr: return s0;
                case FunctionOperatorType.Upper: return s0 == null ? null : s0.ToUpperInvariant();
                case FunctionOperatorType.Lower: return s0 == null ? null : s0.ToLowerInvariant();
                case FunctionOperatorType.Trim: return s0 == null ? null : s0.Trim();
                case FunctionOperatorType.Len: return s0 == null ? null : (object)s0.Length;
                case FunctionOperatorType.Contains: return s0 != null && s1 != null && s0.IndexOf(s1, StringComparison.OrdinalIgnoreCase) >= 0;
                case FunctionOperatorType.StartsWith: return s0 != null && s1 != null && s0.StartsWith(s1, StringComparison.OrdinalIgnoreCase);
                case FunctionOperatorType.EndsWith: return s0 != null && s1 != null && s0.EndsWith(s1, StringComparison.OrdinalIgnoreCase);
                case FunctionOperatorType.Concat: return string.Concat(v.Select(o => Convert.ToString(o, CultureInfo.InvariantCulture)));
                default: return null; // a custom function that nothing registered
            }
        }
        public override string ToString()
        {
            return (OperatorType == FunctionOperatorType.Custom ? CustomName : OperatorType.ToString()) + "(" + string.Join(", ", operands.Select(o => o.ToString())) + ")";
        }
    }

    /// <summary>Reads the text form of a criteria: [Field], 'text', numbers, #dates#, True/False/Null,
    /// = &lt;&gt; &lt; &gt; &lt;= &gt;= Like, + - * / %, And Or Not, Is Null, In (...), Between(...), function calls, and ? parameters.</summary>
    internal class CriteriaParser
    {
        private readonly string s;
        private readonly object[] parameters;
        private int pos, paramIndex;
        public CriteriaParser(string text, object[] parameters) { s = text; this.parameters = parameters ?? new object[0]; }

        public CriteriaOperator ParseAll()
        {
            CriteriaOperator r = ParseOr();
            Skip();
            if (pos < s.Length) throw new FormatException("Unexpected text in criteria at " + pos + ": " + s);
            return r;
        }
        private void Skip() { while (pos < s.Length && char.IsWhiteSpace(s[pos])) pos++; }
        private bool Word(string w)
        {
            Skip();
            if (string.Compare(s, pos, w, 0, w.Length, StringComparison.OrdinalIgnoreCase) != 0) return false;
            int end = pos + w.Length;
            if (char.IsLetter(w[0]) && end < s.Length && (char.IsLetterOrDigit(s[end]) || s[end] == '_')) return false;
            pos = end; return true;
        }
        private CriteriaOperator ParseOr()
        {
            List<CriteriaOperator> items = new List<CriteriaOperator> { ParseAnd() };
            while (Word("Or") || Word("||")) items.Add(ParseAnd());
            return items.Count == 1 ? items[0] : new GroupOperator(GroupOperatorType.Or, items);
        }
        private CriteriaOperator ParseAnd()
        {
            List<CriteriaOperator> items = new List<CriteriaOperator> { ParseNot() };
            while (Word("And") || Word("&&")) items.Add(ParseNot());
            return items.Count == 1 ? items[0] : new GroupOperator(GroupOperatorType.And, items);
        }
        private CriteriaOperator ParseNot()
        {
            if (Word("Not") || Word("!")) return new UnaryOperator(UnaryOperatorType.Not, ParseNot());
            return ParseCompare();
        }
        private CriteriaOperator ParseCompare()
        {
            CriteriaOperator left = ParseAdd();
            if (Word("Is"))
            {
                bool not = Word("Not");
                if (!Word("Null")) throw new FormatException("Null expected: " + s);
                CriteriaOperator isNull = new UnaryOperator(UnaryOperatorType.IsNull, left);
                return not ? new UnaryOperator(UnaryOperatorType.Not, isNull) : isNull;
            }
            if (Word("In"))
            {
                Expect('(');
                List<CriteriaOperator> values = new List<CriteriaOperator>();
                if (!Peek(')')) do values.Add(ParseOr()); while (Accept(','));
                Expect(')');
                return new InOperator(left, values);
            }
            if (Word("Between"))
            {
                Expect('('); CriteriaOperator b = ParseOr(); Expect(','); CriteriaOperator e = ParseOr(); Expect(')');
                return new BetweenOperator(left, b, e);
            }
            BinaryOperatorType? t = null;
            if (Word("<>") || Word("!=")) t = BinaryOperatorType.NotEqual;
            else if (Word("<=")) t = BinaryOperatorType.LessOrEqual;
            else if (Word(">=")) t = BinaryOperatorType.GreaterOrEqual;
            else if (Word("==") || Word("=")) t = BinaryOperatorType.Equal;
            else if (Word("<")) t = BinaryOperatorType.Less;
            else if (Word(">")) t = BinaryOperatorType.Greater;
            else if (Word("Like")) t = BinaryOperatorType.Like;
            return t == null ? left : new BinaryOperator(left, ParseAdd(), t.Value);
        }
        private CriteriaOperator ParseAdd()
        {
            CriteriaOperator left = ParseMul();
            while (true)
            {
                if (Word("+")) left = new BinaryOperator(left, ParseMul(), BinaryOperatorType.Plus);
                else if (Word("-")) left = new BinaryOperator(left, ParseMul(), BinaryOperatorType.Minus);
                else return left;
            }
        }
        private CriteriaOperator ParseMul()
        {
            CriteriaOperator left = ParseUnary();
            while (true)
            {
                if (Word("*")) left = new BinaryOperator(left, ParseUnary(), BinaryOperatorType.Multiply);
                else if (Word("/")) left = new BinaryOperator(left, ParseUnary(), BinaryOperatorType.Divide);
                else if (Word("%")) left = new BinaryOperator(left, ParseUnary(), BinaryOperatorType.Modulo);
                else return left;
            }
        }
        private CriteriaOperator ParseUnary()
        {
            if (Word("-")) return new UnaryOperator(UnaryOperatorType.Minus, ParseUnary());
            return ParsePrimary();
        }
        private bool Peek(char c) { Skip(); return pos < s.Length && s[pos] == c; }
        private bool Accept(char c) { if (!Peek(c)) return false; pos++; return true; }
        private void Expect(char c) { if (!Accept(c)) throw new FormatException("'" + c + "' expected at " + pos + ": " + s); }
        private CriteriaOperator ParsePrimary()
        {
            Skip();
            if (pos >= s.Length) throw new FormatException("Unexpected end of criteria: " + s);
            char c = s[pos];
            if (c == '(') { pos++; CriteriaOperator r = ParseOr(); Expect(')'); return r; }
            if (c == '[')
            {
                int end = s.IndexOf(']', pos);
                if (end < 0) throw new FormatException("']' expected: " + s);
                string name = s.Substring(pos + 1, end - pos - 1); pos = end + 1;
                return name == "This" ? CriteriaOperator.ThisItemOperator : new OperandProperty(name);
            }
            if (c == '\'')
            {
                StringBuilder sb = new StringBuilder(); pos++;
                while (true)
                {
                    if (pos >= s.Length) throw new FormatException("Unterminated string: " + s);
                    if (s[pos] == '\'') { if (pos + 1 < s.Length && s[pos + 1] == '\'') { sb.Append('\''); pos += 2; continue; } pos++; break; }
                    sb.Append(s[pos++]);
                }
                return new OperandValue(sb.ToString());
            }
            if (c == '#')
            {
                int end = s.IndexOf('#', pos + 1);
                DateTime d = DateTime.Parse(s.Substring(pos + 1, end - pos - 1), CultureInfo.InvariantCulture); pos = end + 1;
                return new OperandValue(d);
            }
            if (c == '?') { pos++; return new OperandValue(paramIndex < parameters.Length ? parameters[paramIndex++] : null); }
            if (char.IsDigit(c) || c == '.')
            {
                int start = pos;
                while (pos < s.Length && (char.IsDigit(s[pos]) || s[pos] == '.')) pos++;
                string num = s.Substring(start, pos - start);
                if (pos < s.Length && char.IsLetter(s[pos])) pos++; // type suffix (m, d, f, L)
                int i; if (int.TryParse(num, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return new OperandValue(i);
                return new OperandValue(decimal.Parse(num, CultureInfo.InvariantCulture));
            }
            if (char.IsLetter(c) || c == '_')
            {
                int start = pos;
                while (pos < s.Length && (char.IsLetterOrDigit(s[pos]) || s[pos] == '_' || s[pos] == '.')) pos++;
                string name = s.Substring(start, pos - start);
                if (Accept('('))
                {
                    List<CriteriaOperator> args = new List<CriteriaOperator>();
                    if (!Peek(')')) do args.Add(ParseOr()); while (Accept(','));
                    Expect(')');
                    FunctionOperatorType ft;
                    if (Enum.TryParse(name, true, out ft) && ft != FunctionOperatorType.Custom) return new FunctionOperator(ft, args);
                    return new FunctionOperator(name, args);
                }
                if (string.Equals(name, "True", StringComparison.OrdinalIgnoreCase)) return new OperandValue(true);
                if (string.Equals(name, "False", StringComparison.OrdinalIgnoreCase)) return new OperandValue(false);
                if (string.Equals(name, "Null", StringComparison.OrdinalIgnoreCase)) return new OperandValue(null);
                return new OperandProperty(name);
            }
            throw new FormatException("Unexpected '" + c + "' in criteria at " + pos + ": " + s);
        }
    }
}
