namespace ElteLix.Uniprint.BaseCom
{
    /// <summary>
    /// The type a PSComDBParameter is sent as (the names of the ADO types).
    /// </summary>
    public enum PSComDataType
    {
        psAdEmpty,
        psAdInteger,
        psAdBoolean,
        psAdDouble,
        psAdVarWChar,
        psAdDate,
        psAdBinary
    }
}

namespace ElteLix.Uniprint.BaseComClient
{
    using System;
    using System.Data;
    using ElteLix.Uniprint.BaseCom;

    /// <summary>
    /// A named parameter of a database call; an output parameter gets its Value from the answer.
    /// </summary>
    [global::System.Runtime.InteropServices.ComVisible(true)]
    public class PSComDBParameter
    {
        public PSComDBParameter(string name, object value)
            : this(name, value, PSComDataType.psAdEmpty, 0)
        {
        }

        public PSComDBParameter(string name, object value, PSComDataType type, int size)
        {
            Name = name;
            Value = value;
            Type = type;
            Size = size;
            Direction = ParameterDirection.Input;
        }

        public PSComDBParameter(string name, SqlDbType type, ParameterDirection direction)
        {
            Name = name;
            Type = type == SqlDbType.Int ? PSComDataType.psAdInteger : PSComDataType.psAdEmpty;
            Direction = direction;
        }

        public string Name { get; set; }

        public object Value { get; set; }

        public PSComDataType Type { get; set; }

        public int Size { get; set; }

        public ParameterDirection Direction { get; set; }

        public bool IsOutput
        {
            get { return Direction != ParameterDirection.Input; }
        }

        /// <summary>
        /// The value as the parameter's type says it is sent.
        /// </summary>
        public object TypedValue
        {
            get
            {
                if (Value == null || Value is DBNull)
                    return null;
                switch (Type)
                {
                    case PSComDataType.psAdInteger: return Convert.ToInt32(Value);
                    case PSComDataType.psAdBoolean: return Convert.ToBoolean(Value);
                    case PSComDataType.psAdDouble: return Convert.ToDouble(Value);
                    case PSComDataType.psAdVarWChar: return Convert.ToString(Value);
                    case PSComDataType.psAdDate: return Convert.ToDateTime(Value);
                    default: return Value;
                }
            }
        }
    }
}

namespace ElteLix.Uniprint.BaseComClient
{
    using System;
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// A client's named parameters: the one of a name is made when first asked for.
    /// </summary>
    public class PSComDBParameterCollection : IEnumerable<PSComDBParameter>
    {
        private readonly Dictionary<string, PSComDBParameter> parameters = new Dictionary<string, PSComDBParameter>(StringComparer.OrdinalIgnoreCase);

        public PSComDBParameter this[string name]
        {
            get
            {
                PSComDBParameter parameter;
                if (!parameters.TryGetValue(name.TrimStart('@'), out parameter))
                    parameters[name.TrimStart('@')] = parameter = new PSComDBParameter("@" + name.TrimStart('@'), null);
                return parameter;
            }
        }

        public void Clear()
        {
            parameters.Clear();
        }

        public IEnumerator<PSComDBParameter> GetEnumerator()
        {
            return parameters.Values.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// The parameter lists of a procedure call.
    /// </summary>
    public static class PSParameterArray
    {
        /// <summary>
        /// Input parameters from their names and values in turn.
        /// </summary>
        public static List<PSComDBParameter> Input(params object[] namesAndValues)
        {
            var result = new List<PSComDBParameter>();
            for (int i = 0; i + 1 < namesAndValues.Length; i += 2)
                result.Add(new PSComDBParameter((string)namesAndValues[i], namesAndValues[i + 1]));
            return result;
        }

        public static List<PSComDBParameter> Output(params PSComDBParameter[] parameters)
        {
            return new List<PSComDBParameter>(parameters);
        }
    }

    public static class PSParameterFactory
    {
        public static PSComDBParameter Output(string name, SqlDbType type)
        {
            return new PSComDBParameter(name, type, ParameterDirection.Output);
        }
    }
}
