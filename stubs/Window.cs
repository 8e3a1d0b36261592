// Stand-in for the framework that the screen was written against: the window that gathers the
// quick search, toolbar, form and buyer list, fills them from the post and writes the page.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework.UI
{
	public class Window
	{
		private const string Script = "<script>function Post(a,s,o){var f=document.forms[0];" +
			"if(a=='DEFAULT')f.querySelectorAll('td .xf').forEach(function(e){if(e.type=='checkbox')e.checked=false;else e.value='';});" +
			"f.ZZEventArgs.value=a;f.ZZEventStatus.value=s;f.ZZEventOpts.value=o||'';f.submit();}" +
			"function RefreshData(c,x,t){Post(c+':'+x,document.forms[0].ZZVIEW_STATUS_CODE.value);}</script>" +
			"<style>.cur{background:#ffd}.msg{color:#b00}.cmp{color:#b00}tr[onclick]{cursor:pointer}</style>";
		private static readonly string[] EventKeys = { "ZZEventArgs", "ZZEventStatus", "ZZEventStage", "ZZEventOpts" };
		public StreamContext Trans;
		public string ZZLiveBlock = "";
		public string LOGON_LANG = "";
		public string DbName = "";
		public string UID_CODE = "";
		public string Template = "";
		public string VIEW_STATUS_CODE = "";
		public string VIEW_STAGEU_CODE = "";
		public XStatus WindowsStatus = new XStatus();
		public List<LogisticException> Exceptions = new List<LogisticException>();
		private WebPanels Panels = new WebPanels();
		private WebLookup LookUp;
		private XForm WebForm;
		private WebCellsPanel WxfPanel;
		private WebBTNS ToolBar = new WebBTNS();

		public void AddPanels(WebPanels oPanels) { Panels = oPanels; }
		public void AddLookUp(WebLookup oLookUp) { LookUp = oLookUp; }
		public void AddWebForm(XForm oForm) { WebForm = oForm; }
		public void AddWxfPanel(WebCellsPanel oPanel) { WxfPanel = oPanel; }
		public void AddToolBar(WebBTNS oToolBar) { ToolBar = oToolBar; }

		/// <summary>Fills each attached component, and the panel state, from the posted values.</summary>
		public void OnInit(HttpContext objHttpContext)
		{
			System.Collections.Specialized.NameValueCollection Form = objHttpContext.Request.Form;
			List<AComponent> Components = new List<AComponent> { LookUp, LookUp.XWebOption };
			Components.AddRange(WebForm.Objects);
			foreach (AComponent oComponent in Components)
				if (Form[oComponent.Name] != null) oComponent.Text = Form[oComponent.Name];
			foreach (string cKey in Form.AllKeys.Where(k => k != null && k.StartsWith("ZZPanel.")))
				Panels.Values[cKey.Substring(8)] = Form[cKey];
		}

		private static string H(string cText) { return HttpUtility.HtmlEncode(cText); }

		private static void Hidden(HtmlTextWriter w, string cName, string cValue)
		{
			w.Write("<input type=\"hidden\" name=\"" + HttpUtility.HtmlAttributeEncode(cName) + "\" value=\"" + HttpUtility.HtmlAttributeEncode(cValue) + "\">");
		}

		private static string Post(string cEvent, string cStatus)
		{
			return " onclick=\"Post('" + HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(cEvent)) + "','" +
				HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(cStatus)) + "')\"";
		}

		/// <summary>Rows of caption and value cells; a component with NEW_LINE starts a row.</summary>
		private void Fields(HtmlTextWriter w, IEnumerable<AComponent> Components)
		{
			w.Write("<table><tr>");
			foreach (AComponent oComponent in Components)
			{
				if (oComponent is WebHideBox || oComponent.STATUS_CODE == "HIDDEN") { oComponent.Render(w, this); continue; }
				if (oComponent.NEW_LINE) w.Write("</tr><tr>");
				w.Write("<th><label for=\"" + HttpUtility.HtmlAttributeEncode(oComponent.Name) + "\">" + H(oComponent.Caption) + "</label>" +
					(oComponent.Compulsory ? "<span class=\"cmp\">*</span>" : "") + "</th><td>");
				oComponent.Render(w, this);
				w.Write("</td>");
			}
			w.Write("</tr></table>");
		}

		public void Render(HtmlTextWriter w)
		{
			ZZCaptions Captions = new ZZCaptions();
			Captions.DbName = DbName;
			Captions.LoadCaption();
			w.Write("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>" + H(Captions.Caption(UID_CODE, "lbl_" + UID_CODE)) +
				"</title>" + Script + "</head><body><form method=\"post\">");
			foreach (string cKey in XStatus.Keys)
				Hidden(w, cKey, EventKeys.Contains(cKey) ? "" : cKey == "IsPostBack" ? "1" : WindowsStatus[cKey]);
			foreach (string cName in Panels.Values.Names)
				Hidden(w, "ZZPanel." + cName, Panels.Values[cName]);
			foreach (string cTab in Panels.Tabs)
				w.Write("<h1><a href=\"#\"" + Post("ACTIVETAB", "VIEW") + ">" + H(Captions.Caption(UID_CODE, "lbl_" + cTab)) + "</a></h1>");
			if (Exceptions.Count > 0)
			{
				w.Write("<ul class=\"msg\">");
				foreach (LogisticException oException in Exceptions)
					w.Write("<li>" + H(Captions.Caption(UID_CODE, "lbl_" + oException.Name) + ": " + Captions.Caption(UID_CODE, oException.Logistic) +
						(oException.Refx != "" && oException.Refx != oException.Logistic ? " (" + oException.Refx + ")" : "")) + "</li>");
				w.Write("</ul>");
			}
			if (LookUp != null)
			{
				w.Write("<p>");
				LookUp.Render(w, this);
				LookUp.XWebOption.Render(w, this);
				w.Write("<button type=\"button\"" + Post("LOOKUP", "VIEW") + ">" + H(Captions.Caption(UID_CODE, "btn_LOOKUP")) + "</button></p>");
			}
			w.Write("<p>");
			foreach (VContexts Button in ToolBar.Buttons)
				w.Write("<button type=\"button\"" + Post(Button["EVENT_ARGS"], Button["EVENT_STATUS"]) + ">" + H(Button["CAPTION"]) + "</button> ");
			w.Write("</p>");
			Fields(w, WebForm.Objects.OrderBy(o => o.Index));
			Fields(w, WebForm.AuthObjects);
			if (WxfPanel != null) WxfPanel.Render(w, Captions);
			w.Write("</form></body></html>");
		}
	}

	/// <summary>The list of a list query: filtered by the where clauses added, PageSize rows a page,
	/// each row a link that posts PICKUP with its PK_DATA; the row equal to Pointer_Value is marked.</summary>
	public class WebCellsPanel
	{
		public string ZZMUKI_EDITION = "";
		public string Name = "";
		public string UID_CODE = "";
		public string USQL_CODE = "";
		public string STATUS_CODE = "";
		public string DbName = "";
		public string VIEW_STATUS_CODE = "";
		public string VIEW_STAGEU_CODE = "";
		public string ZZEventArgs = "";
		public string Pointer_Value = "";
		public bool IsRender;
		public bool WxfLook_Up;
		public int PageSize = 15;
		public StreamContext Trans;
		public VContexts VIEW_STATUS = new VContexts();
		public Wxf Wxf = new Wxf();
		private List<string[]> Clauses = new List<string[]>();

		/// <summary>Reads the page shown, posted as NAME_PAGE.</summary>
		public void OnInit(HttpContext objHttpContext)
		{
			VIEW_STATUS["PAGE"] = objHttpContext.Request.Form[Name + "_PAGE"] ?? "1";
		}

		public void AddXWhereClause(string cKind, string cColumns, string Value)
		{
			Clauses.Add(new[] { cKind, cColumns, Value });
		}

		public void Process()
		{
			ZZSQLStatement oStatement = new ZZSQLStatement();
			oStatement.Trans = Trans;
			oStatement.UID_CODE = UID_CODE;
			oStatement.Process(USQL_CODE);
			ZZQLite oZZQLite = oStatement.oZZQLite;
			foreach (string[] Clause in Clauses) oZZQLite.AddXWhereClause(Clause[0], Clause[1], Clause[2]);
			oZZQLite.Make();
			QueryRows oRows = new QueryRows(Trans);
			oRows.CommandText = oZZQLite.SQLStatement;
			oRows.Open();
			ZZCOLUMN oColumn = new ZZCOLUMN();
			oColumn.Trans = Trans;
			List<bool> Keys = oZZQLite.AttributeMappings.Select(m => { oColumn.getDefault(m.TableName, m.ColumnName); return oColumn.PK_COLUMN_BIT; }).ToList();
			Wxf.XDeclareStart();
			foreach (AttributeMapping oMapping in oZZQLite.AttributeMappings) Wxf.XDeclare(oMapping);
			for (; !oRows.EOF; oRows.MoveNext())
			{
				Wxf.AddNew();
				List<string> PK = new List<string>();
				for (int i = 0; i < Wxf.Columns.Count; i++)
				{
					Wxf[Wxf.Columns[i].Name] = oRows[i];
					if (Keys[i]) PK.Add(ZZGeneral.Base64Encoder(Wxf.Columns[i].ColumnName + "=" + oRows[i]));
				}
				Wxf.PK_DATA = string.Join("|", PK);
				Wxf.Update();
			}
			oRows.Close();
		}

		public void Render(HtmlTextWriter w, ZZCaptions Captions)
		{
			int Pages = Math.Max(1, (Wxf.Rows.Count + PageSize - 1) / PageSize);
			int Page = Math.Min(Math.Max(VIEW_STATUS.getInteger("PAGE"), 1), Pages);
			w.Write("<input type=\"hidden\" name=\"" + Name + "_PAGE\" value=\"" + Page + "\"><table border=\"1\"><tr>");
			foreach (AttributeMapping oMapping in Wxf.Columns)
				w.Write("<th>" + HttpUtility.HtmlEncode(Captions.Caption(UID_CODE, "lbl_" + oMapping.ColumnName)) + "</th>");
			w.Write("</tr>");
			foreach (VContexts Row in Wxf.Rows.Skip((Page - 1) * PageSize).Take(PageSize))
			{
				w.Write("<tr" + (Row["PK_DATA"] == Pointer_Value ? " class=\"cur\"" : "") +
					" onclick=\"Post('PICKUP','VIEW','" + HttpUtility.HtmlAttributeEncode(Row["PK_DATA"]) + "')\">");
				foreach (AttributeMapping oMapping in Wxf.Columns)
					w.Write("<td>" + HttpUtility.HtmlEncode(Row[oMapping.Name]) + "</td>");
				w.Write("</tr>");
			}
			w.Write("</table><p>");
			for (int p = 1; p <= Pages; p++)
				w.Write(p == Page ? "<b>" + p + "</b> " : "<a href=\"#\" onclick=\"document.forms[0]." + Name + "_PAGE.value=" + p + ";Post('','VIEW')\">" + p + "</a> ");
			w.Write("</p>");
		}
	}
}
