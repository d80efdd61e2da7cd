// Stand-in for: the framework's System.Management (WMI client), whose Mono build throws
// NotImplementedException. Only the types and members the code calls. Queries (a small WQL:
// SELECT * FROM class [WHERE a='b' [AND ...]], ASSOCIATORS OF {path} WHERE AssocClass = X), object
// paths, method calls, Put and Delete go to Provider.cs, which answers each WMI class from the
// local state the other stand-ins keep.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace System.Management
{
    public enum ImpersonationLevel { Default, Anonymous, Identify, Impersonate, Delegate }

    public enum PutType { None, UpdateOnly, CreateOnly, UpdateOrCreate }

    public enum ManagementStatus
    {
        NoError = 0,
        Failed = unchecked((int)0x80041001),
        NotFound = unchecked((int)0x80041002),
        InvalidParameter = unchecked((int)0x80041008),
        InvalidClass = unchecked((int)0x80041010),
        InvalidQuery = unchecked((int)0x80041017),
        InvalidMethod = unchecked((int)0x80041055),
    }

    public class ManagementException : SystemException
    {
        public ManagementException(ManagementStatus status, string message) : base(message) { ErrorCode = status; }

        public ManagementStatus ErrorCode { get; }
    }

    public class ConnectionOptions
    {
        public bool EnablePrivileges { get; set; }
        public ImpersonationLevel Impersonation { get; set; }
    }

    public class ObjectGetOptions { }

    public class InvokeMethodOptions { }

    public class PutOptions
    {
        public bool UseAmendedQualifiers { get; set; }
        public PutType Type { get; set; } = PutType.UpdateOrCreate;
    }

    /// <summary>Only the local machine's root\cimv2 exists; Connect has nothing to do.</summary>
    public class ManagementScope
    {
        public ManagementScope(string path) : this(path, new ConnectionOptions()) { }

        public ManagementScope(string path, ConnectionOptions options) { Options = options ?? new ConnectionOptions(); }

        public ConnectionOptions Options { get; set; }

        /// <summary>
        /// Nothing is checked here. In WMI, a connection to a machine or namespace that can't be
        /// reached throws.
        /// </summary>
        public void Connect() { }
    }

    /// <summary>[\\server\namespace:]Class[.Key=value]; a double-quoted value takes \\ and \" escapes.</summary>
    public class ManagementPath
    {
        public ManagementPath() { }

        public ManagementPath(string path)
        {
            int colon = path.IndexOf(':');
            int brace = path.IndexOfAny(new[] { '.', '=', '"', '\'' });
            if (path.StartsWith(@"\\") || (colon > 0 && (brace < 0 || colon < brace)))
            {
                string prefix = path.Substring(0, colon);
                RelativePath = path.Substring(colon + 1);
                if (prefix.StartsWith(@"\\"))
                {
                    int slash = prefix.IndexOf('\\', 2);
                    Server = prefix.Substring(2, slash - 2);
                    prefix = prefix.Substring(slash + 1);
                }
                NamespacePath = prefix;
            }
            else
            {
                RelativePath = path;
            }
        }

        public string Server { get; set; } = ".";
        public string NamespacePath { get; set; } = @"root\cimv2";
        public string RelativePath { get; set; } = "";

        public string ClassName
        {
            get { int dot = RelativePath.IndexOf('.'); return dot < 0 ? RelativePath : RelativePath.Substring(0, dot); }
        }

        /// <summary>The key value of a path Class.Key=value (null for a class path).</summary>
        internal string KeyValue
        {
            get
            {
                int eq = RelativePath.IndexOf('=');
                if (eq < 0) return null;
                int at = eq + 1;
                return Wql.Literal(RelativePath, ref at);
            }
        }

        public string Path { get { return @"\\" + Server + @"\" + NamespacePath + ":" + RelativePath; } }

        public override string ToString() { return Path; }

        internal static string For(string className, string key, string value)
        {
            return @"\\" + Environment.MachineName + @"\root\cimv2:" + className + "." + key + "=\"" + value.Replace(@"\", @"\\").Replace("\"", "\\\"") + "\"";
        }
    }

    public class ObjectQuery
    {
        public ObjectQuery(string query) { QueryString = query; }

        public string QueryString { get; set; }
    }

    public class SelectQuery : ObjectQuery
    {
        public SelectQuery(string query) : base(query) { }
    }

    public class PropertyData
    {
        private readonly IDictionary<string, object> m_Values;

        internal PropertyData(IDictionary<string, object> values, string name) { m_Values = values; Name = name; }

        public string Name { get; }

        public object Value { get { return m_Values[Name]; } set { m_Values[Name] = value; } }
    }

    public class PropertyDataCollection : IEnumerable
    {
        private readonly IDictionary<string, object> m_Values;

        internal PropertyDataCollection(IDictionary<string, object> values) { m_Values = values; }

        public PropertyData this[string name]
        {
            get
            {
                if (!m_Values.ContainsKey(name)) throw new ManagementException(ManagementStatus.NotFound, "Not found: property " + name);
                return new PropertyData(m_Values, m_Values.Keys.First(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase)));
            }
        }

        public IEnumerator GetEnumerator() { return m_Values.Keys.Select(k => new PropertyData(m_Values, k)).GetEnumerator(); }
    }

    public class ManagementBaseObject : IDisposable
    {
        private IDictionary<string, object> m_Values;

        internal ManagementBaseObject(string className, IDictionary<string, object> values)
        {
            ClassName = className;
            m_Values = values == null ? null : new Dictionary<string, object>(values, StringComparer.OrdinalIgnoreCase);
        }

        internal string ClassName { get; set; }

        /// <summary>The property values; an object bound by path is looked up at the first use.</summary>
        internal IDictionary<string, object> Values
        {
            get { if (m_Values == null) Bind(); return m_Values; }
            set { m_Values = new Dictionary<string, object>(value, StringComparer.OrdinalIgnoreCase); }
        }

        internal virtual void Bind() { m_Values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase); }

        public object this[string propertyName]
        {
            get { return Properties[propertyName].Value; }
            set { Values[propertyName] = value; }
        }

        public PropertyDataCollection Properties { get { return new PropertyDataCollection(Values); } }

        public object GetPropertyValue(string propertyName) { return this[propertyName]; }

        public void SetPropertyValue(string propertyName, object propertyValue) { this[propertyName] = propertyValue; }

        public void Dispose() { }
    }

    public class ManagementObject : ManagementBaseObject
    {
        internal ManagementObject(string className, IDictionary<string, object> values) : base(className, values) { }

        public ManagementObject(string path) : this(new ManagementPath(path)) { }

        public ManagementObject(ManagementPath path) : base(path.ClassName, null) { Path = path; }

        public ManagementPath Path { get; internal set; }

        internal override void Bind()
        {
            ManagementObject found = Provider.Get(Path);
            Values = found.Values;
        }

        public ManagementBaseObject GetMethodParameters(string methodName)
        {
            return new ManagementBaseObject("__PARAMETERS", Provider.Parameters(ClassName, methodName, Values).ToDictionary(p => p, p => (object)null));
        }

        public ManagementBaseObject InvokeMethod(string methodName, ManagementBaseObject inParameters, InvokeMethodOptions options)
        {
            return new ManagementBaseObject("__PARAMETERS", Provider.Invoke(this, methodName, inParameters == null ? new Dictionary<string, object>() : inParameters.Values));
        }

        public ManagementPath Put(PutOptions options)
        {
            // PutOptions.Type is ignored, so the object is always created or updated. WMI refuses
            // a CreateOnly put of an existing object and an UpdateOnly put of a missing one.
            Provider.Put(this);
            return Path;
        }

        public void Delete() { Provider.Delete(this); }
    }

    public class ManagementClass : ManagementObject
    {
        public ManagementClass(ManagementScope scope, ManagementPath path, ObjectGetOptions options) : base(path.ClassName, new Dictionary<string, object>()) { Path = path; }

        /// <summary>
        /// The new instance has no properties until they are set, so reading an unset one throws
        /// NotFound here. A WMI instance carries every property of its class, null until set.
        /// </summary>
        public ManagementObject CreateInstance() { return new ManagementObject(ClassName, new Dictionary<string, object>()); }
    }

    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        private readonly List<ManagementObject> m_Objects;

        internal ManagementObjectCollection(List<ManagementObject> objects) { m_Objects = objects; }

        public int Count { get { return m_Objects.Count; } }

        public IEnumerator GetEnumerator() { return m_Objects.GetEnumerator(); }

        public void Dispose() { }
    }

    public class ManagementObjectSearcher : IDisposable
    {
        private readonly ObjectQuery m_Query;

        public ManagementObjectSearcher(string queryString) : this(new ObjectQuery(queryString)) { }

        public ManagementObjectSearcher(ObjectQuery query) : this(null, query) { }

        /// <summary>
        /// The scope is dropped, so every query runs against the local root\cimv2 whatever machine
        /// or namespace the scope names.
        /// </summary>
        public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query) { m_Query = query; }

        public ManagementObjectCollection Get() { return new ManagementObjectCollection(Wql.Run(m_Query.QueryString)); }

        public void Dispose() { }
    }

    /// <summary>SELECT * FROM class [WHERE a = literal [AND ...]] and ASSOCIATORS OF {path} WHERE AssocClass = X.</summary>
    internal static class Wql
    {
        internal static List<ManagementObject> Run(string query)
        {
            string q = query.Trim();
            if (q.StartsWith("ASSOCIATORS OF", StringComparison.OrdinalIgnoreCase))
            {
                int open = q.IndexOf('{'), close = q.LastIndexOf('}');
                string[] where = q.Substring(close + 1).Trim().Split(new[] { ' ', '=' }, StringSplitOptions.RemoveEmptyEntries);
                if (open < 0 || close < open || where.Length != 3 || !where[0].Equals("WHERE", StringComparison.OrdinalIgnoreCase) || !where[1].Equals("AssocClass", StringComparison.OrdinalIgnoreCase))
                    throw Invalid(query);
                return Provider.Associators(new ManagementPath(q.Substring(open + 1, close - open - 1)), where[2]);
            }
            string[] head = q.Split(new[] { ' ', '\t' }, 5, StringSplitOptions.RemoveEmptyEntries);
            if (head.Length < 4 || !head[0].Equals("SELECT", StringComparison.OrdinalIgnoreCase) || head[1] != "*" || !head[2].Equals("FROM", StringComparison.OrdinalIgnoreCase))
                throw Invalid(query);
            List<KeyValuePair<string, string>> conditions = new List<KeyValuePair<string, string>>();
            if (head.Length == 5)
            {
                string rest = head[4];
                int at = 0;
                if (!Word(rest, ref at).Equals("WHERE", StringComparison.OrdinalIgnoreCase)) throw Invalid(query);
                do
                {
                    string name = Word(rest, ref at);
                    Skip(rest, ref at);
                    if (at >= rest.Length || rest[at++] != '=') throw Invalid(query);
                    conditions.Add(new KeyValuePair<string, string>(name, Literal(rest, ref at)));
                }
                while (at < rest.Length && Word(rest, ref at).Equals("AND", StringComparison.OrdinalIgnoreCase));
                if (at < rest.Length) throw Invalid(query);
            }
            return Provider.Instances(head[3]).Where(o => conditions.All(c => o.Values.ContainsKey(c.Key) && string.Equals(Convert.ToString(o.Values[c.Key]), c.Value, StringComparison.OrdinalIgnoreCase))).ToList();
        }

        private static void Skip(string s, ref int at) { while (at < s.Length && char.IsWhiteSpace(s[at])) at++; }

        private static string Word(string s, ref int at)
        {
            Skip(s, ref at);
            int start = at;
            while (at < s.Length && (char.IsLetterOrDigit(s[at]) || s[at] == '_')) at++;
            string word = s.Substring(start, at - start);
            Skip(s, ref at);
            return word;
        }

        /// <summary>'text' (as written), "text" (\\ and \" escapes) or a bare number.</summary>
        internal static string Literal(string s, ref int at)
        {
            Skip(s, ref at);
            if (at >= s.Length) throw Invalid(s);
            char quote = s[at];
            if (quote != '\'' && quote != '"') return Word(s, ref at);
            StringBuilder value = new StringBuilder();
            for (at++; at < s.Length && s[at] != quote; at++)
            {
                if (quote == '"' && s[at] == '\\' && at + 1 < s.Length) at++;
                value.Append(s[at]);
            }
            if (at++ >= s.Length) throw Invalid(s);
            Skip(s, ref at);
            return value.ToString();
        }

        private static ManagementException Invalid(string query) { return new ManagementException(ManagementStatus.InvalidQuery, "Invalid query: " + query); }
    }
}
