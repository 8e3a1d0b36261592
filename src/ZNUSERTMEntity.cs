using System;
using Dot.StreamObject;

namespace Ixlelin.Entity
{
	/// <summary>
	/// User table ZNUSERTM; the screen reads its LOGON_ID.
	/// </summary>
	public class ZNUSERTMEntity : EntityObject
	{
		private string _LOGON_ID = "";
		[AttributeMapping(TableName = "ZNUSERTM", ColumnName = "LOGON_ID")]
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
	}
}
