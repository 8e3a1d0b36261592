/*
 * Posts quick searches, picks and page changes through the handler as a browser would. Each test
 * then checks two things: the buyer loaded into Txt_BUYERTM_BUYER_CODE and the codes in the list's
 * first column.
 */
using Ixlelin.UserPanel;
using Xunit;

namespace Tests
{
	/// <summary>The buyer list: quick search, pick a row, pages.</summary>
	public class ListTests : DbTest
	{
		[Fact]
		public void LookupLoadsTheFirstMatchAndFiltersTheList()
		{
			// "buyer b" matches only "Buyer B" even though the case differs, so B02 replaces the
			// posted B01, the list shrinks to that row, and the search text comes back in the
			// panel state.
			string cPage = Post("ZZEventArgs", "LOOKUP", "ZZEventStatus", "VIEW", "Txt_BUYERTM_BUYER_CODE", "B01",
				"Txt_Quick_Lookup", "buyer b", "Txt_Quick_Field", "BUYERTM.BUYER_NAME01");
			Assert.Equal("B02", Field(cPage, "Txt_BUYERTM_BUYER_CODE"));
			Assert.Equal(new[] { "B02" }, ListRows(cPage));
			Assert.Equal("buyer b", Field(cPage, "ZZPanel.UID02121A.lookup"));
		}

		[Fact]
		public void AnyColumnLookupMatchesEveryListedColumn()
		{
			// Both buyers contain "clerk" but in different columns and different case; the form
			// loads B02 because it comes first in code order.
			Db.Execute("UPDATE BUYERTM SET LOGON_ID = 'CLERK' WHERE BUYER_CODE = 'B03'");
			Db.Execute("UPDATE BUYERTM SET DIRECT_LINE = '555-clerk' WHERE BUYER_CODE = 'B02'");
			string cPage = Post("ZZEventArgs", "LOOKUP", "ZZEventStatus", "VIEW", "Txt_Quick_Lookup", "clerk", "Txt_Quick_Field", "ZZLOOKUP_ANY_COLUMN");
			Assert.Equal("B02", Field(cPage, "Txt_BUYERTM_BUYER_CODE"));
			Assert.Equal(new[] { "B02", "B03" }, ListRows(cPage));
		}

		[Fact]
		public void PickupLoadsThePickedBuyerAndMarksItsRow()
		{
			// The same PK_DATA that the list row posts, built from the entity keyed on B03 alone.
			string cKey = new UID02121AE { BUYER_CODE = "B03" }.PK_DATA;
			string cPage = Post("ZZEventArgs", "PICKUP", "ZZEventStatus", "VIEW", "ZZEventOpts", cKey, "Txt_BUYERTM_BUYER_CODE", "B01");
			Assert.Equal("B03", Field(cPage, "Txt_BUYERTM_BUYER_CODE"));
			Assert.Contains("<tr class=\"cur\" onclick=\"Post('PICKUP','VIEW','" + cKey + "')\"><td>B03</td>", cPage);
		}

		[Fact]
		public void TheListShowsFifteenRowsAPageAndKeepsThePage()
		{
			// Adds B10 to B26, 17 rows on top of the three seeded ones. That makes 20 rows, so
			// page one holds 15 and page two holds rows 16 to 20, which are B22 to B26.
			for (int i = 10; i < 27; i++)
				Db.Execute("INSERT INTO BUYERTM (BUYER_CODE, BUYER_NAME01) VALUES (@p0, 'More')", "B" + i);
			string cPage = Page("ZZLiveBlock=DEMO");
			Assert.Equal(15, ListRows(cPage).Length);
			Assert.Contains("<b>1</b> <a href=\"#\" onclick=\"document.forms[0].Wxf_PAGE.value=2;Post('','VIEW')\">2</a>", cPage);
			cPage = Post("ZZEventArgs", "", "ZZEventStatus", "VIEW", "Txt_BUYERTM_BUYER_CODE", "B01", "Wxf_PAGE", "2");
			Assert.Equal(new[] { "B22", "B23", "B24", "B25", "B26" }, ListRows(cPage));
			Assert.Equal("2", Field(cPage, "Wxf_PAGE"));
		}
	}
}
