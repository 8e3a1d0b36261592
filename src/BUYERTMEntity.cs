/*
 * Holds one row of the BUYERTM table as an EntityObject: each public property wraps a private
 * field and carries an AttributeMapping that names BUYERTM and the column it stands for. The
 * getters and setters store and return values as given, with no checks or conversion, so the code
 * that reads or writes the row decides what the values mean. A new instance starts with every
 * string empty, both dates at DateTime.MinValue and ZSECURITY_RIGHT at 0, so no property reads as
 * null unless null is assigned.
 */
using System;
using Dot.StreamObject;

namespace Ixlelin.Entity
{
	/// <summary>
	/// Buyer master table BUYERTM, one property per column.
	/// </summary>
	public class BUYERTMEntity : EntityObject
	{
		/// <summary>
		/// Starts as "" rather than null, but the setter accepts null, so a caller that assigns
		/// null gets null back from the getter.
		/// </summary>
		private string _BUYER_CODE = "";
		/// <summary>
		/// A column added to the table gets a property of this same shape: a private field with its
		/// default, and an AttributeMapping whose TableName is BUYERTM and whose ColumnName is the
		/// column's name.
		/// </summary>
		[AttributeMapping(TableName = "BUYERTM", ColumnName = "BUYER_CODE")]
		public string BUYER_CODE
		{
			get
			{
				return _BUYER_CODE;
			}
			set
			{
				_BUYER_CODE = value;
			}
		}
		private string _BUYER_NAME01 = "";
		[AttributeMapping(TableName = "BUYERTM", ColumnName = "BUYER_NAME01")]
		public string BUYER_NAME01
		{
			get
			{
				return _BUYER_NAME01;
			}
			set
			{
				_BUYER_NAME01 = value;
			}
		}
		private string _DIRECT_LINE = "";
		[AttributeMapping(TableName = "BUYERTM", ColumnName = "DIRECT_LINE")]
		public string DIRECT_LINE
		{
			get
			{
				return _DIRECT_LINE;
			}
			set
			{
				_DIRECT_LINE = value;
			}
		}
		private string _MAIL_ADDR = "";
		[AttributeMapping(TableName = "BUYERTM", ColumnName = "MAIL_ADDR")]
		public string MAIL_ADDR
		{
			get
			{
				return _MAIL_ADDR;
			}
			set
			{
				_MAIL_ADDR = value;
			}
		}
		private string _LOGON_ID = "";
		[AttributeMapping(TableName = "BUYERTM", ColumnName = "LOGON_ID")]
		public string LOGON_ID
		{
			get
			{
				return _LOGON_ID;
			}
			set
			{
				_LOGON_ID = value;
			}
		}
		/// <summary>
		/// DateTime is a value type and cannot hold null, so DateTime.MinValue is what this
		/// property reads as until a date is assigned.
		/// </summary>
		private DateTime _ZADD_DATE = DateTime.MinValue;
		[AttributeMapping(TableName = "BUYERTM", ColumnName = "ZADD_DATE")]
		public DateTime ZADD_DATE
		{
			get
			{
				return _ZADD_DATE;
			}
			set
			{
				_ZADD_DATE = value;
			}
		}
		private string _ZADD_USER = "";
		[AttributeMapping(TableName = "BUYERTM", ColumnName = "ZADD_USER")]
		public string ZADD_USER
		{
			get
			{
				return _ZADD_USER;
			}
			set
			{
				_ZADD_USER = value;
			}
		}
		private DateTime _ZCHG_DATE = DateTime.MinValue;
		[AttributeMapping(TableName = "BUYERTM", ColumnName = "ZCHG_DATE")]
		public DateTime ZCHG_DATE
		{
			get
			{
				return _ZCHG_DATE;
			}
			set
			{
				_ZCHG_DATE = value;
			}
		}
		private string _ZCHG_USER = "";
		[AttributeMapping(TableName = "BUYERTM", ColumnName = "ZCHG_USER")]
		public string ZCHG_USER
		{
			get
			{
				return _ZCHG_USER;
			}
			set
			{
				_ZCHG_USER = value;
			}
		}
		/// <summary>
		/// The six ZSECURITY_CODE properties are separate columns of identical shape, and nothing
		/// here ties them to one another or to ZSECURITY_RIGHT.
		/// </summary>
		private string _ZSECURITY_CODE1 = "";
		[AttributeMapping(TableName = "BUYERTM", ColumnName = "ZSECURITY_CODE1")]
		public string ZSECURITY_CODE1
		{
			get
			{
				return _ZSECURITY_CODE1;
			}
			set
			{
				_ZSECURITY_CODE1 = value;
			}
		}
		private string _ZSECURITY_CODE2 = "";
		[AttributeMapping(TableName = "BUYERTM", ColumnName = "ZSECURITY_CODE2")]
		public string ZSECURITY_CODE2
		{
			get
			{
				return _ZSECURITY_CODE2;
			}
			set
			{
				_ZSECURITY_CODE2 = value;
			}
		}
		private string _ZSECURITY_CODE3 = "";
		[AttributeMapping(TableName = "BUYERTM", ColumnName = "ZSECURITY_CODE3")]
		public string ZSECURITY_CODE3
		{
			get
			{
				return _ZSECURITY_CODE3;
			}
			set
			{
				_ZSECURITY_CODE3 = value;
			}
		}
		private string _ZSECURITY_CODE4 = "";
		[AttributeMapping(TableName = "BUYERTM", ColumnName = "ZSECURITY_CODE4")]
		public string ZSECURITY_CODE4
		{
			get
			{
				return _ZSECURITY_CODE4;
			}
			set
			{
				_ZSECURITY_CODE4 = value;
			}
		}
		private string _ZSECURITY_CODE5 = "";
		[AttributeMapping(TableName = "BUYERTM", ColumnName = "ZSECURITY_CODE5")]
		public string ZSECURITY_CODE5
		{
			get
			{
				return _ZSECURITY_CODE5;
			}
			set
			{
				_ZSECURITY_CODE5 = value;
			}
		}
		private string _ZSECURITY_CODE6 = "";
		[AttributeMapping(TableName = "BUYERTM", ColumnName = "ZSECURITY_CODE6")]
		public string ZSECURITY_CODE6
		{
			get
			{
				return _ZSECURITY_CODE6;
			}
			set
			{
				_ZSECURITY_CODE6 = value;
			}
		}
		/// <summary>
		/// Unlike the string columns, this is an int, so it starts at 0 and has no empty or null
		/// state; any int, including a negative one, is stored as given.
		/// </summary>
		private int _ZSECURITY_RIGHT = 0;
		[AttributeMapping(TableName = "BUYERTM", ColumnName = "ZSECURITY_RIGHT")]
		public int ZSECURITY_RIGHT
		{
			get
			{
				return _ZSECURITY_RIGHT;
			}
			set
			{
				_ZSECURITY_RIGHT = value;
			}
		}
	}
}
