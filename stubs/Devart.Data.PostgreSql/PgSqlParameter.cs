// Stand-in for the commercial Devart dotConnect for PostgreSQL provider (Devart.Data.PostgreSql),
// handing the work to Npgsql. Only the members this program calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using Npgsql;
using NpgsqlTypes;

namespace Devart.Data.PostgreSql
{
    /// <summary>
    /// Parameter. A null value is sent as NULL; a VarChar parameter (the type of strings) is sent as
    /// untyped text, so the server fits it to the column it meets. Without a PgSqlType the type
    /// follows the value (strings untyped as well).
    /// </summary>
    public class PgSqlParameter : DbParameter
    {
        private PgSqlType? _type;
        private string _name = string.Empty;

        public PgSqlParameter()
        {
        }

        public PgSqlParameter(string parameterName, object value)
        {
            ParameterName = parameterName;
            Value = value;
        }

        public PgSqlParameter(string parameterName, PgSqlType type)
        {
            ParameterName = parameterName;
            PgSqlType = type;
        }

        public PgSqlType PgSqlType
        {
            get { return _type ?? PgSqlType.VarChar; }
            set { _type = value; }
        }

        public override DbType DbType { get; set; } = DbType.String;

        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;

        public override bool IsNullable { get; set; }

        public override string ParameterName
        {
            get { return _name; }
            set { _name = value ?? string.Empty; }
        }

        public override int Size { get; set; }

        public override string SourceColumn { get; set; } = string.Empty;

        public override bool SourceColumnNullMapping { get; set; }

        public override object Value { get; set; }

        public override void ResetDbType()
        {
            _type = null;
            DbType = DbType.String;
        }

        /// <summary>Name without the ':' or '@' mark.</summary>
        internal static string BareName(string name)
        {
            return (name ?? string.Empty).TrimStart(':', '@');
        }

        internal NpgsqlParameter ToNpgsql()
        {
            var p = new NpgsqlParameter { ParameterName = BareName(ParameterName), Direction = Direction };
            object value = Value ?? DBNull.Value;
            // an enum goes out as its number
            if (value is Enum) value = Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()));
            bool untyped = _type == null ? value is string || value is DBNull : _type == PgSqlType.VarChar;
            if (untyped)
            {
                p.NpgsqlDbType = NpgsqlDbType.Unknown;
                p.Value = value is DBNull ? value : ToText(value);
            }
            else if (_type != null)
            {
                p.NpgsqlDbType = PgSqlTypeMap.ToNpgsql(_type.Value);
                // A single byte goes out as one byte of bytea.
                p.Value = value is byte b && _type == PgSqlType.ByteA ? new[] { b } : value;
            }
            else
            {
                p.Value = value;
            }
            return p;
        }

        private static string ToText(object value)
        {
            switch (value)
            {
                case char[] chars: return new string(chars);
                case DateTime d: return d.ToString("yyyy-MM-dd HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture);
                case IFormattable f: return f.ToString(null, CultureInfo.InvariantCulture);
                default: return value.ToString();
            }
        }
    }

    /// <summary>The command's parameters, with the Add(name, value) and Add(name, type) forms.</summary>
    public class PgSqlParameterCollection : DbParameterCollection
    {
        private readonly List<PgSqlParameter> _items = new List<PgSqlParameter>();

        public PgSqlParameter Add(string parameterName, object value)
        {
            var p = new PgSqlParameter(parameterName, value);
            _items.Add(p);
            return p;
        }

        /// <summary>Adds a parameter of the given type with no value (sent as NULL until a value is set).</summary>
        public PgSqlParameter Add(string parameterName, PgSqlType type)
        {
            var p = new PgSqlParameter(parameterName, type);
            _items.Add(p);
            return p;
        }

        public override int Add(object value)
        {
            _items.Add((PgSqlParameter)value);
            return _items.Count - 1;
        }

        public override void AddRange(Array values)
        {
            foreach (object value in values)
            {
                Add(value);
            }
        }

        public override void Clear() => _items.Clear();

        public override bool Contains(object value) => _items.Contains(value as PgSqlParameter);

        public override bool Contains(string value) => IndexOf(value) >= 0;

        public override void CopyTo(Array array, int index) => ((ICollection)_items).CopyTo(array, index);

        public override int Count => _items.Count;

        public override IEnumerator GetEnumerator() => _items.GetEnumerator();

        protected override DbParameter GetParameter(int index) => _items[index];

        protected override DbParameter GetParameter(string parameterName) => _items[CheckedIndexOf(parameterName)];

        public override int IndexOf(object value) => _items.IndexOf(value as PgSqlParameter);

        public override int IndexOf(string parameterName)
        {
            string bare = PgSqlParameter.BareName(parameterName);
            return _items.FindIndex(p => string.Equals(PgSqlParameter.BareName(p.ParameterName), bare, StringComparison.OrdinalIgnoreCase));
        }

        private int CheckedIndexOf(string parameterName)
        {
            int index = IndexOf(parameterName);
            if (index < 0)
            {
                throw new IndexOutOfRangeException("Parameter not found: " + parameterName);
            }
            return index;
        }

        public override void Insert(int index, object value) => _items.Insert(index, (PgSqlParameter)value);

        public override bool IsFixedSize => false;

        public override bool IsReadOnly => false;

        public override bool IsSynchronized => false;

        public override void Remove(object value) => _items.Remove(value as PgSqlParameter);

        public override void RemoveAt(int index) => _items.RemoveAt(index);

        public override void RemoveAt(string parameterName) => _items.RemoveAt(CheckedIndexOf(parameterName));

        protected override void SetParameter(int index, DbParameter value) => _items[index] = (PgSqlParameter)value;

        protected override void SetParameter(string parameterName, DbParameter value) => _items[CheckedIndexOf(parameterName)] = (PgSqlParameter)value;

        public override object SyncRoot => ((ICollection)_items).SyncRoot;

        internal IEnumerable<NpgsqlParameter> ToNpgsql() => _items.Select(p => p.ToNpgsql()).ToList();
    }
}
