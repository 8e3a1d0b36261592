/*
 * A data holder for one buyer record, filled in and read by UID02121AUI and passed to and from its
 * model. Five string properties carry AttributeMapping to columns of the BUYERTM table. The
 * remaining properties are not mapped by attribute: a status code, activity codes, security codes
 * and audit stamps. Every field starts with a non-null default, so callers can read any property
 * without a null check. PK_DATA is derived from BUYER_CODE on each read rather than stored.
 */
using System.Collections.Generic;
using Dot.StreamObject;
using Dot.StreamObject.Helper;
using Ixlelin.Framework.Util;

namespace Ixlelin.UserPanel
{
	public class UID02121AE : EntityObject
	{
		//Attribute
		private string _BUYER_CODE = "";
		/// <summary>
		/// BUYER_CODE is the value PK_DATA encodes. It is also the one field the PICKUP and
		/// ACTIVETAB events set on the view entity before the model is asked to retrieve, so it
		/// acts as the record key.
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
		/// Exceptions starts as an empty list. The controller treats an empty list after a model
		/// call as success: it commits and copies the entity back to the view. Otherwise it leaves
		/// the view entity unchanged and shows the list.
		/// </summary>
		public List<LogisticException> Exceptions = new List<LogisticException>();
		/// <summary>
		/// From here on no property carries AttributeMapping, so these values are not tied to
		/// BUYERTM columns by attribute.
		/// </summary>
		private string _DATA_ATVT_CODE = "";
		/// <summary>
		/// The status starts as "Unproven". After a retrieve, the controller copies the entity into
		/// the view only when this equals "Verified", so an entity whose status the model leaves
		/// unchanged is never shown.
		/// </summary>
		private string _DATA_STATUS_CODE = "Unproven";
		public string DATA_STATUS_CODE
		{
			get
			{
				return _DATA_STATUS_CODE;
			}
			set
			{
				_DATA_STATUS_CODE = value;
			}
		}		
		public string DATA_ATVT_CODE
		{
			get
			{
				return _DATA_ATVT_CODE;
			}
			set
			{
				_DATA_ATVT_CODE = value;
			}
		}
		private string _ATVT_CODE = "";
		public string ATVT_CODE
		{
			get
			{
				return _ATVT_CODE;
			}
			set
			{
				_ATVT_CODE = value;
			}
		}
		private string _P_DATA = "";
		public string P_DATA
		{
			get
			{
				return _P_DATA;
			}
			set
			{
				_P_DATA = value;
			}
		}
		/// <summary>
		/// Wxf is created with the entity, so the property is non-null unless a caller assigns
		/// null.
		/// </summary>
		private Wxf _Wxf = new Wxf();
		public Wxf Wxf
		{
			get
			{
				return _Wxf;
			}
			set
			{
				_Wxf = value;
			}
		}
		/// <summary>
		/// The key is rebuilt on every read, so it always follows the current BUYER_CODE. For
		/// example, with BUYER_CODE "B01" it returns the Base64 form of "BUYER_CODE=B01". An empty
		/// code still yields the encoding of "BUYER_CODE=".
		/// </summary>
		public string PK_DATA
		{
			get
			{
				return ZZGeneral.Base64Encoder("BUYER_CODE=" + BUYER_CODE);
			}
		}
		private string _USECURITY_CODE1 = "";
		public string USECURITY_CODE1
		{
			get
			{
				return _USECURITY_CODE1;
			}
			set
			{
				_USECURITY_CODE1 = value;
			}
		}
		private string _USECURITY_CODE2 = "";
		public string USECURITY_CODE2
		{
			get
			{
				return _USECURITY_CODE2;
			}
			set
			{
				_USECURITY_CODE2 = value;
			}
		}
		private string _USECURITY_CODE3 = "";
		public string USECURITY_CODE3
		{
			get
			{
				return _USECURITY_CODE3;
			}
			set
			{
				_USECURITY_CODE3 = value;
			}
		}
		private string _USECURITY_CODE4 = "";
		public string USECURITY_CODE4
		{
			get
			{
				return _USECURITY_CODE4;
			}
			set
			{
				_USECURITY_CODE4 = value;
			}
		}
		private string _USECURITY_CODE5 = "";
		public string USECURITY_CODE5
		{
			get
			{
				return _USECURITY_CODE5;
			}
			set
			{
				_USECURITY_CODE5 = value;
			}
		}
		private string _USECURITY_CODE6 = "";
		public string USECURITY_CODE6
		{
			get
			{
				return _USECURITY_CODE6;
			}
			set
			{
				_USECURITY_CODE6 = value;
			}
		}
		private int _USECURITY_RIGHT = 50;
		public int USECURITY_RIGHT
		{
			get
			{
				return _USECURITY_RIGHT;
			}
			set
			{
				_USECURITY_RIGHT = value;
			}
		}
		/// <summary>
		/// The audit stamps are plain strings, empty by default.
		/// </summary>
		private string _UZADD_DATE = "";
		public string UZADD_DATE
		{
			get
			{
				return _UZADD_DATE;
			}
			set
			{
				_UZADD_DATE = value;
			}
		}
		private string _UZADD_USER = "";
		public string UZADD_USER
		{
			get
			{
				return _UZADD_USER;
			}
			set
			{
				_UZADD_USER = value;
			}
		}
		private string _UZCHG_DATE = "";
		public string UZCHG_DATE
		{
			get
			{
				return _UZCHG_DATE;
			}
			set
			{
				_UZCHG_DATE = value;
			}
		}
		private string _UZCHG_USER = "";
		public string UZCHG_USER
		{
			get
			{
				return _UZCHG_USER;
			}
			set
			{
				_UZCHG_USER = value;
			}
		}
	}
}
