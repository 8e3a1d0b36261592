/*
 * Runs UID02121AM directly rather than through the page. Each Model call closes the previous
 * StreamContext and opens a new writeable one for the given logon under block DEMO. A test then
 * reads the returned entity's exceptions, status and fields, and checks stored rows through the
 * base class's separate Db connection after Trans.Commit and Close. Retrieve wraps a navigation
 * event, and Result reduces each outcome to one comparable string.
 */
using System.Linq;
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.UserPanel;
using Xunit;

namespace Tests
{
	/// <summary>The model's jobs, with the model joined as UID02121AUI joins it.</summary>
	public class ModelTests : DbTest
	{
		/// <summary>
		/// The last model's connection, kept so that a test can commit and close it and so that the
		/// next Model call can close it first.
		/// </summary>
		private StreamContext Trans;

		private UID02121AM Model(string cLOGON_ID = "ADMIN")
		{
			// Only one model connection is open at a time; any uncommitted work on the previous
			// one is dropped here.
			if (Trans != null) Trans.Close();
			Trans = new StreamContext("IXLELIN");
			Trans.Writeable = true;
			UID02121AM oModel = new UID02121AM();
			oModel.ZZLOGON_ID = cLOGON_ID;
			oModel.Trans = Trans;
			oModel.ZZLiveBlock = "DEMO";
			oModel.Initialize();
			return oModel;
		}

		private UID02121AE Retrieve(string cEvent, string cBUYER_CODE = "", string cLOGON_ID = "ADMIN")
		{
			// UDEF_CODE names the navigation step, and BUYER_CODE is the buyer that the step
			// starts from.
			XEventArgs oArgs = new XEventArgs();
			oArgs.UDEF_CODE = cEvent;
			UID02121AE oEntity = Model(cLOGON_ID).Retrieves(oArgs, new UID02121AE { BUYER_CODE = cBUYER_CODE });
			// Navigation only reads, so the connection is closed without a commit.
			Trans.Close();
			return oEntity;
		}

		private static string Result(UID02121AE oEntity)
		{
			// When there are exceptions, they are joined as Name:Logistic with commas, for example
			// "BUYER_CODE:DataMiss,BUYER_NAME01:DataMiss"; otherwise the result is the entity's
			// BUYER_CODE.
			return oEntity.Exceptions.Count > 0 ? string.Join(",", oEntity.Exceptions.Select(e => e.Name + ":" + e.Logistic)) : oEntity.BUYER_CODE;
		}

		private static UID02121AE Buyer(string cCode, string cName, string cLogon = "")
		{
			return new UID02121AE { BUYER_CODE = cCode, BUYER_NAME01 = cName, LOGON_ID = cLogon };
		}

		[Fact]
		public void NavigatesInCodeOrderWithEndsReported()
		{
			Assert.Equal("B01", Result(Retrieve("FIRST")));
			Assert.Equal("B02", Result(Retrieve("NEXT", "B01")));
			Assert.Equal("B01", Result(Retrieve("PREV", "B02")));
			Assert.Equal("B03", Result(Retrieve("LAST")));
			// Stepping past B03 or before B01 leaves the ends and is reported on BUYER_CODE as
			// DataEOF or DataBOF.
			Assert.Equal("BUYER_CODE:DataEOF", Result(Retrieve("NEXT", "B03")));
			Assert.Equal("BUYER_CODE:DataBOF", Result(Retrieve("PREV", "B01")));
			Assert.Equal("Verified", Retrieve("FIRST").DATA_STATUS_CODE);
		}

		[Fact]
		public void OrderSettingNoReversesNavigation()
		{
			// With ZZOrderByAsc set to NO, the order is reversed: FIRST gives B03, NEXT from B03
			// gives B02, and LAST gives B01.
			Db.Execute("UPDATE ZZSETTING SET SETTING_VALUE = 'NO' WHERE SETTING_CODE = 'ZZOrderByAsc'");
			Assert.Equal("B03", Result(Retrieve("FIRST")));
			Assert.Equal("B02", Result(Retrieve("NEXT", "B03")));
			Assert.Equal("B01", Result(Retrieve("LAST")));
		}

		[Fact]
		public void NavigationOnAnEmptyTableGivesDataBlank()
		{
			Db.Execute("DELETE FROM BUYERTM");
			// On an empty table, both ends report DataBlank rather than BOF or EOF.
			Assert.Equal("BUYER_CODE:DataBlank", Result(Retrieve("FIRST")));
			Assert.Equal("BUYER_CODE:DataBlank", Result(Retrieve("LAST")));
		}

		[Fact]
		public void LookupFindsFirstMatchOnOneColumnOrAnyColumn()
		{
			XEventArgs oArgs = new XEventArgs();
			oArgs.UDEF_CODE = "LOOKUP";
			oArgs.Data["LOOKUP_DATA"] = "buyer b";
			oArgs.Data["LOOKUP_COLUMN_NAME"] = "BUYERTM.BUYER_NAME01";
			Assert.Equal("B02", Result(Model().Retrieves(oArgs, new UID02121AE())));
			oArgs.Data["LOOKUP_DATA"] = "b3@";
			oArgs.Data["LOOKUP_COLUMN_NAME"] = ";BUYERTM.BUYER_CODE;BUYERTM.BUYER_NAME01;BUYERTM.DIRECT_LINE;BUYERTM.MAIL_ADDR;BUYERTM.LOGON_ID";
			Assert.Equal("B03", Result(Model().Retrieves(oArgs, new UID02121AE())));
			oArgs.Data["LOOKUP_DATA"] = "nobody";
			UID02121AE oEntity = Model().Retrieves(oArgs, new UID02121AE());
			// A lookup with no match is not an error: the entity comes back Unproven with no
			// exceptions.
			Assert.Equal("Unproven", oEntity.DATA_STATUS_CODE);
			Assert.Empty(oEntity.Exceptions);
		}

		[Fact]
		public void DefaultFillsTheFieldDefaultsOfTheScreen()
		{
			// Defaults are keyed by screen and column; Default fills these two columns and leaves
			// the typed BUYER_NAME01 alone.
			Db.Execute("INSERT INTO ZZDEFAULT VALUES ('UID02121A', 'DIRECT_LINE', '03-1234'), ('UID02121A', 'LOGON_ID', 'CLERK')");
			UID02121AE oEntity = Model().Default(Buyer("", "Typed"));
			Assert.Equal("03-1234", oEntity.DIRECT_LINE);
			Assert.Equal("CLERK", oEntity.LOGON_ID);
			Assert.Equal("Typed", oEntity.BUYER_NAME01);
		}

		[Fact]
		public void AddNewStoresTheBuyerWithAuditAndSecurityStamps()
		{
			// The code is given as " B10 " and is expected back trimmed as B10, both in the entity
			// and in the stored row.
			UID02121AE oEntity = Model().AddNew(Buyer(" B10 ", "Tenth", "CLERK"));
			Trans.Commit();
			Trans.Close();
			Assert.Equal("B10", Result(oEntity));
			Assert.Equal("Verified", oEntity.DATA_STATUS_CODE);
			// The || concatenation reads five columns in one Value call: the add user is the logon
			// ADMIN, and the security code and right are expected to be HQ and 90, against the
			// seeded rows' 50.
			Assert.Equal("Tenth|CLERK|ADMIN|HQ|90", Value("SELECT BUYER_NAME01 || '|' || LOGON_ID || '|' || ZADD_USER || '|' || ZSECURITY_CODE1 || '|' || ZSECURITY_RIGHT FROM BUYERTM WHERE BUYER_CODE = 'B10'"));
			Assert.Equal("HQ", oEntity.USECURITY_CODE1);
			Assert.NotEqual("", oEntity.UZADD_DATE);
		}

		[Fact]
		public void AddNewRefusesMissingUnknownAndExistingValues()
		{
			// The two compulsory fields each give DataMiss, in field order; a LOGON_ID with no
			// match gives DataNotFd, and an existing code gives DataExist.
			Assert.Equal("BUYER_CODE:DataMiss,BUYER_NAME01:DataMiss", Result(Model().AddNew(Buyer("", ""))));
			Assert.Equal("LOGON_ID:DataNotFd", Result(Model().AddNew(Buyer("B10", "Tenth", "NOSUCH"))));
			Assert.Equal("BUYER_CODE:DataExist", Result(Model().AddNew(Buyer("B01", "Again"))));
			// Nothing is committed in this test, and the count stays at the three seeded buyers.
			Assert.Equal("3", Value("SELECT COUNT(*) FROM BUYERTM"));
		}

		[Fact]
		public void UpdateStoresChangesOrReportsAGoneBuyer()
		{
			UID02121AE oEntity = Model().Update(Buyer("B02", "Renamed", "ADMIN"));
			Trans.Commit();
			Trans.Close();
			Assert.Equal("B02", Result(oEntity));
			// ZCHG_USER is stamped with the logon that ran Update.
			Assert.Equal("Renamed|ADMIN|ADMIN", Value("SELECT BUYER_NAME01 || '|' || LOGON_ID || '|' || ZCHG_USER FROM BUYERTM WHERE BUYER_CODE = 'B02'"));
			Assert.NotEqual("", oEntity.UZCHG_DATE);
			// Updating a code that does not exist reports DataNotFd on BUYER_CODE.
			Assert.Equal("BUYER_CODE:DataNotFd", Result(Model().Update(Buyer("B99", "Gone"))));
		}

		[Fact]
		public void DeleteRemovesTheBuyerOrReportsAGoneBuyer()
		{
			Assert.Equal("B02", Result(Model().Delete(Buyer("B02", ""))));
			Trans.Commit();
			Trans.Close();
			Assert.Equal("0", Value("SELECT COUNT(*) FROM BUYERTM WHERE BUYER_CODE = 'B02'"));
			// A second delete of the same code finds nothing and reports DataNotFd.
			Assert.Equal("BUYER_CODE:DataNotFd", Result(Model().Delete(Buyer("B02", ""))));
		}

		[Fact]
		public void SearchGivesTheMatchingRowsWithTheirKeys()
		{
			// Adds B10 to B21, all named "Buyer", so 15 rows match the name filter.
			for (int i = 10; i < 22; i++)
				Db.Execute("INSERT INTO BUYERTM (BUYER_CODE, BUYER_NAME01) VALUES (@p0, 'Buyer')", "B" + i);
			XEventArgs oArgs = new XEventArgs();
			oArgs.Top = 5;
			// Tn and Vn pairs give a column and a search value; T2 narrows the name match to the
			// one address that contains "b3".
			oArgs.Data["T1"] = "BUYER_NAME01";
			oArgs.Data["V1"] = "Buyer";
			oArgs.Data["T2"] = "BUYERTM.MAIL_ADDR";
			oArgs.Data["V2"] = "b3";
			UID02121AE oEntity = Model().Search(oArgs, new UID02121AE());
			Assert.Equal(new[] { "B03" }, oEntity.Wxf.Rows.Select(r => r["BUYER_CODE"]));
			// The row key matches that of an entity keyed on B03 alone, which is what the list
			// posts on PICKUP.
			Assert.Equal(new UID02121AE { BUYER_CODE = "B03" }.PK_DATA, oEntity.Wxf.Rows[0]["PK_DATA"]);
			oArgs.Data["T2"] = "";
			oArgs.Top = 1;
			// With only the name filter left, the expected row counts are one above Top: Top 1
			// gives 2 rows and Top 12 gives 13.
			Assert.Equal(new[] { "B01", "B02" }, Model().Search(oArgs, new UID02121AE()).Wxf.Rows.Select(r => r["BUYER_CODE"]));
			oArgs.Top = 12;
			Assert.Equal(13, Model().Search(oArgs, new UID02121AE()).Wxf.Rows.Count);
		}

		[Fact]
		public void EachJobNeedsItsDocumentRight()
		{
			// CLERK lacks each document right, so each failure is reported on the screen code
			// UID02121A; NOSUCH cannot even retrieve or search.
			Assert.Equal("UID02121A:NotAddnewRight", Result(Model("CLERK").AddNew(Buyer("B10", "Tenth"))));
			Assert.Equal("UID02121A:NotUpdateRight", Result(Model("CLERK").Update(Buyer("B01", "X"))));
			Assert.Equal("UID02121A:NotDeleteRight", Result(Model("CLERK").Delete(Buyer("B01", ""))));
			Assert.Equal("UID02121A:NotAccessRight", Result(Retrieve("FIRST", "", "NOSUCH")));
			Assert.Equal("UID02121A:NotAccessRight", Result(Model("NOSUCH").Search(new XEventArgs(), new UID02121AE())));
		}

		[Fact]
		public void RowsAboveTheUsersSecurityRightAreKeptOut()
		{
			// Raises B01 to right 70 and gives CLERK update and delete rights. ADMIN still sees
			// B01, but for CLERK, B01 acts as absent: FIRST skips to B02, and update and delete
			// give DataNotFd, even when the update names CLERK itself as LOGON_ID.
			Db.Execute("UPDATE BUYERTM SET ZSECURITY_RIGHT = 70 WHERE BUYER_CODE = 'B01'");
			Db.Execute("INSERT INTO ZZDOCSRIGHT VALUES ('UID02121A', 'CLERK', 'UPDATE'), ('UID02121A', 'CLERK', 'DELETE')");
			Assert.Equal("B01", Result(Retrieve("FIRST")));
			Assert.Equal("B02", Result(Retrieve("FIRST", "", "CLERK")));
			Assert.Equal("BUYER_CODE:DataNotFd", Result(Model("CLERK").Update(Buyer("B01", "X"))));
			Assert.Equal("BUYER_CODE:DataNotFd", Result(Model("CLERK").Update(Buyer("B01", "X", "CLERK"))));
			Assert.Equal("BUYER_CODE:DataNotFd", Result(Model("CLERK").Delete(Buyer("B01", ""))));
			// B02 still has right 50, so CLERK can update it; by this test, CLERK's right is at
			// least 50 and below 70.
			Assert.Equal("B02", Result(Model("CLERK").Update(Buyer("B02", "X"))));
		}
	}
}
