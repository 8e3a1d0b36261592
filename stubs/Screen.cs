// Stand-in for the framework that the screen was written against: the request cycle, the
// components and the page, kept plain. The page is one form that posts back to itself.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework.Core
{
	/// <summary>Runs the event named by ZZEventArgs: ADDNEW, UPDATE, DELETE, DEFAULT to their
	/// handlers, SAVE as the view status, "ACTION:CODE" to OnUserDef, anything else to OnRetrieve.</summary>
	public class BaseAction
	{
		public StreamContext Trans;
		public string DbName = "";
		public string ZZEventArgs = "";
		public string ZZVIEW_STATUS_CODE = "";

		public virtual void OnInit(HttpContext objHttpContext) { }
		public virtual void Render(HtmlTextWriter objTextWriter) { }
		public virtual void OnRetrieve(string cDefined_Code) { }
		public virtual void OnDefault() { }
		public virtual void OnAddNew() { }
		public virtual void OnUpdate() { }
		public virtual void OnDelete() { }
		public virtual void OnUserDef(string cAction_Code, string cDefined_Code) { }

		public virtual void Process()
		{
			string cEvent = ZZEventArgs == "SAVE" ? ZZVIEW_STATUS_CODE : ZZEventArgs;
			int At = cEvent.IndexOf(':');
			if (cEvent == "ADDNEW") OnAddNew();
			else if (cEvent == "UPDATE") OnUpdate();
			else if (cEvent == "DELETE") OnDelete();
			else if (cEvent == "DEFAULT") OnDefault();
			else if (At > 0) OnUserDef(cEvent.Substring(0, At), cEvent.Substring(At + 1));
			else OnRetrieve(cEvent);
		}
	}
}

namespace Ixlelin.Framework.UI
{
	/// <summary>The status values of the page: posted hidden fields, or the query string of the first GET.</summary>
	public class XStatus
	{
		public static readonly string[] Keys = { "ZZLiveBlock", "ZZEventArgs", "ZZEventStatus", "ZZEventStage", "ZZEventOpts",
			"ZZVIEW_STATUS_CODE", "ZZVIEW_STAGEU_CODE", "LOGON_LANG", "IsPostBack" };
		private VContexts Values = new VContexts();

		public void OnInit(HttpContext objHttpContext)
		{
			foreach (string cKey in Keys)
				Values[cKey] = objHttpContext.Request.Form[cKey] ?? objHttpContext.Request.QueryString[cKey];
		}

		public string this[string Name] { get { return Values[Name]; } set { Values[Name] = value; } }
	}

	/// <summary>The sign-in stand-in: a live block's LOGON_ID and LOGON_LANG, from table ZZLIVEBLOCK.</summary>
	public class XLiveManagement
	{
		private static XLiveManagement Instance = new XLiveManagement();
		public string DbName = "";

		public static XLiveManagement getInstance() { return Instance; }

		public VContexts this[string cLiveBlock]
		{
			get
			{
				List<VContexts> Rows = VContexts.Select(new StreamContext(DbName),
					"SELECT LOGON_ID, LOGON_LANG FROM ZZLIVEBLOCK WHERE LIVE_BLOCK = @p0", cLiveBlock);
				return Rows.Count > 0 ? Rows[0] : new VContexts();
			}
		}
	}

	/// <summary>Captions by screen and label (table ZZCAPTION); a label with none shows as itself.</summary>
	public class ZZCaptions
	{
		public string DbName = "";
		private Dictionary<string, string> Captions = new Dictionary<string, string>();

		public void LoadCaption()
		{
			foreach (VContexts Row in VContexts.Select(new StreamContext(DbName), "SELECT UID_CODE, LABEL_ID, CAPTION FROM ZZCAPTION"))
				Captions[Row["UID_CODE"] + "." + Row["LABEL_ID"]] = Row["CAPTION"];
		}

		public string Caption(string cUID_CODE, string cLABEL_ID)
		{
			string cCaption;
			return Captions.TryGetValue(cUID_CODE + "." + cLABEL_ID, out cCaption) ? cCaption : cLABEL_ID;
		}
	}

	public class AComponent
	{
		public string Name = "";
		public string Text = "";
		public string Caption = "";
		public string STATUS_CODE = "";
		public string VIEW_STATUS_CODE = "";
		public string VIEW_STAGEU_CODE = "";
		public string OnBlurEvents = "";
		public string UGET_CODE = "";
		public int Length, Height, Decimal_Point, COLSPAN, ROWSPAN, Index;
		public bool Compulsory, NEW_LINE, NEW_CELL, LINE_REVEAL;
		protected virtual string InputType { get { return STATUS_CODE == "HIDDEN" ? "hidden" : "text"; } }

		protected static string A(string cText) { return HttpUtility.HtmlAttributeEncode(cText); }

		/// <summary>An input, editable when STATUS_CODE holds the view status; read-only inputs still post.</summary>
		public virtual void Render(HtmlTextWriter objTextWriter, Window oWindow)
		{
			bool bEdit = Editable(oWindow);
			objTextWriter.Write("<input class=\"xf\" type=\"" + InputType + "\" name=\"" + A(Name) + "\" id=\"" + A(Name) +
				"\" value=\"" + A(Text) + "\"" + (Length > 0 ? " size=\"" + Length + "\" maxlength=\"" + Length + "\"" : "") +
				(bEdit ? "" : " readonly") + (OnBlurEvents != "" ? " onblur=\"" + A(OnBlurEvents) + "\"" : "") + Extra(bEdit) + ">");
		}

		protected virtual string Extra(bool bEdit) { return ""; }
		protected virtual bool Editable(Window oWindow) { return STATUS_CODE.Split(',').Contains(oWindow.VIEW_STATUS_CODE); }
	}

	public class WebTextBox : AComponent
	{
		public WebBrowser Browser;

		public override void Render(HtmlTextWriter objTextWriter, Window oWindow)
		{
			base.Render(objTextWriter, oWindow);
			if (Browser != null) Browser.Render(objTextWriter, oWindow, Name + "_list");
		}

		protected override string Extra(bool bEdit) { return Browser != null ? " list=\"" + A(Name) + "_list\"" : ""; }
	}

	public class WebDateBox : AComponent { protected override string InputType { get { return "date"; } } }

	public class WebFloatBox : AComponent
	{
		protected override string InputType { get { return "number"; } }
		protected override string Extra(bool bEdit) { return " step=\"" + Math.Pow(10, -Decimal_Point) + "\""; }
	}

	/// <summary>Checked posts "Y"; read-only when the view status is not in STATUS_CODE.</summary>
	public class WebCheckBox : AComponent
	{
		public override void Render(HtmlTextWriter objTextWriter, Window oWindow)
		{
			objTextWriter.Write("<input class=\"xf\" type=\"checkbox\" name=\"" + A(Name) + "\" id=\"" + A(Name) + "\" value=\"Y\"" +
				(Text == "Y" ? " checked" : "") + (Editable(oWindow) ? "" : " onclick=\"return false\"") + ">");
		}
	}

	public class WebHideBox : AComponent { protected override string InputType { get { return "hidden"; } } }

	/// <summary>Display only.</summary>
	public class WebCaption : AComponent
	{
		public override void Render(HtmlTextWriter objTextWriter, Window oWindow)
		{
			objTextWriter.Write("<span id=\"" + A(Name) + "\">" + HttpUtility.HtmlEncode(Text) + "</span>");
		}
	}

	/// <summary>Offers the values of ACTIVE_FIELD (TABLE.COLUMN) as a list to pick from.</summary>
	public class WebBrowser
	{
		public string UGET_CODE = "";
		public string Data_Viewer = "";
		public string ACTIVE_FIELD = "";

		public void Render(HtmlTextWriter objTextWriter, Window oWindow, string cId)
		{
			string[] Field = ACTIVE_FIELD.Split('.');
			objTextWriter.Write("<datalist id=\"" + cId + "\">");
			foreach (string cValue in oWindow.Trans.Read("SELECT DISTINCT " + Field[1] + " FROM " + Field[0] + " ORDER BY 1", r => Convert.ToString(r.GetValue(0))))
				objTextWriter.Write("<option value=\"" + HttpUtility.HtmlAttributeEncode(cValue) + "\">");
			objTextWriter.Write("</datalist>");
		}
	}

	/// <summary>The quick search text box, editable in every status.</summary>
	public class WebLookup : AComponent
	{
		public StreamContext Trans;
		public string DbName = "";
		public WebOption XWebOption;
		public WebLookup() { Name = "Txt_Quick_Lookup"; }
		protected override bool Editable(Window oWindow) { return true; }
	}

	/// <summary>A list of options (key, caption); Text is the chosen key.</summary>
	public class WebOption : AComponent
	{
		public List<KeyValuePair<string, string>> Options = new List<KeyValuePair<string, string>>();

		public void Add(string cKey, string cCaption) { Options.Add(new KeyValuePair<string, string>(cKey, cCaption)); }

		public override void Render(HtmlTextWriter objTextWriter, Window oWindow)
		{
			objTextWriter.Write("<select name=\"" + A(Name) + "\">");
			foreach (KeyValuePair<string, string> Option in Options)
				objTextWriter.Write("<option value=\"" + A(Option.Key) + "\"" + (Option.Key == Text ? " selected" : "") + ">" +
					HttpUtility.HtmlEncode(Option.Value) + "</option>");
			objTextWriter.Write("</select>");
		}
	}

	public class XForm
	{
		public string UID_CODE = "";
		public string DbName = "";
		public List<AComponent> Objects = new List<AComponent>();
		public List<AComponent> AuthObjects = new List<AComponent>();
		public List<VContexts> Depends = new List<VContexts>();

		public void AddObject(AComponent oComponent) { Objects.Add(oComponent); }
		public void AuthObject(AComponent oComponent) { AuthObjects.Add(oComponent); }
		public void AddXDepend(List<VContexts> oDepends) { Depends.AddRange(oDepends); }
	}

	/// <summary>Field dependencies; the stand-in keeps none.</summary>
	public class XDepend : BLogic
	{
		public List<VContexts> Depends = new List<VContexts>();
		public void Process() { }
	}

	public class XOption : BLogic { }

	/// <summary>The extra fields defined for a screen (table ZZCDF), in ORDINAL order.</summary>
	public class ZZCDF : BLogic
	{
		public List<VContexts> ZZCDFS = new List<VContexts>();

		public void Process()
		{
			ZZCDFS = VContexts.Select(Trans, "SELECT * FROM ZZCDF WHERE UID_CODE = @p0 ORDER BY ORDINAL", UID_CODE);
		}
	}

	/// <summary>Values kept per panel from post to post.</summary>
	public class WebPanels
	{
		public List<string> Tabs = new List<string>();
		public VContexts Values = new VContexts();

		public string this[string cPanel, string cName] { get { return Values[cPanel + "." + cName]; } set { Values[cPanel + "." + cName] = value; } }
		public void setValue(string cPanel, string cName, VContexts Value) { this[cPanel, cName] = Value.ToString(); }
		public VContexts getVContexts(string cPanel, string cName) { return VContexts.Parse(this[cPanel, cName]); }
	}

	public class dbTab : BLogic
	{
		public WebPanels Panels;

		public void Create()
		{
			Panels = new WebPanels();
			Panels.Tabs.Add(UID_CODE);
		}
	}

	public class WebBTNS
	{
		public List<VContexts> Buttons = new List<VContexts>();
	}

	/// <summary>The buttons of each set named in BTNS_CODE (';' between), from table ZZBTNS.</summary>
	public class ZZBTNS : BLogic
	{
		public string BTNS_CODE = "";
		public string BTN_CLASS_CODE = "";
		public string DATA_STATUS_CODE = "";
		public string VIEW_STAGEU_CODE = "";
		public WebBTNS XWebBTNS = new WebBTNS();

		public void Process()
		{
			foreach (string cSet in BTNS_CODE.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
				XWebBTNS.Buttons.AddRange(VContexts.Select(Trans,
					"SELECT CAPTION, EVENT_ARGS, EVENT_STATUS FROM ZZBTNS WHERE BTNS_CODE = @p0 ORDER BY ORDINAL", cSet));
		}
	}

	public class dbToolbar : ZZBTNS { }
}
