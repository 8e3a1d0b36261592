// Stand-in for the framework that the screen was written against: values, events, rights,
// settings, defaults, list queries and helpers, read from the stand-in's tables (web/schema.sql).
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using Dot.StreamObject;

namespace Ixlelin.Framework
{
	/// <summary>Named string values; a missing name reads as "".</summary>
	public class VContexts
	{
		private Dictionary<string, string> Values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		public VContexts() { }

		public VContexts(IDataRecord oRecord)
		{
			for (int i = 0; i < oRecord.FieldCount; i++) Values[oRecord.GetName(i)] = Convert.ToString(oRecord.GetValue(i));
		}

		public string this[string Name]
		{
			get { string Value; return Values.TryGetValue(Name, out Value) ? Value : ""; }
			set { Values[Name] = value ?? ""; }
		}

		public int Count { get { return Values.Count; } }
		public IEnumerable<string> Names { get { return Values.Keys.ToList(); } }
		public string getValue(string Name) { return this[Name]; }
		public int getInteger(string Name) { int Value; int.TryParse(this[Name], out Value); return Value; }
		public bool getBoolean(string Name) { return IsTrue(this[Name]); }

		public static bool IsTrue(string Value)
		{
			return new[] { "YES", "Y", "TRUE", "1" }.Contains(Value.ToUpperInvariant());
		}

		public static List<VContexts> Select(StreamContext Trans, string cSQL, params object[] Values)
		{
			return Trans.Read(cSQL, r => new VContexts(r), Values);
		}

		/// <summary>The values as one string, name=value pairs joined by '&amp;'.</summary>
		public override string ToString()
		{
			return string.Join("&", Values.Select(v => Uri.EscapeDataString(v.Key) + "=" + Uri.EscapeDataString(v.Value)));
		}

		public static VContexts Parse(string cText)
		{
			VContexts oContexts = new VContexts();
			foreach (string cPair in cText.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] Pair = cPair.Split('=');
				oContexts[Uri.UnescapeDataString(Pair[0])] = Pair.Length > 1 ? Uri.UnescapeDataString(Pair[1]) : "";
			}
			return oContexts;
		}
	}

	public class XEventArgs
	{
		public string UDEF_CODE = "";
		public string Events = "";
		public string STATUS_CODE = "";
		public string Sender = "";
		public int Top;
		public VContexts Data = new VContexts();
	}
}

namespace Ixlelin.Framework.Util
{
	public class Util
	{
		public static bool IsNullOrEmpty(string Value) { return string.IsNullOrEmpty(Value); }
	}

	public class LogisticException : Exception
	{
		public string Name;
		public string Logistic;
		public string Refx;

		public LogisticException(string cName, string cLogistic, string cRefx) : base(cName + ": " + cLogistic)
		{
			Name = cName;
			Logistic = cLogistic;
			Refx = cRefx;
		}
	}

	/// <summary>Writes to standard error; Debug lines only while IXLELIN_DEBUG_LOG is on.</summary>
	public class ZZTrace
	{
		public static bool IXLELIN_DEBUG_LOG;
		public static void Debug(string cFile, string cText) { if (IXLELIN_DEBUG_LOG) Console.Error.WriteLine(cFile + ": " + cText); }
		public static void Error(string cFile, object oError) { Console.Error.WriteLine(cFile + ": " + oError); }
	}

	public class ZZGeneral
	{
		public static string Base64Encoder(string cText)
		{
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(cText));
		}

		/// <summary>A value of the current request (query string or form), or "".</summary>
		public static string XRequest(string cName)
		{
			return HttpContext.Current == null ? "" : HttpContext.Current.Request[cName] ?? "";
		}

		/// <summary>The database name set in the application's settings (DbName).</summary>
		public static string DbName()
		{
			return ConfigurationManager.AppSettings["DbName"];
		}
	}

	public class XConvert : Business.BLogic
	{
		public string ToString(object Value) { return Convert.ToString(Value); }

		public string ToDateTimeString(DateTime Value)
		{
			return Value == DateTime.MinValue ? "" : Value.ToString("yyyy-MM-dd HH:mm:ss");
		}
	}

	/// <summary>Rows of named values, as a list query gives them; each row keeps its PK_DATA.</summary>
	public class Wxf
	{
		public List<AttributeMapping> Columns = new List<AttributeMapping>();
		public List<VContexts> Rows = new List<VContexts>();
		private VContexts Row;

		public void XDeclareStart() { Columns.Clear(); Rows.Clear(); }
		public void XDeclare(AttributeMapping Column) { Columns.Add(Column); }
		public void XDeclareFinal() { }
		public void AddNew() { Row = new VContexts(); }
		public object this[string Name] { get { return Row[Name]; } set { Row[Name] = Convert.ToString(value); } }
		public string PK_DATA { get { return Row["PK_DATA"]; } set { Row["PK_DATA"] = value; } }
		public void Update() { Rows.Add(Row); }
	}
}

namespace Ixlelin.Framework.DataType
{
	/// <summary>Splits "name=value" pairs; with DecodeBase64 each pair is Base64 first.</summary>
	public class Spliter
	{
		private string Text;
		private Dictionary<string, string> Values = new Dictionary<string, string>();
		public char Separator = '|';
		public char Separatorb = '=';
		public bool DecodeBase64;

		public Spliter(string cText) { Text = cText ?? ""; }

		public void Split()
		{
			foreach (string cPart in Text.Split(new[] { Separator }, StringSplitOptions.RemoveEmptyEntries))
			{
				string cPair = DecodeBase64 ? Encoding.UTF8.GetString(Convert.FromBase64String(cPart)) : cPart;
				int At = cPair.IndexOf(Separatorb);
				if (At > 0) Values[cPair.Substring(0, At)] = cPair.Substring(At + 1);
			}
		}

		public string this[string Name] { get { string Value; return Values.TryGetValue(Name, out Value) ? Value : ""; } }
	}
}

namespace Ixlelin.Framework.Business
{
	using Ixlelin.Framework.Util;

	/// <summary>What every model and helper is handed: the context, the live block and the user.</summary>
	public class BLogic
	{
		public StreamContext Trans;
		public string ZZLiveBlock = "";
		public string ZZLOGON_ID = "";
		public string UID_CODE = "";
	}

	public class ZZHDKeyLib : BLogic { }

	/// <summary>Field defaults of a screen (table ZZDEFAULT).</summary>
	public class ZZDefault : BLogic
	{
		public string getDefault(string cField, string cValue)
		{
			List<VContexts> Rows = VContexts.Select(Trans,
				"SELECT DEFAULT_VALUE FROM ZZDEFAULT WHERE UID_CODE = @p0 AND FIELD_NAME = @p1", UID_CODE, cField);
			return Rows.Count > 0 ? Rows[0]["DEFAULT_VALUE"] : cValue;
		}
	}

	/// <summary>Settings (table ZZSETTING); YES, Y, TRUE or 1 is true.</summary>
	public class ZZSetting : BLogic
	{
		public bool getBoolean(string cName, string cDefault)
		{
			List<VContexts> Rows = VContexts.Select(Trans, "SELECT SETTING_VALUE FROM ZZSETTING WHERE SETTING_CODE = @p0", cName);
			return VContexts.IsTrue(Rows.Count > 0 ? Rows[0]["SETTING_VALUE"] : cDefault);
		}
	}

	/// <summary>Document rights of a user on a screen (table ZZDOCSRIGHT).</summary>
	public class ZZDocsPermission : BLogic
	{
		public bool AccessRight(string cUID_CODE, string cLOGON_ID, string cRight)
		{
			return VContexts.Select(Trans, "SELECT 1 FROM ZZDOCSRIGHT WHERE UID_CODE = @p0 AND LOGON_ID = @p1 AND RIGHT_CODE = @p2",
				cUID_CODE, cLOGON_ID, cRight).Count > 0;
		}
	}

	/// <summary>Data rights: the user's security codes and right from ZNUSERTM. Rows of TABLE_NAME whose
	/// ZSECURITY_RIGHT is above the user's are kept out, when the condition is on that table and it has that column.</summary>
	public class ZZDataPermission : BLogic
	{
		public string TABLE_NAME = "";
		public VContexts ACCESS_AUTH = new VContexts();

		public void DataAccessRight()
		{
			List<VContexts> Rows = VContexts.Select(Trans, "SELECT SECURITY_CODE1, SECURITY_CODE2, SECURITY_CODE3, SECURITY_CODE4, " +
				"SECURITY_CODE5, SECURITY_CODE6, SECURITY_RIGHT FROM ZNUSERTM WHERE LOGON_ID = @p0", ZZLOGON_ID);
			ACCESS_AUTH = Rows.Count > 0 ? Rows[0] : new VContexts();
		}

		public void AccessCondition(Condition oCondition)
		{
			if (oCondition.HasColumn(TABLE_NAME + ".ZSECURITY_RIGHT"))
				oCondition.Add(TABLE_NAME + ".ZSECURITY_RIGHT", "<=", ACCESS_AUTH.getInteger("SECURITY_RIGHT"));
		}

		public void UpdateCondition(Condition oCondition) { AccessCondition(oCondition); }
		public void DeleteCondition(Condition oCondition) { AccessCondition(oCondition); }
	}

	/// <summary>A column of a table; PK_COLUMN_BIT tells if it is in the primary key.</summary>
	public class ZZCOLUMN : BLogic
	{
		public bool PK_COLUMN_BIT;

		public void getDefault(string cTable, string cColumn)
		{
			PK_COLUMN_BIT = Trans.Keys(cTable).Contains(cColumn);
		}
	}

	/// <summary>Reads a list query (table ZZUSQL: its columns in ORDINAL order) into a ZZQLite.</summary>
	public class ZZSQLStatement : BLogic
	{
		public int Restrict;
		public ZZQLite oZZQLite;

		public void Process(string cUSQL_CODE)
		{
			oZZQLite = new ZZQLite();
			oZZQLite.Trans = Trans;
			oZZQLite.Restrict = Restrict;
			oZZQLite.AttributeMappings = Trans.Read("SELECT TABLE_NAME, COLUMN_NAME FROM ZZUSQL WHERE USQL_CODE = @p0 ORDER BY ORDINAL",
				r => new AttributeMapping { TableName = r.GetString(0), ColumnName = r.GetString(1) }, cUSQL_CODE);
		}
	}

	/// <summary>A list query: its columns, where clauses (ANDed) and row limit.</summary>
	public class ZZQLite
	{
		public StreamContext Trans;
		public int Restrict;
		public List<AttributeMapping> AttributeMappings = new List<AttributeMapping>();
		public string SQLStatement = "";
		private List<Condition> Clauses = new List<Condition>();

		/// <summary>A contains-match of the value on one column, or on any of a ';' list of columns.</summary>
		public void AddXWhereClause(string cKind, string cColumns, string Value)
		{
			Condition oClause = new Condition(AttributeMappings);
			foreach (string cColumn in cColumns.Split(';'))
				oClause.NewCondition().Expression(cColumn, Value);
			Clauses.Add(oClause);
		}

		public void Make()
		{
			SQLStatement = "SELECT " + string.Join(", ", AttributeMappings.Select(m => m.TableName + "." + m.ColumnName)) +
				" FROM " + string.Join(", ", AttributeMappings.Select(m => m.TableName).Distinct());
			List<string> Where = Clauses.Select(c => c.Sql(Trans)).Where(s => s != "").ToList();
			if (Where.Count > 0) SQLStatement += " WHERE " + string.Join(" AND ", Where);
			SQLStatement += " ORDER BY " + AttributeMappings[0].TableName + "." + AttributeMappings[0].ColumnName;
			if (Restrict > 0) SQLStatement += " LIMIT " + Restrict;
		}
	}
}
