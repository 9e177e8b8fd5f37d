// Stands in for ADODB (ADO over the ERP's SQL database). Its Recordset answers the one query shape
// the modules send, "select top 1 COL [as X] from cdn.TraNag where COL=V|'V'|(same shape) order by
// TrN_TrNId desc", from the documents saved in the in-memory Baza.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using CDNBase;

namespace ADODB
{
    public enum CursorTypeEnum { adOpenStatic = 3 }
    public enum LockTypeEnum { adLockReadOnly = 1 }
    public enum CommandTypeEnum { adCmdText = 1 }

    public class Connection
    {
        internal readonly Baza Baza;
        internal Connection(Baza b) { Baza = b; }
    }

    public class Field
    {
        public object Value { get; internal set; }
    }

    public class Recordset
    {
        static readonly Regex zapytanie = new Regex(
            @"^\s*select top 1 (\w+)(?: as \w+)? from cdn\.TraNag where (\w+)=('(?:[^']|'')*'|\(.*\)|\S+) order by TrN_TrNId desc\s*$", RegexOptions.IgnoreCase);

        /// <summary>The row's one field (none when no row matched); null while closed.</summary>
        public Field[] Fields { get; private set; }

        public int RecordCount => Fields.Length;

        public void Open(object src, object conn, CursorTypeEnum cursor, LockTypeEnum lockType, int options)
        {
            if (Fields != null) throw new InvalidOperationException("Operacja nie jest dozwolona, gdy obiekt jest otwarty.");
            Baza b = ((Connection)conn).Baza;
            lock (b)
            {
                object v = Wykonaj(b, (string)src);
                Fields = v == null ? new Field[0] : new[] { new Field { Value = v } };
            }
        }

        public void Close() => Fields = null;

        /// <summary>The column of the newest matching document (DBNull for NULL), or null when none matches.</summary>
        static object Wykonaj(Baza b, string sql)
        {
            Match m = zapytanie.Match(sql);
            if (!m.Success) throw new ArgumentException($"Nieobsługiwane zapytanie: {sql}");
            string v = m.Groups[3].Value;
            object w = v[0] == '(' ? Wykonaj(b, v.Substring(1, v.Length - 2)) : v[0] == '\'' ? v.Substring(1, v.Length - 2).Replace("''", "'") : v;
            string s = w is DBNull ? null : w?.ToString();
            var d = b.Dokumenty.Where(x => s != null && string.Equals(x.Kolumna(m.Groups[2].Value)?.ToString(), s, StringComparison.OrdinalIgnoreCase))
                .OrderByDescending(x => x.Id).FirstOrDefault();
            return d == null ? null : d.Kolumna(m.Groups[1].Value) ?? DBNull.Value;
        }
    }
}
