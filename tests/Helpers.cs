/*
 * Gives each test a database of its own and a way to drive UID02121AHandler without a web server.
 * The DbTest constructor makes a new temp folder, sets it and the host settings as AppDomain data,
 * opens Db, runs schema.sql and seeds three buyers. Page builds a request from a query string and
 * posted pairs, makes it HttpContext.Current and returns what the handler writes. Input, Field and
 * ListRows then read that HTML back with regular expressions. Test parallelization is turned off
 * because the constructor and Page both change process-wide AppDomain data and the static
 * HttpContext.Current.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web;
using Dot.StreamObject;
using Ixlelin.UserPanel;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>A fresh database from web/schema.sql for each test, with buyers B01..B03.</summary>
	public abstract class DbTest
	{
		/// <summary>
		/// Connection used for seeding and, through Value, for checking what the screen or model
		/// stored.
		/// </summary>
		protected StreamContext Db;

		protected DbTest()
		{
			// A new empty folder for each test instance, named by a fresh Guid, which becomes the
			// AppDomain's DataDirectory below.
			string cDir = Path.Combine(Path.GetTempPath(), "uid02121a-tests", Guid.NewGuid().ToString());
			Directory.CreateDirectory(cDir);
			AppDomain.CurrentDomain.SetData("DataDirectory", cDir);
			// The web host's settings, so that the shipped web.config is read as under ASP.NET.
			AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory + "/");
			AppDomain.CurrentDomain.SetData(".appVPath", "/");
			AppDomain.CurrentDomain.SetData(".:!MonoAspNetHostedApp!:.", "yes");
			// Placeholder context so that a current HttpContext already exists while Db is opened;
			// Page replaces it for each request.
			HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null));
			Db = new StreamContext("IXLELIN");
			Db.Execute(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema.sql")));
			for (int i = 1; i <= 3; i++)
				Db.Execute("INSERT INTO BUYERTM (BUYER_CODE, BUYER_NAME01, MAIL_ADDR, ZSECURITY_RIGHT) VALUES (@p0, @p1, @p2, 50)",
					"B0" + i, "Buyer " + (char)('A' + i - 1), "b" + i + "@x.test");
		}

		protected string Value(string cSQL, params object[] Values)
		{
			// First column of the first row, as a string; Convert.ToString turns a database null
			// into "".
			return Db.Read(cSQL, r => Convert.ToString(r.GetValue(0)), Values)[0];
		}

		/// <summary>Runs the handler as the web host does, with a query string and posted name/value pairs.</summary>
		protected static string Page(string cQuery, params string[] Form)
		{
			StringWriter oWriter = new StringWriter();
			HttpContext oContext = new HttpContext(new HttpRequest("", "http://localhost/UID02121A.ashx", cQuery), new HttpResponse(oWriter));
			// Form is read as name, value pairs, so an odd-length array throws at Form[i + 1]; a
			// repeated name keeps its last value.
			NameValueCollection oForm = oContext.Request.Form;
			// Request.Form is read-only, so the non-public IsReadOnly flag is cleared to add the
			// pairs and set again before the handler reads them.
			PropertyInfo ReadOnly = typeof(NameObjectCollectionBase).GetProperty("IsReadOnly", BindingFlags.NonPublic | BindingFlags.Instance);
			ReadOnly.SetValue(oForm, false);
			for (int i = 0; i < Form.Length; i += 2) oForm[Form[i]] = Form[i + 1];
			ReadOnly.SetValue(oForm, true);
			// Code that reads the static HttpContext.Current during the request sees this request
			// and not the constructor's placeholder.
			HttpContext.Current = oContext;
			new UID02121AHandler().ProcessRequest(oContext);
			return oWriter.ToString();
		}

		protected static string Post(params string[] Form)
		{
			// Every post carries ZZLiveBlock=DEMO and IsPostBack=1 ahead of the test's own pairs,
			// so a test can override either one by naming it again.
			return Page("", new[] { "ZZLiveBlock", "DEMO", "IsPostBack", "1" }.Concat(Form).ToArray());
		}

		/// <summary>The input of that name, as written.</summary>
		protected static string Input(string cPage, string cName)
		{
			// The cName goes into the pattern unescaped, so a dot in "ZZPanel.UID02121A.lookup"
			// matches any character; when there is no match, the result is "".
			return Regex.Match(cPage, "<input[^>]* name=\"" + cName + "\"[^>]*>").Value;
		}

		protected static string Field(string cPage, string cName)
		{
			// The value attribute as written, still HTML-encoded, or "" when the input or the
			// attribute is missing.
			return Regex.Match(Input(cPage, cName), "value=\"([^\"]*)\"").Groups[1].Value;
		}

		protected static string[] ListRows(string cPage)
		{
			// Only list rows carry PICKUP in their tag, which leaves the header row out; each
			// match gives the row's first cell, which is the buyer code.
			return Regex.Matches(cPage, "<tr[^>]*PICKUP[^>]*><td>([^<]*)").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
		}
	}
}
