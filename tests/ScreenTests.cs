/*
 * Posts the screen's jobs through the handler in the order a user would do them. Each test reads
 * the resulting HTML: the loaded buyer, the view status, whether inputs are readonly, the message
 * list and the list rows. Where a save happens, the test also checks the stored row through Db. A
 * page opened with only a query string acts as the first visit, and Post continues from a posted
 * form.
 */
using Xunit;

namespace Tests
{
	/// <summary>The screen's jobs through the handler, as a browser posts them.</summary>
	public class ScreenTests : DbTest
	{
		[Fact]
		public void OpenShowsTheWholeWindowOnTheFirstBuyer()
		{
			// Adds a user-defined REGION field to this screen; it is expected to appear captioned
			// Region, marked compulsory, and posted as Txt_CDF_REGION.
			Db.Execute("INSERT INTO ZZCDF VALUES ('UID02121A', 'REGION', 'Region', 'C', 10, 0, 'ADDNEW,UPDATE', 0, '', 200000)");
			// A first visit shows B01 read-only in VIEW with all three list rows; adding
			// lnk_BUYERTM_BUYER_CODE to the query opens that buyer instead.
			string cPage = Page("ZZLiveBlock=DEMO");
			Assert.Contains("<span id=\"Txt_BUYERTM_XUID_CODE\">UID02121A</span>", cPage);
			// The any-column choice is expected as the first option of the quick field select,
			// ahead of the single columns.
			Assert.Matches("<select name=\"Txt_Quick_Field\"><option value=\"ZZLOOKUP_ANY_COLUMN\">Any column</option><option value=\"BUYERTM.BUYER_CODE\">", cPage);
			Assert.Contains(">Buyer Name</label><span class=\"cmp\">*</span>", cPage);
			Assert.Contains(">Region</label><span class=\"cmp\">*</span>", cPage);
			Assert.Contains("name=\"Txt_CDF_REGION\"", cPage);
			Assert.Contains(">Security Code 1</label>", cPage);
			Assert.Contains("onclick=\"Post('NEXT','VIEW')\">Next</button>", cPage);
			Assert.Equal("B01", Field(cPage, "Txt_BUYERTM_BUYER_CODE"));
			Assert.Contains(" readonly", Input(cPage, "Txt_BUYERTM_BUYER_NAME01"));
			Assert.Equal(new[] { "B01", "B02", "B03" }, ListRows(cPage));
			Assert.Equal("B02", Field(Page("ZZLiveBlock=DEMO&lnk_BUYERTM_BUYER_CODE=B02"), "Txt_BUYERTM_BUYER_CODE"));
		}

		[Fact]
		public void SecurityCaptionsAndAnyColumnOptionFollowRightAndSetting()
		{
			// With the any-column setting off and the page opened under block CLERK, the option
			// and the security captions are both left out; block NOSUCH gets only the no-right
			// message under the screen caption.
			Db.Execute("UPDATE ZZSETTING SET SETTING_VALUE = 'NO' WHERE SETTING_CODE = 'ZZLOOKUP_ANY_COLUMN'");
			string cPage = Page("ZZLiveBlock=CLERK");
			Assert.DoesNotContain("Security Code 1", cPage);
			Assert.DoesNotContain("ZZLOOKUP_ANY_COLUMN", cPage);
			Assert.Equal("B01", Field(cPage, "Txt_BUYERTM_BUYER_CODE"));
			Assert.Contains("<li>Buyer Details: no right to open</li>", Page("ZZLiveBlock=NOSUCH"));
		}

		[Fact]
		public void ActiveTabRestoresLookupAndBuyerFromThePanelState()
		{
			// The posted field says B01, but ACTIVETAB takes the buyer, the lookup text and the
			// lookup column from the ZZPanel values.
			string cPage = Post("ZZEventArgs", "ACTIVETAB", "ZZEventStatus", "VIEW", "Txt_BUYERTM_BUYER_CODE", "B01",
				"ZZPanel.UID02121A.XBUYER_CODE", "B03", "ZZPanel.UID02121A.lookup", "Buyer C", "ZZPanel.UID02121A.column", "BUYERTM.BUYER_NAME01");
			Assert.Equal("B03", Field(cPage, "Txt_BUYERTM_BUYER_CODE"));
			Assert.Equal("Buyer C", Field(cPage, "Txt_Quick_Lookup"));
			Assert.Contains("<option value=\"BUYERTM.BUYER_NAME01\" selected>", cPage);
		}

		[Fact]
		public void CancelGoesBackToTheFirstBuyerInViewStatus()
		{
			// CANCEL drops the typed name and returns to the first buyer, B01, with its stored
			// name, not to the posted B02, and the status goes back to VIEW.
			string cPage = Post("ZZEventArgs", "CANCEL", "ZZEventStatus", "VIEW", "ZZVIEW_STATUS_CODE", "UPDATE",
				"Txt_BUYERTM_BUYER_CODE", "B02", "Txt_BUYERTM_BUYER_NAME01", "Typed");
			Assert.Equal("B01", Field(cPage, "Txt_BUYERTM_BUYER_CODE"));
			Assert.Equal("Buyer A", Field(cPage, "Txt_BUYERTM_BUYER_NAME01"));
			Assert.Equal("VIEW", Field(cPage, "ZZVIEW_STATUS_CODE"));
		}

		[Fact]
		public void LeavingTheLogonIdPostsTheUserDefinedEventAndKeepsTheValues()
		{
			string cPage = Page("ZZLiveBlock=DEMO&lnk_BUYERTM_BUYER_CODE=B02");
			// The &#39; sequences are encoded quotes in the onblur attribute; leaving the input
			// calls RefreshData, which posts "LOGON_ID:XREF" together with the current view
			// status.
			Assert.Contains("onblur=\"RefreshData(&#39;LOGON_ID&#39;,&#39;XREF&#39;,&#39;Txt_BUYERTM_LOGON_ID&#39;);\"", cPage);
			Assert.Contains("Post(c+':'+x,document.forms[0].ZZVIEW_STATUS_CODE.value)", cPage);
			// This user-defined event keeps the typed values and the editable state, and stores
			// nothing: B02 is still "Buyer B".
			cPage = Post("ZZEventArgs", "LOGON_ID:XREF", "ZZEventStatus", "UPDATE", "ZZVIEW_STATUS_CODE", "UPDATE",
				"Txt_BUYERTM_BUYER_CODE", "B02", "Txt_BUYERTM_BUYER_NAME01", "Typed", "Txt_BUYERTM_LOGON_ID", "CLERK");
			Assert.Equal("Typed", Field(cPage, "Txt_BUYERTM_BUYER_NAME01"));
			Assert.Equal("CLERK", Field(cPage, "Txt_BUYERTM_LOGON_ID"));
			Assert.DoesNotContain(" readonly", Input(cPage, "Txt_BUYERTM_BUYER_NAME01"));
			Assert.Equal("Buyer B", Value("SELECT BUYER_NAME01 FROM BUYERTM WHERE BUYER_CODE = 'B02'"));
		}

		[Fact]
		public void NewThenSaveAddsTheBuyer()
		{
			Db.Execute("INSERT INTO ZZDEFAULT VALUES ('UID02121A', 'DIRECT_LINE', '03-1234')");
			// DEFAULT with status ADDNEW moves the screen to ADDNEW, fills the screen defaults and
			// makes the code editable.
			string cPage = Post("ZZEventArgs", "DEFAULT", "ZZEventStatus", "ADDNEW", "ZZVIEW_STATUS_CODE", "VIEW");
			Assert.Equal("ADDNEW", Field(cPage, "ZZVIEW_STATUS_CODE"));
			Assert.Equal("03-1234", Field(cPage, "Txt_BUYERTM_DIRECT_LINE"));
			Assert.DoesNotContain(" readonly", Input(cPage, "Txt_BUYERTM_BUYER_CODE"));
			cPage = Post("ZZEventArgs", "SAVE", "ZZEventStatus", "VIEW", "ZZVIEW_STATUS_CODE", "ADDNEW",
				"Txt_BUYERTM_BUYER_CODE", "B10", "Txt_BUYERTM_BUYER_NAME01", "");
			// A save with a missing name is refused with a message and stays in ADDNEW so the
			// values can be corrected.
			Assert.Contains("<li>Buyer Name: is missing</li>", cPage);
			Assert.Equal("ADDNEW", Field(cPage, "ZZVIEW_STATUS_CODE"));
			cPage = Post("ZZEventArgs", "SAVE", "ZZEventStatus", "VIEW", "ZZVIEW_STATUS_CODE", "ADDNEW",
				"Txt_BUYERTM_BUYER_CODE", "B10", "Txt_BUYERTM_BUYER_NAME01", "Tenth", "Txt_BUYERTM_DIRECT_LINE", "03-1234");
			Assert.Equal("VIEW", Field(cPage, "ZZVIEW_STATUS_CODE"));
			// After a good save, the screen returns to VIEW and shows the add user stamped for
			// block DEMO.
			Assert.Contains("<span id=\"Txt_BUYERTM_UZADD_USER\">ADMIN</span>", cPage);
			Assert.Equal("Tenth|03-1234", Value("SELECT BUYER_NAME01 || '|' || DIRECT_LINE FROM BUYERTM WHERE BUYER_CODE = 'B10'"));
		}

		[Fact]
		public void EditThenSaveStoresTheChange()
		{
			// An empty event with status UPDATE starts an edit: the name becomes editable, while
			// the key code stays read-only.
			string cPage = Post("ZZEventArgs", "", "ZZEventStatus", "UPDATE", "ZZVIEW_STATUS_CODE", "VIEW", "Txt_BUYERTM_BUYER_CODE", "B02");
			Assert.Equal("UPDATE", Field(cPage, "ZZVIEW_STATUS_CODE"));
			Assert.DoesNotContain(" readonly", Input(cPage, "Txt_BUYERTM_BUYER_NAME01"));
			Assert.Contains(" readonly", Input(cPage, "Txt_BUYERTM_BUYER_CODE"));
			cPage = Post("ZZEventArgs", "SAVE", "ZZEventStatus", "VIEW", "ZZVIEW_STATUS_CODE", "UPDATE",
				"Txt_BUYERTM_BUYER_CODE", "B02", "Txt_BUYERTM_BUYER_NAME01", "Renamed");
			Assert.Equal("VIEW", Field(cPage, "ZZVIEW_STATUS_CODE"));
			Assert.Equal("Renamed", Field(cPage, "Txt_BUYERTM_BUYER_NAME01"));
			Assert.Equal("Renamed|ADMIN", Value("SELECT BUYER_NAME01 || '|' || ZCHG_USER FROM BUYERTM WHERE BUYER_CODE = 'B02'"));
			// The trigger aborts every update of BUYERTM with this message, so the next save fails
			// in the database; the page is expected to show the error under the screen caption and
			// stay in UPDATE.
			Db.Execute("CREATE TRIGGER Fail BEFORE UPDATE ON BUYERTM BEGIN SELECT RAISE(ABORT, 'disk is full'); END");
			cPage = Post("ZZEventArgs", "SAVE", "ZZEventStatus", "VIEW", "ZZVIEW_STATUS_CODE", "UPDATE",
				"Txt_BUYERTM_BUYER_CODE", "B02", "Txt_BUYERTM_BUYER_NAME01", "Again");
			Assert.Matches("<li>Buyer Details: [^<]*disk is full</li>", cPage);
			Assert.Equal("UPDATE", Field(cPage, "ZZVIEW_STATUS_CODE"));
		}

		[Fact]
		public void DeleteRemovesTheBuyerAndMovesToTheNext()
		{
			// Deleting B02 moves the form to the next buyer, B03, and drops B02 from the list;
			// deleting B02 again reports it as not found.
			string cPage = Post("ZZEventArgs", "DELETE", "ZZEventStatus", "VIEW", "ZZVIEW_STATUS_CODE", "VIEW", "Txt_BUYERTM_BUYER_CODE", "B02");
			Assert.Equal("B03", Field(cPage, "Txt_BUYERTM_BUYER_CODE"));
			Assert.Equal(new[] { "B01", "B03" }, ListRows(cPage));
			Assert.Contains("<li>Buyer Code: not found</li>", Post("ZZEventArgs", "DELETE", "ZZEventStatus", "VIEW", "Txt_BUYERTM_BUYER_CODE", "B02"));
		}
	}
}
