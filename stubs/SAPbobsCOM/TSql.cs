// Stand-in for the ERP client's data API (SAPbobsCOM), written from its callers: the T-SQL the project sends, translated to SQLite and run.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SAPbobsCOM
{
    /// <summary>Result set of a statement: column names, declared types and raw rows.</summary>
    internal class TSqlResult
    {
        public string[] Names; public string[] Types; public List<object[]> Rows = new List<object[]>(); public int Affected;
    }

    /// <summary>
    /// Token based translation of the project's T-SQL: N'…', [x], "x", dbo., ISNULL, CONVERT, CAST, DATEADD, DATEDIFF(DAY, …), GETDATE, "+",
    /// SUBSTRING, LEN, TOP n, batches (";" and GO), EXEC name args / EXEC('text'), CREATE/ALTER/DROP PROCEDURE (kept in
    /// CALLAZA_SP_CATALOG), sysobjects/OBJECT_ID/OBJECTPROPERTY, SET options (ignored). Dates are text 'yyyyMMdd[ HH:mm:ss]';
    /// a literal 'yyyy-MM-dd[ HH:mm[:ss]]' is turned into that form.
    /// </summary>
    internal static class TSql
    {
        // K: 0 blank/comment, 1 'string', 2 "identifier", 3 word, 4 number, 5 symbol, 6 (group), 7 CASE…END, 8 SQLite text
        private class Tok { public int K; public string T; public List<Tok> Sub; public Tok(int k, string t) { K = k; T = t; } }

        private static readonly HashSet<string> s_Keywords = new HashSet<string>(("SELECT FROM WHERE AND OR NOT AS ON WHEN THEN ELSE END CASE IS IN LIKE " +
            "BETWEEN SET VALUES ORDER GROUP BY HAVING JOIN INNER OUTER CROSS FULL UNION ALL INSERT INTO UPDATE DELETE DISTINCT TOP ASC DESC EXISTS " +
            "ESCAPE LIMIT EXEC EXECUTE CREATE DROP ALTER TABLE PROCEDURE PROC VIEW INDEX DECLARE IF BEGIN RETURN WITH COLLATE OFFSET").Split(' '));

        #region Tokens

        private static List<Tok> Tokenize(string s)
        {
            var l = new List<Tok>();
            int i = 0, n = s.Length;
            while (i < n)
            {
                char c = s[i]; int j = i + 1;
                if (char.IsWhiteSpace(c)) { while (j < n && char.IsWhiteSpace(s[j])) j++; l.Add(new Tok(0, s.Substring(i, j - i))); }
                else if (c == '-' && j < n && s[j] == '-') { while (j < n && s[j] != '\n') j++; l.Add(new Tok(0, s.Substring(i, j - i))); }
                else if (c == '/' && j < n && s[j] == '*') { j = s.IndexOf("*/", j + 1); j = j < 0 ? n : j + 2; l.Add(new Tok(0, s.Substring(i, j - i))); }
                else if (c == '\'' || ((c == 'N' || c == 'n') && j < n && s[j] == '\''))
                {
                    if (c != '\'') j++;
                    var sb = new StringBuilder();
                    while (j < n && !(s[j] == '\'' && (j + 1 >= n || s[j + 1] != '\''))) { sb.Append(s[j]); if (s[j] == '\'') j++; j++; }
                    if (j >= n) throw new Exception("Unclosed quotation mark after the character string '" + sb + "'.");
                    j++;
                    // A quoted value shaped like yyyy-MM-dd is rewritten into the yyyyMMdd form
                    // wherever it appears, even when it is only stored as text, whereas SQL Server
                    // keeps every string literal exactly as written.
                    Match m = Regex.Match(sb.ToString(), @"^(\d{4})-(\d\d)-(\d\d)(?:[ T](\d\d:\d\d)(:\d\d)?)?$");
                    string v = !m.Success ? sb.ToString() : m.Groups[1].Value + m.Groups[2].Value + m.Groups[3].Value
                        + (m.Groups[4].Success ? " " + m.Groups[4].Value + (m.Groups[5].Success ? m.Groups[5].Value : ":00") : "");
                    l.Add(new Tok(1, v));
                }
                else if (c == '"' || c == '[')
                {
                    char e = c == '"' ? '"' : ']';
                    var sb = new StringBuilder();
                    while (j < n && !(s[j] == e && (j + 1 >= n || s[j + 1] != e))) { sb.Append(s[j]); if (s[j] == e) j++; j++; }
                    l.Add(new Tok(2, sb.ToString())); j++;
                }
                else if (char.IsDigit(c) || (c == '.' && j < n && char.IsDigit(s[j]))) { while (j < n && (char.IsDigit(s[j]) || s[j] == '.')) j++; l.Add(new Tok(4, s.Substring(i, j - i))); }
                else if (char.IsLetter(c) || c == '_' || c == '@' || c == '#') { while (j < n && (char.IsLetterOrDigit(s[j]) || "_@#$".IndexOf(s[j]) >= 0)) j++; l.Add(new Tok(3, s.Substring(i, j - i))); }
                else
                {
                    if (j < n && new[] { "<=", ">=", "<>", "!=", "||" }.Contains(s.Substring(i, 2))) j++;
                    l.Add(new Tok(5, s.Substring(i, j - i)));
                }
                i = j;
            }
            return l;
        }

        private static List<Tok> Nest(List<Tok> f, ref int i, string closer)
        {
            var l = new List<Tok>();
            for (; i < f.Count; i++)
            {
                Tok t = f[i];
                if (t.K == 5 && t.T == ")" && closer != null) return l;
                if (t.K == 5 && t.T == "(") { i++; l.Add(new Tok(6, "(") { Sub = Nest(f, ref i, ")") }); }
                else if (Is(t, "CASE")) { i++; var g = Nest(f, ref i, "END"); g.Insert(0, t); if (i < f.Count) g.Add(f[i]); l.Add(new Tok(7, "") { Sub = g }); }
                else if (closer == "END" && Is(t, "END")) return l;
                else l.Add(t);
            }
            return l;
        }

        private static bool Is(Tok t, string w) { return t != null && t.K == 3 && string.Equals(t.T, w, StringComparison.OrdinalIgnoreCase); }

        private static string Render(IEnumerable<Tok> l)
        {
            var sb = new StringBuilder();
            foreach (Tok t in l)
                sb.Append(t.K == 1 ? "'" + t.T.Replace("'", "''") + "'" : t.K == 2 ? "\"" + t.T.Replace("\"", "\"\"") + "\""
                    : t.K == 6 ? "(" + Render(t.Sub) + ")" : t.K == 7 ? Render(t.Sub) : t.T);
            return sb.ToString();
        }

        private static int Next(List<Tok> l, int i) { while (i < l.Count && l[i].K == 0) i++; return i; }
        private static Tok At(List<Tok> l, int i) { return i < l.Count ? l[i] : null; }

        private static List<List<Tok>> Split(List<Tok> l, string sep)
        {
            var r = new List<List<Tok>> { new List<Tok>() };
            foreach (Tok t in l) if (t.K == 5 && t.T == sep) r.Add(new List<Tok>()); else r[r.Count - 1].Add(t);
            return r;
        }

        #endregion

        #region Translation

        /// <summary>One T-SQL statement (no batch) as SQLite text.</summary>
        internal static string Translate(string sql)
        {
            int i = 0;
            List<Tok> l = Nest(Tokenize(sql), ref i, null);
            Transform(l);
            return Render(l);
        }

        private static void Transform(List<Tok> l)
        {
            foreach (Tok t in l) if (t.Sub != null) Transform(t.Sub);
            for (int i = 0; i < l.Count; i++)
            {
                Tok t = l[i];
                if ((t.K == 3 || t.K == 2) && t.T.Equals("dbo", StringComparison.OrdinalIgnoreCase) && At(l, i + 1) != null && l[i + 1].T == ".") { l.RemoveRange(i, 2); i--; continue; }
                int gi = Next(l, i + 1);
                Tok g = At(l, gi);
                if (t.K != 3 || g == null || g.K != 6) continue;
                List<List<Tok>> a = Split(g.Sub, ",");
                string name = t.T.ToUpperInvariant(), r = null;
                if (name == "ISNULL") t.T = "IFNULL";
                else if (name == "SUBSTRING") t.T = "substr";
                else if (name == "LEN") t.T = "length";
                else if (name == "CONVERT" && a.Count >= 2)
                    r = "TSQL_CONVERT('" + Render(a[0]).Trim().ToUpperInvariant() + "', " + Render(a[1]) + (a.Count > 2 ? ", " + Render(a[2]) : "") + ")";
                else if (name == "CAST")
                {
                    int k = g.Sub.FindLastIndex(x => Is(x, "AS"));
                    r = "TSQL_CONVERT('" + Render(g.Sub.Skip(k + 1)).Trim().ToUpperInvariant() + "', " + Render(g.Sub.Take(k)) + ")";
                }
                else if (name == "DATEADD" && a.Count == 3) r = "TSQL_DATEADD('" + Render(a[0]).Trim().ToUpperInvariant() + "', " + Render(a[1]) + ", " + Render(a[2]) + ")";
                else if (name == "DATEDIFF" && a.Count == 3 && Render(a[0]).Trim().ToUpperInvariant() == "DAY") r = "TSQL_DATEDIFF(" + Render(a[1]) + ", " + Render(a[2]) + ")";
                else if (name == "OBJECT_ID") r = "(SELECT so_.id FROM sysobjects so_ WHERE lower(so_.name) = lower(TSQL_OBJNAME(" + Render(a[0]) + ")))";
                else if (name == "OBJECTPROPERTY" && a.Count == 2) r = "TSQL_OBJPROP(" + Render(a[0]) + ", " + Render(a[1]) + ")";
                if (r != null) { l[i] = new Tok(8, r); l.RemoveRange(i + 1, gi - i); }
            }
            // TOP n → LIMIT n at the end of this statement or group
            int s = l.FindIndex(x => Is(x, "SELECT"));
            if (s >= 0)
            {
                int k = Next(l, s + 1);
                if (Is(At(l, k), "DISTINCT") || Is(At(l, k), "ALL")) k = Next(l, k + 1);
                int m = Next(l, k + 1);
                if (Is(At(l, k), "TOP") && At(l, m) != null)
                {
                    string n = l[m].K == 6 ? Render(l[m].Sub) : l[m].T;
                    l.RemoveRange(k, m - k + 1);
                    l.Add(new Tok(8, "\n LIMIT " + n));
                }
            }
            AddOperators(l);
        }

        // "+" joins strings or adds numbers depending on the operands' types, as in T-SQL; SQLite types are known only
        // at run time, so every binary "+" becomes TSQL_ADD(a, b): two texts are joined, anything else is added.
        private static void AddOperators(List<Tok> l)
        {
            for (int i = 0; i < l.Count; i++)
            {
                int j = Unit(l, i);
                if (j < 0) continue;
                var parts = new List<int> { i };  // start of each term, then the operator index before it
                var ops = new List<string>();
                while (true)
                {
                    int k = Next(l, j);
                    Tok o = At(l, k);
                    if (o == null || o.K != 5 || "+-*/%".IndexOf(o.T) < 0 || o.T.Length != 1) break;
                    int u = Unit(l, Next(l, k + 1));
                    if (u < 0) break;
                    if (o.T == "+" || o.T == "-") { parts.Add(k); ops.Add(o.T); }
                    j = u;
                }
                if (!ops.Contains("+")) { i = j - 1; continue; }
                parts.Add(j);
                string acc = Render(l.GetRange(i, parts[1] - i)).Trim();
                for (int p = 0; p < ops.Count; p++)
                {
                    string term = Render(l.GetRange(parts[p + 1] + 1, parts[p + 2] - parts[p + 1] - 1)).Trim();
                    acc = ops[p] == "+" ? "TSQL_ADD(" + acc + ", " + term + ")" : acc + " - " + term;
                }
                l.RemoveRange(i, j - i);
                l.Insert(i, new Tok(8, acc));
            }
        }

        /// <summary>End (exclusive) of the operand starting at i, or -1.</summary>
        private static int Unit(List<Tok> l, int i)
        {
            Tok t = At(l, i);
            if (t == null) return -1;
            if (t.K == 5 && (t.T == "-" || t.T == "+")) return Unit(l, Next(l, i + 1));
            if (t.K == 1 || t.K == 4 || t.K == 6 || t.K == 7 || t.K == 8) return i + 1;
            if (t.K == 3 && s_Keywords.Contains(t.T.ToUpperInvariant())) return -1;
            if (t.K != 2 && t.K != 3) return -1;
            int j = i + 1;
            while (At(l, j) != null && l[j].T == "." && l[j].K == 5 && At(l, j + 1) != null && (l[j + 1].K == 2 || l[j + 1].K == 3 || l[j + 1].T == "*")) j += 2;
            if (At(l, j) != null && l[j].K == 6) j++;
            return j;
        }

        #endregion

        #region Batches, procedures, EXEC

        /// <summary>Runs a T-SQL batch; returns the last result set (null when no statement gave one).</summary>
        internal static TSqlResult Run(CompanyClass c, string sql, Dictionary<string, object> args)
        {
            TSqlResult res = null;
            foreach (string batch in Regex.Split(sql, @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
            {
                List<Tok> f = Tokenize(batch);
                int start = 0;
                for (int i = 0; i <= f.Count; i++)
                {
                    if (i < f.Count && !(f[i].K == 5 && f[i].T == ";"))
                    {
                        if (i != Next(f, start)) continue;
                        int w = Next(f, i + 1);
                        if (!((Is(f[i], "CREATE") || Is(f[i], "ALTER")) && (Is(At(f, w), "PROCEDURE") || Is(At(f, w), "PROC") || Is(At(f, w), "FUNCTION")))) continue;
                        CreateProc(c, f.GetRange(i, f.Count - i), Is(f[i], "ALTER"));
                        start = i = f.Count;
                        continue;
                    }
                    TSqlResult r = Statement(c, f.GetRange(start, i - start), args);
                    if (r != null && r.Names != null) res = r;
                    start = i + 1;
                }
            }
            return res;
        }

        private static TSqlResult Statement(CompanyClass c, List<Tok> f, Dictionary<string, object> args)
        {
            int i = Next(f, 0);
            if (i >= f.Count || Is(f[i], "SET")) return null;
            if (Is(f[i], "EXEC") || Is(f[i], "EXECUTE"))
            {
                int j = Next(f, i + 1);
                if (At(f, j) != null && f[j].T == "(")
                    return Run(c, string.Concat(f.Skip(j).Where(t => t.K == 1).Select(t => t.T)), args);
                return Exec(c, f.GetRange(j, f.Count - j), args);
            }
            int k = Next(f, i + 1);
            if (Is(f[i], "DROP") && (Is(At(f, k), "PROCEDURE") || Is(At(f, k), "PROC") || Is(At(f, k), "FUNCTION")))
            {
                string name = ObjName(Render(f.Skip(k + 1)));
                if (c.Query("DELETE FROM CALLAZA_SP_CATALOG WHERE name = @n", name).Affected == 0)
                    throw new Exception("Cannot drop the procedure '" + name + "', because it does not exist or you do not have permission.");
                return null;
            }
            string sql = Is(f[i], "DROP") && Is(At(f, k), "INDEX") ? "DROP INDEX \"" + ObjName(Render(f.Skip(k + 1))).Split('.').Last() + "\"" : Translate(Render(f));
            return c.Execute(sql, args);
        }

        private static string ObjName(string s)
        {
            return Regex.Replace(Regex.Replace(s.Trim().Trim(';').Trim(), @"[\[\]""]", ""), @"^dbo\.", "", RegexOptions.IgnoreCase);
        }

        private static void CreateProc(CompanyClass c, List<Tok> f, bool alter)
        {
            int i = Next(f, Next(f, Next(f, 0) + 1) + 1), j = i;
            string type = f.Take(i).Any(t => Is(t, "FUNCTION")) ? "FN" : "P";
            while (j < f.Count && f[j].K != 0 && f[j].T != "(") j++;
            string name = ObjName(Render(f.GetRange(i, j - i)));
            int a = f.FindIndex(j, t => Is(t, "AS") || Is(t, "RETURNS"));
            if (a < 0) throw new Exception("Incorrect syntax near '" + name + "'.");
            string pars = Render(f.GetRange(j, a - j)).Trim();
            if (pars.StartsWith("(") && pars.EndsWith(")")) pars = pars.Substring(1, pars.Length - 2);
            string body = Render(f.Skip(a + 1)).Trim().TrimEnd(';');
            Match m = Regex.Match(body, @"^BEGIN\b(.*)\bEND$", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            if (m.Success) body = m.Groups[1].Value;
            if (!alter && c.Query("SELECT 1 FROM CALLAZA_SP_CATALOG WHERE name = @n", name).Rows.Count > 0)
                throw new Exception("There is already an object named '" + name + "' in the database.");
            // ALTER PROCEDURE on a name not yet in the catalog quietly creates it here through
            // INSERT OR REPLACE, whereas SQL Server rejects ALTER of an object that does not
            // exist.
            c.Query("INSERT OR REPLACE INTO CALLAZA_SP_CATALOG (name, type, params, body) VALUES (@n, @t, @p, @b)", name, type, pars, body);
        }

        private static TSqlResult Exec(CompanyClass c, List<Tok> f, Dictionary<string, object> args)
        {
            int i = 0;
            while (i < f.Count && f[i].K != 0) i++;
            string name = ObjName(Render(f.Take(i)));
            TSqlResult p = c.Query("SELECT type, params, body FROM CALLAZA_SP_CATALOG WHERE name = @n", name);
            if (p.Rows.Count == 0 || (string)p.Rows[0][0] != "P") throw new Exception("Could not find stored procedure '" + name + "'.");
            var decl = new List<string>();
            var vals = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            int z = 0;
            foreach (List<Tok> d in Split(Nest(Tokenize((string)p.Rows[0][1]), ref z, null), ","))
            {
                int k = Next(d, 0);
                if (k >= d.Count) continue;
                decl.Add(d[k].T);
                int e = d.FindIndex(t => t.T == "=");
                if (e >= 0) vals[d[k].T] = Value(c, d.Skip(e + 1).Where(t => !Is(t, "OUTPUT") && !Is(t, "OUT")), args);
            }
            z = 0;
            List<List<Tok>> given = Split(Nest(f.Skip(i).ToList(), ref z, null), ",");
            for (int n = 0; n < given.Count; n++)
            {
                List<Tok> g = given[n];
                int k = Next(g, 0);
                if (k >= g.Count) continue;
                int e = Next(g, k + 1);
                if (g[k].K == 3 && g[k].T.StartsWith("@") && At(g, e) != null && g[e].T == "=") vals[g[k].T] = Value(c, g.Skip(e + 1), args);
                else if (n < decl.Count) vals[decl[n]] = Value(c, g, args);
                else throw new Exception("Procedure or function " + name + " has too many arguments specified.");
            }
            foreach (string d in decl)
                if (!vals.ContainsKey(d)) throw new Exception("Procedure or function '" + name + "' expects parameter '" + d + "', which was not supplied.");
            return Run(c, (string)p.Rows[0][2], decl.ToDictionary(d => d, d => vals[d]));
        }

        private static object Value(CompanyClass c, IEnumerable<Tok> e, Dictionary<string, object> args)
        {
            TSqlResult r = c.Execute("SELECT " + Translate(Render(e.Where(t => !Is(t, "OUTPUT")))), args);
            return r.Rows[0][0];
        }

        #endregion

        #region SQLite functions

        private static readonly CultureInfo s_Inv = CultureInfo.InvariantCulture;

        internal static void Register()
        {
            foreach (Type t in new[] { typeof(FnAdd), typeof(FnConvert2), typeof(FnConvert3), typeof(FnDateAdd), typeof(FnDateDiff), typeof(FnGetDate), typeof(FnObjName), typeof(FnObjProp) })
                SqliteFunction.RegisterFunction(t);
        }

        private static bool Num(object o, out double d)
        {
            d = 0;
            if (o is long || o is double || o is int) { d = Convert.ToDouble(o, s_Inv); return true; }
            return o is string && double.TryParse(((string)o).Trim(), NumberStyles.Float, s_Inv, out d);
        }

        private static object Number(double d) { return d == Math.Floor(d) && Math.Abs(d) < 1e15 ? (object)(long)d : d; }

        internal static bool ParseDate(object o, out DateTime d)
        {
            d = DateTime.MinValue;
            if (o is DateTime) { d = (DateTime)o; return true; }
            string s = o as string;
            return s != null && DateTime.TryParseExact(s.Trim(), new[] { "yyyyMMdd", "yyyyMMdd HH:mm:ss", "yyyyMMdd HH:mm", "yyyy-MM-dd", "yyyy-MM-dd HH:mm:ss", "dd.MM.yyyy" },
                s_Inv, DateTimeStyles.None, out d);
        }

        internal static string DateText(DateTime d) { return d.ToString(d.TimeOfDay == TimeSpan.Zero ? "yyyyMMdd" : "yyyyMMdd HH:mm:ss", s_Inv); }

        private static object Convert3(object[] a)
        {
            object v = a[1];
            if (v == null || v is DBNull) return null;
            Match m = Regex.Match((string)a[0], @"^(\w+)\s*(?:\(\s*(\w+))?");
            string type = m.Groups[1].Value;
            int len, style = a.Length > 2 && !(a[2] is DBNull) ? Convert.ToInt32(a[2], s_Inv) : 0;
            double d; DateTime dt;
            if (type.EndsWith("CHAR") || type == "TEXT")
            {
                string s;
                if (style > 0 && ParseDate(v, out dt))
                    s = dt.ToString(style == 112 ? "yyyyMMdd" : style == 104 ? "dd.MM.yyyy" : style == 103 ? "dd/MM/yyyy" : style == 23 ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss", s_Inv);
                else s = v is double ? ((double)v).ToString("0.######", s_Inv) : Convert.ToString(v, s_Inv);
                // Text is cut only when a length is given, so CONVERT or CAST to varchar without a
                // length keeps the whole text here, while SQL Server cuts it to 30 characters.
                return int.TryParse(m.Groups[2].Value, out len) && s.Length > len ? s.Substring(0, len) : s;
            }
            // Text such as '1.5' converts to 1 here, and values beyond the int range come back as
            // a long, whereas SQL Server raises a conversion error for a decimal string and an
            // overflow error past the int range.
            if (type.Contains("INT")) { if (!Num(v, out d)) throw new Exception("Conversion failed when converting the value '" + v + "' to data type int."); return (long)Math.Truncate(d); }
            if (type.Contains("DATE"))
            {
                if (!ParseDate(v, out dt)) throw new Exception("Conversion failed when converting date and/or time from character string.");
                return type == "DATE" ? dt.ToString("yyyyMMdd", s_Inv) : DateText(dt);
            }
            if (!Num(v, out d)) throw new Exception("Error converting data type varchar to numeric.");
            // DECIMAL, NUMERIC and MONEY come back as a double without the declared scale, so
            // converting '1.234' to DECIMAL(10,2) gives 1.234 here and 1.23 in SQL Server.
            return type == "DECIMAL" || type == "NUMERIC" || type == "MONEY" || type == "FLOAT" || type == "REAL" ? (object)d : Number(d);
        }

        [SqliteFunction(Name = "TSQL_ADD", Arguments = 2, FuncType = FunctionType.Scalar)]
        private class FnAdd : SqliteFunction
        {
            public override object Invoke(object[] a)
            {
                if (a[0] is DBNull || a[1] is DBNull || a[0] == null || a[1] == null) return null;
                double x, y;
                // Non-numeric text added to a number is joined as text here ('a' + 1 gives 'a1'),
                // whereas SQL Server tries to convert the text to a number and raises an error.
                if ((a[0] is string && a[1] is string) || !Num(a[0], out x) || !Num(a[1], out y))
                    return Convert.ToString(a[0], s_Inv) + Convert.ToString(a[1], s_Inv);
                return a[0] is double || a[1] is double ? (object)(x + y) : Number(x + y);
            }
        }

        [SqliteFunction(Name = "TSQL_CONVERT", Arguments = 2, FuncType = FunctionType.Scalar)]
        private class FnConvert2 : SqliteFunction { public override object Invoke(object[] a) { return Convert3(a); } }

        [SqliteFunction(Name = "TSQL_CONVERT", Arguments = 3, FuncType = FunctionType.Scalar)]
        private class FnConvert3 : SqliteFunction { public override object Invoke(object[] a) { return Convert3(a); } }

        [SqliteFunction(Name = "TSQL_DATEADD", Arguments = 3, FuncType = FunctionType.Scalar)]
        private class FnDateAdd : SqliteFunction
        {
            public override object Invoke(object[] a)
            {
                DateTime d; double n;
                if (!ParseDate(a[2], out d) || !Num(a[1], out n)) return null;
                string p = (string)a[0];
                // Only the day, month and year parts are applied; HOUR, WEEK, MINUTE and the like
                // return the date unchanged, unlike SQL Server. A fractional day count is added
                // with its fraction, where SQL Server truncates it.
                d = p == "DAY" || p == "DD" || p == "D" ? d.AddDays(n) : p == "MONTH" || p == "MM" || p == "M" ? d.AddMonths((int)n) : p == "YEAR" || p == "YYYY" || p == "YY" ? d.AddYears((int)n) : d;
                return DateText(d);
            }
        }

        [SqliteFunction(Name = "TSQL_DATEDIFF", Arguments = 2, FuncType = FunctionType.Scalar)]
        private class FnDateDiff : SqliteFunction
        {
            public override object Invoke(object[] a)
            {
                DateTime d1, d2;
                return ParseDate(a[0], out d1) && ParseDate(a[1], out d2) ? (object)(long)(d2.Date - d1.Date).TotalDays : null;
            }
        }

        [SqliteFunction(Name = "GETDATE", Arguments = 0, FuncType = FunctionType.Scalar)]
        private class FnGetDate : SqliteFunction { public override object Invoke(object[] a) { return DateTime.Now.ToString("yyyyMMdd HH:mm:ss", s_Inv); } }

        [SqliteFunction(Name = "TSQL_OBJNAME", Arguments = 1, FuncType = FunctionType.Scalar)]
        private class FnObjName : SqliteFunction { public override object Invoke(object[] a) { return ObjName(Convert.ToString(a[0], s_Inv)); } }

        [SqliteFunction(Name = "TSQL_OBJPROP", Arguments = 2, FuncType = FunctionType.Scalar)]
        private class FnObjProp : SqliteFunction
        {
            public override object Invoke(object[] a)
            {
                string id = a[0] as string, p = Convert.ToString(a[1], s_Inv);
                if (id == null) return null;
                string t = p == "IsProcedure" ? "P:" : p == "IsScalarFunction" ? "FN:" : p == "IsView" ? "V:" : p == "IsUserTable" || p == "IsTable" ? "U:" : "?";
                return id.StartsWith(t) ? 1L : 0L;
            }
        }

        #endregion
    }
}
