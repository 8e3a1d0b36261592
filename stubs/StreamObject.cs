// Stand-in for the framework that the screen was written against: the entity data layer, kept
// plain over SQLite (Mono.Data.Sqlite). Every value travels as a parameter.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;
using Dot.StreamObject.Helper;

namespace Dot.StreamObject
{
	[AttributeUsage(AttributeTargets.Property)]
	public class AttributeMapping : Attribute
	{
		private string _Name;
		public string TableName { get; set; }
		public string ColumnName { get; set; }
		public string Name { get { return _Name ?? ColumnName; } set { _Name = value; } }
	}

	public class EntityObject
	{
		public bool Verified { get; set; }
	}

	/// <summary>One database connection; with Writeable, one transaction until Commit or Close.</summary>
	public class StreamContext
	{
		private string ConnectionString;
		private SqliteConnection _Connection;
		private SqliteTransaction _Transaction;
		private Dictionary<string, object> Parameters = new Dictionary<string, object>();

		public StreamContext(string DbName)
		{
			ConnectionStringSettings oSetting = ConfigurationManager.ConnectionStrings[DbName];
			if (oSetting == null)
				throw new ConfigurationErrorsException("No connection string named '" + DbName + "'");
			ConnectionString = oSetting.ConnectionString;
		}

		public bool Writeable
		{
			get { return _Connection != null; }
			set
			{
				if (value && _Connection == null)
				{
					_Connection = new SqliteConnection(ConnectionString);
					_Connection.Open();
					_Transaction = _Connection.BeginTransaction();
				}
			}
		}

		/// <summary>Names a value as a parameter of this context's next commands.</summary>
		public string Bind(object Value)
		{
			string cName = "@x" + Parameters.Count;
			Parameters[cName] = Value ?? DBNull.Value;
			return cName;
		}

		private T Run<T>(string cSQL, object[] Values, Func<SqliteCommand, T> Body)
		{
			SqliteConnection oConnection = _Connection ?? new SqliteConnection(ConnectionString);
			try
			{
				if (oConnection.State != ConnectionState.Open) oConnection.Open();
				using (SqliteCommand oCommand = oConnection.CreateCommand())
				{
					oCommand.CommandText = cSQL;
					oCommand.Transaction = _Transaction;
					for (int i = 0; i < Values.Length; i++)
						oCommand.Parameters.AddWithValue("@p" + i, Values[i] ?? DBNull.Value);
					foreach (Match oName in Regex.Matches(cSQL, @"@x\d+"))
						if (!oCommand.Parameters.Contains(oName.Value))
							oCommand.Parameters.AddWithValue(oName.Value, Parameters[oName.Value]);
					return Body(oCommand);
				}
			}
			finally
			{
				if (oConnection != _Connection) oConnection.Dispose();
			}
		}

		public List<T> Read<T>(string cSQL, Func<IDataRecord, T> Map, params object[] Values)
		{
			return Run(cSQL, Values, oCommand =>
			{
				List<T> Rows = new List<T>();
				using (SqliteDataReader oReader = oCommand.ExecuteReader())
					while (oReader.Read()) Rows.Add(Map(oReader));
				return Rows;
			});
		}

		public int Execute(string cSQL, params object[] Values)
		{
			return Run(cSQL, Values, oCommand => oCommand.ExecuteNonQuery());
		}

		/// <summary>The primary-key columns of a table, in key order.</summary>
		public List<string> Keys(string cTable)
		{
			return Read("SELECT name, pk FROM pragma_table_info(@p0) WHERE pk > 0 ORDER BY pk",
				r => r.GetString(0), cTable);
		}

		private string KeyWhere(EntityObject Entity)
		{
			Type oType = Entity.GetType();
			return string.Join(" AND ", Keys(EntityMap.Table(oType)).Select(cKey =>
				cKey + " = " + Bind(EntityMap.Property(oType, cKey).GetValue(Entity))));
		}

		private static EntityObject Load(EntityObject Entity, IDataRecord oRecord)
		{
			for (int i = 0; i < oRecord.FieldCount; i++)
			{
				if (oRecord.IsDBNull(i)) continue;
				PropertyInfo oProperty = EntityMap.Property(Entity.GetType(), oRecord.GetName(i));
				oProperty.SetValue(Entity, Convert.ChangeType(oRecord.GetValue(i), oProperty.PropertyType));
			}
			Entity.Verified = true;
			return Entity;
		}

		private string Select(Type oType)
		{
			return "SELECT " + string.Join(", ", EntityMap.Columns(oType).Select(m => m.ColumnName)) +
				" FROM " + EntityMap.Table(oType);
		}

		public List<EntityObject> RetrieveEntitys(CriteriaRetrieve Criteria)
		{
			string cSQL = Select(Criteria.EntityType);
			string cWhere = Criteria.Where.Sql(this);
			if (cWhere != "") cSQL += " WHERE " + cWhere;
			if (Criteria.Orders.Count > 0) cSQL += " ORDER BY " + string.Join(", ", Criteria.Orders);
			if (Criteria.Top > 0) cSQL += " LIMIT " + Criteria.Top;
			return Read(cSQL, r => Load((EntityObject)Activator.CreateInstance(Criteria.EntityType), r));
		}

		public List<T> RetrieveEntitys<T>(CriteriaRetrieve Criteria) where T : EntityObject
		{
			return RetrieveEntitys(Criteria).Cast<T>().ToList();
		}

		/// <summary>The first entity that meets the criteria, or null.</summary>
		public EntityObject RetrieveEntity(CriteriaRetrieve Criteria)
		{
			return RetrieveEntitys(Criteria).FirstOrDefault();
		}

		/// <summary>Fills the entity from the row of its primary key; Verified tells if one was found.</summary>
		public EntityObject RetrieveEntity(EntityObject Entity)
		{
			Entity.Verified = false;
			return Read(Select(Entity.GetType()) + " WHERE " + KeyWhere(Entity), r => Load(Entity, r)).FirstOrDefault();
		}

		/// <summary>Inserts an entity that is not Verified, else updates its row.</summary>
		public void SaveChanges(EntityObject Entity)
		{
			Type oType = Entity.GetType();
			List<AttributeMapping> Columns = EntityMap.Columns(oType);
			Func<AttributeMapping, string> Value = m => Bind(EntityMap.Property(oType, m.ColumnName).GetValue(Entity));
			if (Entity.Verified)
				Execute("UPDATE " + EntityMap.Table(oType) + " SET " +
					string.Join(", ", Columns.Select(m => m.ColumnName + " = " + Value(m))) + " WHERE " + KeyWhere(Entity));
			else
				Execute("INSERT INTO " + EntityMap.Table(oType) + " (" + string.Join(", ", Columns.Select(m => m.ColumnName)) +
					") VALUES (" + string.Join(", ", Columns.Select(Value)) + ")");
			Entity.Verified = true;
		}

		public void DeleteEntity(EntityObject Entity)
		{
			Execute("DELETE FROM " + EntityMap.Table(Entity.GetType()) + " WHERE " + KeyWhere(Entity));
		}

		/// <summary>Commits the work so far; later work goes into a new transaction.</summary>
		public void Commit()
		{
			_Transaction.Commit();
			_Transaction = _Connection.BeginTransaction();
		}

		public void RollBack()
		{
			if (_Transaction != null) _Transaction.Rollback();
			_Transaction = null;
		}

		/// <summary>Ends the context; work not committed is rolled back.</summary>
		public void Close()
		{
			if (_Transaction != null) _Transaction.Dispose();
			if (_Connection != null) _Connection.Dispose();
			_Transaction = null;
			_Connection = null;
		}
	}

	public class CriteriaRetrieve
	{
		internal Type EntityType;
		internal Condition Where;
		internal List<string> Orders = new List<string>();
		public int Top { get; set; }

		public CriteriaRetrieve(Type oType)
		{
			EntityType = oType;
			Where = new Condition(EntityMap.Columns(oType));
		}

		public Condition NewCondition()
		{
			return Where;
		}

		public void OrderBy(string cColumn, bool bAscending)
		{
			Orders.Add(Where.Column(cColumn) + (bAscending ? " ASC" : " DESC"));
		}
	}

	/// <summary>Terms joined by AND; the groups made by NewCondition are ORed together.</summary>
	public class Condition
	{
		private List<AttributeMapping> Columns;
		private List<Tuple<string, string, object>> Terms = new List<Tuple<string, string, object>>();
		private List<Condition> Groups = new List<Condition>();

		public Condition(List<AttributeMapping> oColumns)
		{
			Columns = oColumns;
		}

		public void Equals(string cColumn, object Value) { Add(cColumn, "=", Value); }
		public void GreaterThan(string cColumn, object Value) { Add(cColumn, ">", Value); }
		public void LessThan(string cColumn, object Value) { Add(cColumn, "<", Value); }
		/// <summary>A contains-match.</summary>
		public void Expression(string cColumn, string Value) { Add(cColumn, "LIKE", "%" + Value + "%"); }

		public Condition NewCondition()
		{
			Condition oGroup = new Condition(Columns);
			Groups.Add(oGroup);
			return oGroup;
		}

		/// <summary>The mapping named COLUMN or TABLE.COLUMN, or null.</summary>
		private AttributeMapping Find(string cColumn)
		{
			return Columns.FirstOrDefault(m => m.ColumnName == cColumn || m.TableName + "." + m.ColumnName == cColumn);
		}

		public bool HasColumn(string cColumn)
		{
			return Find(cColumn) != null;
		}

		/// <summary>A column's qualified name; a column that is not there is refused.</summary>
		public string Column(string cColumn)
		{
			AttributeMapping oMapping = Find(cColumn);
			if (oMapping == null) throw new ArgumentException("Unknown column: " + cColumn);
			return oMapping.TableName + "." + oMapping.ColumnName;
		}

		/// <summary>Adds a term; an empty column name adds nothing.</summary>
		public void Add(string cColumn, string cOperator, object Value)
		{
			if (cColumn != "") Terms.Add(Tuple.Create(Column(cColumn), cOperator, Value));
		}

		public string Sql(StreamContext Trans)
		{
			List<string> Parts = Terms.Select(t => t.Item1 + " " + t.Item2 + " " + Trans.Bind(t.Item3)).ToList();
			List<string> Ors = Groups.Select(g => g.Sql(Trans)).Where(s => s != "").Select(s => "(" + s + ")").ToList();
			if (Ors.Count > 0) Parts.Add("(" + string.Join(" OR ", Ors) + ")");
			return string.Join(" AND ", Parts);
		}
	}

	/// <summary>The rows of a plain SQL statement, read forward.</summary>
	public class QueryRows
	{
		private StreamContext Trans;
		private List<object[]> Rows = new List<object[]>();
		private int Position;
		public string CommandText { get; set; }
		public int Top { get; set; }

		public QueryRows(StreamContext oTrans)
		{
			Trans = oTrans;
		}

		public void Open()
		{
			Rows = Trans.Read(CommandText, r => { object[] Row = new object[r.FieldCount]; r.GetValues(Row); return Row; });
			if (Top > 0 && Rows.Count > Top) Rows.RemoveRange(Top, Rows.Count - Top);
			Position = 0;
		}

		public bool EOF { get { return Position >= Rows.Count; } }
		public object this[int Index] { get { return Rows[Position][Index]; } }
		public void MoveNext() { Position++; }
		public void Close() { Rows.Clear(); }
	}
}

namespace Dot.StreamObject.Helper
{
	/// <summary>The AttributeMapping columns of an entity class.</summary>
	public static class EntityMap
	{
		public static List<AttributeMapping> Columns(Type oType)
		{
			return oType.GetProperties().Select(p => (AttributeMapping)Attribute.GetCustomAttribute(p, typeof(AttributeMapping)))
				.Where(m => m != null).ToList();
		}

		public static string Table(Type oType)
		{
			return Columns(oType)[0].TableName;
		}

		public static PropertyInfo Property(Type oType, string cColumn)
		{
			return oType.GetProperties().First(p => Attribute.GetCustomAttribute(p, typeof(AttributeMapping)) is AttributeMapping m
				&& m.ColumnName.Equals(cColumn, StringComparison.OrdinalIgnoreCase));
		}
	}
}
