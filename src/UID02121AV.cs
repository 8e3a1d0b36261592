/*
 * Builds, fills and renders one web screen for buyer records: a form of editable boxes and
 * read-only captions, a quick-search lookup, a paged grid and a toolbar, all hosted in a Window.
 * OnInit must run first: it reads page status and session values, creates the shared StreamContext
 * (Trans), and registers the form, lookup and grid on the window. Every helper created here gets
 * that same Trans. setValue copies control text into the entity, and getValue copies entity values
 * back into the controls. Render then builds the toolbar, applies any lookup filter to the grid
 * and writes the HTML.
 */
namespace Ixlelin.UserPanel
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Web;
    using Dot.StreamObject;
    using Ixlelin.Framework;
    using Ixlelin.Framework.Business;
    using Ixlelin.Framework.UI;
    using Ixlelin.Framework.Util;
    

    /// <summary>
    /// Every control is created with the object, but it gets its name, caption and layout only in
    /// OnInit; calling getValue, setValue or Render first works on unconfigured controls.
    /// </summary>
    public class UID02121AV
    {
        /// <summary>
        /// Handed to the window just before it renders, so entries added before Render reach the
        /// window's output path.
        /// </summary>
        public List<LogisticException> Exceptions = new List<LogisticException>();
        /// <summary>
        /// Used as the tag for trace messages written by OnInit and Render.
        /// </summary>
        private const string ZFILE_NAME = "UID02121AV";
        /// <summary>
        /// Passed to the grid panel as its edition value in OnInit.
        /// </summary>
        private const string IXLELIN_EDITION = "MIN";
        private string _ATVT_CODE = "";
        /// <summary>
        /// Null until OnInit creates it; every form control is registered on this instance.
        /// </summary>
        private XForm oXForm;
        /// <summary>
        /// Created in OnInit from DbName, then assigned to the captions, permissions, window,
        /// toolbars and grid, so they all share one context.
        /// </summary>
        private StreamContext Trans;
        /// <summary>
        /// OnInit replaces this instance with the panels built by the tab object, so later writes
        /// in getValue and Render go to the panels the window holds.
        /// </summary>
        private WebPanels objWebPanels = new WebPanels();
        /// <summary>
        /// Screen code used as the key for captions, panels, permissions and custom fields; OnInit
        /// sets it again to the same value.
        /// </summary>
        private string UID_CODE = "UID02121A";
        private string _DbName = "";
        private XEventArgs objXEventArgs = new XEventArgs();
        private ZZDocsPermission _DocsPermission = new ZZDocsPermission();
        /// <summary>
        /// Exposed only through DATA_STATUS_CODE; the toolbar code in Render reads the entity's
        /// DATA_STATUS_CODE instead.
        /// </summary>
        private string _DATA_STATUS_CODE = "NONE";
        /// <summary>
        /// Page status values: read in OnInit, given the view codes again in Render, and handed to
        /// the window as its status.
        /// </summary>
        private XStatus _STATUS_DATA = new XStatus();
        private string _LOGON_LANG = "";
        /// <summary>
        /// The session block key; OnInit uses it to read logon ID and language from the live
        /// manager.
        /// </summary>
        private string _ZZLiveBlock = "";
        private string _ZZEventOpts = "";
        private string _ZZVIEW_STATUS_CODE = "";
        private string _ZZVIEW_STAGEU_CODE = "";
        private string _ZZEventStatus = "";
        private string _ZZEventStage = "";
        private string _ZZEventArgs = "";
        private string _ZZLOGON_ID = "";
        private XConvert _Convert = new XConvert();
        private ZZCaptions _Captions = new ZZCaptions();
        private WebLookup _WebLookup = new WebLookup();
        private WebOption _WebOption = new WebOption();
        /// <summary>
        /// The record being shown. setValue fills its editable fields and getValue reads all of its
        /// display fields.
        /// </summary>
        private UID02121AE _UID02121AEntity = new UID02121AE();
        private Window oWindow = new Window();
        private WebBTNS objWebBTNS = new WebBTNS();
        private WebCellsPanel _WebCellsPanel = new WebCellsPanel();
        private WebTextBox objBUYERTM_BUYER_CODE = new WebTextBox();
        private WebTextBox objBUYERTM_BUYER_NAME01 = new WebTextBox();
        /// <summary>
        /// The six security codes and the four add/change audit captions are placed on the form
        /// only when the logon user passes the SECURITY_CODE access check in OnInit.
        /// </summary>
        private WebCaption objBUYERTM_USECURITY_CODE1 = new WebCaption();
        private WebCaption objBUYERTM_USECURITY_CODE2 = new WebCaption();
        private WebCaption objBUYERTM_USECURITY_CODE3 = new WebCaption();
        private WebCaption objBUYERTM_USECURITY_CODE4 = new WebCaption();
        private WebCaption objBUYERTM_USECURITY_CODE5 = new WebCaption();
        private WebCaption objBUYERTM_USECURITY_CODE6 = new WebCaption();
        private WebCaption objBUYERTM_UZADD_DATE = new WebCaption();
        private WebCaption objBUYERTM_UZADD_USER = new WebCaption();
        private WebCaption objBUYERTM_UZCHG_DATE = new WebCaption();
        private WebCaption objBUYERTM_UZCHG_USER = new WebCaption();
        private WebTextBox objBUYERTM_DIRECT_LINE = new WebTextBox();
        private WebTextBox objBUYERTM_MAIL_ADDR = new WebTextBox();
        private WebCaption objBUYERTM_USECURITY_RIGHT = new WebCaption();
        private WebCaption objBUYERTM_USTAGE_CODE = new WebCaption();
        private WebTextBox objBUYERTM_LOGON_ID = new WebTextBox();
        /// <summary>
        /// Attached to the logon ID box in OnInit as its browse helper.
        /// </summary>
        private WebBrowser objBUYERTM_LOGON_IDBrw = new WebBrowser();
        /// <summary>
        /// Added to the form as a hidden box placed just after the buyer code.
        /// </summary>
        private WebHideBox objDATA_VFS_UXDIR_CODE = new WebHideBox();
        private WebCaption objBUYERTM_XUID_CODE = new WebCaption();
        /// <summary>
        /// Filled in OnInit with one component per custom-field row, in the order those rows are
        /// returned.
        /// </summary>
        private List<AComponent> _ZZCDFElect = new List<AComponent>();
        #region Private Members



        #endregion

        #region Public Members

        /// <summary>
        /// Copies the editable boxes (code, name, direct line, mail address, logon ID) into the
        /// entity; captions are display-only and are not read back.
        /// </summary>
        public void setValue()
        {
            this._UID02121AEntity.BUYER_CODE = this._Convert.ToString(this.objBUYERTM_BUYER_CODE.Text);
            // An empty IsPostBack status is treated as a first request. In that case, a non-empty
            // lnk_BUYERTM_BUYER_CODE request value replaces the typed code; for example, a link
            // carrying "B001" makes the entity's BUYER_CODE "B001" whatever the box holds.
            if (this._STATUS_DATA["IsPostBack"] == "")
            {
                if (ZZGeneral.XRequest("lnk_BUYERTM_BUYER_CODE") != "")
                {
                    this._UID02121AEntity.BUYER_CODE = ZZGeneral.XRequest("lnk_BUYERTM_BUYER_CODE");
                }
            }
            // These fields are always taken from the boxes, with no request override.
            this._UID02121AEntity.BUYER_NAME01 = this._Convert.ToString(this.objBUYERTM_BUYER_NAME01.Text);
            this._UID02121AEntity.DIRECT_LINE = this._Convert.ToString(this.objBUYERTM_DIRECT_LINE.Text);
            this._UID02121AEntity.MAIL_ADDR = this._Convert.ToString(this.objBUYERTM_MAIL_ADDR.Text);
            this._UID02121AEntity.LOGON_ID = this._Convert.ToString(this.objBUYERTM_LOGON_ID.Text);

        }

        // The getValue will retrieve the data from the respective Context and serve the data to Container

        public void getValue()
        {
            // The buyer code is also stored in the panels under UID02121A/XBUYER_CODE, so the
            // panels carry the current key as well as the text box.
            this.objWebPanels["UID02121A", "XBUYER_CODE"] = this._Convert.ToString(this._UID02121AEntity.BUYER_CODE);
            this.objBUYERTM_BUYER_CODE.Text = this._Convert.ToString(this._UID02121AEntity.BUYER_CODE);

            this.objBUYERTM_BUYER_NAME01.Text = this._Convert.ToString(this._UID02121AEntity.BUYER_NAME01);

            this.objBUYERTM_DIRECT_LINE.Text = this._Convert.ToString(this._UID02121AEntity.DIRECT_LINE);

            this.objBUYERTM_MAIL_ADDR.Text = this._Convert.ToString(this._UID02121AEntity.MAIL_ADDR);

            this.objBUYERTM_LOGON_ID.Text = this._Convert.ToString(this._UID02121AEntity.LOGON_ID);

            // Captions take the entity strings directly, without _Convert, so their values reach
            // the controls unchanged.
            this.objBUYERTM_USECURITY_CODE1.Text = this._UID02121AEntity.USECURITY_CODE1;

            this.objBUYERTM_USECURITY_CODE2.Text = this._UID02121AEntity.USECURITY_CODE2;

            this.objBUYERTM_USECURITY_CODE3.Text = this._UID02121AEntity.USECURITY_CODE3;

            this.objBUYERTM_USECURITY_CODE4.Text = this._UID02121AEntity.USECURITY_CODE4;

            this.objBUYERTM_USECURITY_CODE5.Text = this._UID02121AEntity.USECURITY_CODE5;

            this.objBUYERTM_USECURITY_CODE6.Text = this._UID02121AEntity.USECURITY_CODE6;

            // Unlike the other captions, this value is formatted with ToString before display.
            this.objBUYERTM_USECURITY_RIGHT.Text = this._UID02121AEntity.USECURITY_RIGHT.ToString();

            this.objBUYERTM_UZADD_DATE.Text = this._UID02121AEntity.UZADD_DATE;

            this.objBUYERTM_UZADD_USER.Text = this._UID02121AEntity.UZADD_USER;

            this.objBUYERTM_UZCHG_DATE.Text = this._UID02121AEntity.UZCHG_DATE;

            this.objBUYERTM_UZCHG_USER.Text = this._UID02121AEntity.UZCHG_USER;


        }

        /// <summary>
        /// Must run before Render. It builds every control and registers the form, lookup and grid,
        /// and finally initialises the window once all of them are added.
        /// </summary>
        public void OnInit(HttpContext objHttpContext)
        {
            this.UID_CODE = "UID02121A";
            // DbName must be set here because StreamContext, the live manager, captions, lookup,
            // form and grid all read it below.
            this.DbName = ZZGeneral.DbName();

            // Status must be initialised before any key is read from it on the following lines.
            this._STATUS_DATA.OnInit(objHttpContext);
            // Records the screen and query codes in status; Render hands this same status object
            // to the window.
            this._STATUS_DATA["ZZXUID_CODE"] = this.UID_CODE;
            this._STATUS_DATA["ZZUSQL_CODE"] = "QID02121A";
            this.ZZEventOpts = this._STATUS_DATA["ZZEventOpts"];
            this.ZZLiveBlock = this._STATUS_DATA["ZZLiveBlock"];
            this.LOGON_LANG = this._STATUS_DATA["LOGON_LANG"];
            this.ZZEventStatus = this._STATUS_DATA["ZZEventStatus"];
            this.ZZEventStage = this._STATUS_DATA["ZZEventStage"];
            this.ZZEventArgs = this._STATUS_DATA["ZZEventArgs"];
            this.ZZVIEW_STATUS_CODE = this._STATUS_DATA["ZZVIEW_STATUS_CODE"];
            this.ZZVIEW_STAGEU_CODE = this._STATUS_DATA["ZZVIEW_STAGEU_CODE"];
            // Created only after DbName is known. Every helper configured later receives this one
            // context.
            this.Trans = new StreamContext(DbName);

            // Restore Live Manager

            ZZTrace.Debug(ZFILE_NAME, "...123456...---" + this.ZZLiveBlock);

            // The live manager is shared, so its DbName is set before it is indexed by the session
            // block.
            XLiveManagement xLiveManager = XLiveManagement.getInstance();
            xLiveManager.DbName = DbName;
            // This logon ID is the user checked against SECURITY_CODE further down, so it must be
            // read before that check.
            this.ZZLOGON_ID = xLiveManager[this.ZZLiveBlock].getValue("LOGON_ID");
            // A language already present in page status wins; only an empty one falls back to the
            // session value.
            if (this.LOGON_LANG == "")
            {
                this.LOGON_LANG = xLiveManager[this.ZZLiveBlock].getValue("LOGON_LANG");
            }
            this._Convert.ZZLiveBlock = this.ZZLiveBlock;
            this._Convert.Trans = this.Trans;

            this._Captions = new ZZCaptions();
            this._Captions.DbName = DbName;
            this._DocsPermission.Trans = this.Trans;

            // The tab object creates the panels for this screen. Its panel set replaces
            // objWebPanels and is added to the window before the window gets its context.
            dbTab objWebTab = new dbTab();
            objWebTab.UID_CODE = this.UID_CODE;
            objWebTab.Trans = this.Trans;
            objWebTab.Create();
            this.objWebPanels = objWebTab.Panels;
            this.oWindow.AddPanels(this.objWebPanels);

            this.oWindow.Trans = this.Trans;
            this.oWindow.ZZLiveBlock = this.ZZLiveBlock;
            this.oWindow.LOGON_LANG = this.LOGON_LANG;

            ZZSetting zSetting = new ZZSetting();
            zSetting.Trans = this.Trans;

            // Captions are loaded here, before any Caption call below, so labels come from the
            // loaded set.
            this._Captions.LoadCaption();

            this._WebOption.Name = "Txt_Quick_Field";
            this._WebOption.STATUS_CODE = "VIEW";
            this._WebOption.VIEW_STATUS_CODE = "VIEW";
            // The ZZLOOKUP_ANY_COLUMN setting defaults to "YES". When it is true, an "any column"
            // entry is added first and the option's status and stage are set to HIDDEN; otherwise
            // the option keeps VIEW.
            bool bAnyColumn = zSetting.getBoolean("ZZLOOKUP_ANY_COLUMN", "YES");
            if (bAnyColumn)
            {
                this._WebOption.Add("ZZLOOKUP_ANY_COLUMN", this._Captions.Caption(UID_CODE, "lbl_ZZLOOKUP_ANY_COLUMN"));
                this._WebOption.STATUS_CODE = "HIDDEN";
                this._WebOption.VIEW_STAGEU_CODE = "HIDDEN";
            }

            // Option keys are table.column names, and they match the field list Render builds for
            // the any-column search.
            this._WebOption.Add("BUYERTM.BUYER_CODE", this._Captions.Caption(UID_CODE, "lbl_BUYER_CODE"));
            this._WebOption.Add("BUYERTM.BUYER_NAME01", this._Captions.Caption(UID_CODE, "lbl_BUYER_NAME01"));
            this._WebOption.Add("BUYERTM.DIRECT_LINE", this._Captions.Caption(UID_CODE, "lbl_DIRECT_LINE"));
            this._WebOption.Add("BUYERTM.MAIL_ADDR", this._Captions.Caption(UID_CODE, "lbl_MAIL_ADDR"));
            this._WebOption.Add("BUYERTM.LOGON_ID", this._Captions.Caption(UID_CODE, "lbl_LOGON_ID"));
            // The lookup uses the option above as its field chooser and is registered on the
            // window; Render reads both texts to filter the grid.
            this._WebLookup.UGET_CODE = "QDD02121A";
            this._WebLookup.Trans = this.Trans;
            this._WebLookup.DbName = DbName;
            this._WebLookup.XWebOption = this._WebOption;
            this.oWindow.AddLookUp(this._WebLookup);

            XOption objOptions = new XOption();
            objOptions.UID_CODE = this.UID_CODE;
            objOptions.Trans = this.Trans;
            XDepend objDepend = new XDepend();
            objDepend.UID_CODE = this.UID_CODE;
            objDepend.Trans = this.Trans;

            // Custom fields for this screen; they are fetched and turned into controls after the
            // fixed boxes are added.
            ZZCDF zCDF = new ZZCDF();
            zCDF.UID_CODE = this.UID_CODE;
            zCDF.Trans = this.Trans;

            this.oXForm = new XForm();
            this.oXForm.UID_CODE = this.UID_CODE;
            this.oXForm.DbName = DbName;
            this.objBUYERTM_BUYER_CODE.Name = "Txt_BUYERTM_BUYER_CODE";
            this.objBUYERTM_BUYER_CODE.OnBlurEvents = "";
            this.objBUYERTM_BUYER_CODE.Length = 8;
            this.objBUYERTM_BUYER_CODE.Height = 0;
            this.objBUYERTM_BUYER_CODE.Decimal_Point = 0;
            this.objBUYERTM_BUYER_CODE.STATUS_CODE = "ADDNEW";
            // Code and name are the only fixed boxes marked compulsory.
            this.objBUYERTM_BUYER_CODE.Compulsory = true;
            this.objBUYERTM_BUYER_CODE.Caption = this._Captions.Caption(UID_CODE, "lbl_BUYER_CODE");
            this.objBUYERTM_BUYER_CODE.COLSPAN = 1;
            this.objBUYERTM_BUYER_CODE.ROWSPAN = 1;
            this.objBUYERTM_BUYER_CODE.Index = 102000;
            this.objBUYERTM_BUYER_CODE.NEW_LINE = true;
            this.objBUYERTM_BUYER_CODE.NEW_CELL = true;
            this.objBUYERTM_BUYER_CODE.LINE_REVEAL = false;
            this.oXForm.AddObject(this.objBUYERTM_BUYER_CODE);

            this.objBUYERTM_BUYER_NAME01.Name = "Txt_BUYERTM_BUYER_NAME01";
            this.objBUYERTM_BUYER_NAME01.OnBlurEvents = "";
            this.objBUYERTM_BUYER_NAME01.Length = 40;
            this.objBUYERTM_BUYER_NAME01.Height = 0;
            this.objBUYERTM_BUYER_NAME01.Decimal_Point = 0;
            this.objBUYERTM_BUYER_NAME01.STATUS_CODE = "ADDNEW,UPDATE";
            this.objBUYERTM_BUYER_NAME01.Compulsory = true;
            this.objBUYERTM_BUYER_NAME01.Caption = this._Captions.Caption(UID_CODE, "lbl_BUYER_NAME01");
            this.objBUYERTM_BUYER_NAME01.COLSPAN = 1;
            this.objBUYERTM_BUYER_NAME01.ROWSPAN = 1;
            this.objBUYERTM_BUYER_NAME01.Index = 103000;
            this.objBUYERTM_BUYER_NAME01.NEW_LINE = true;
            this.objBUYERTM_BUYER_NAME01.NEW_CELL = true;
            this.objBUYERTM_BUYER_NAME01.LINE_REVEAL = false;
            this.oXForm.AddObject(this.objBUYERTM_BUYER_NAME01);

            this.objBUYERTM_DIRECT_LINE.Name = "Txt_BUYERTM_DIRECT_LINE";
            this.objBUYERTM_DIRECT_LINE.OnBlurEvents = "";
            this.objBUYERTM_DIRECT_LINE.Length = 20;
            this.objBUYERTM_DIRECT_LINE.Height = 0;
            this.objBUYERTM_DIRECT_LINE.Decimal_Point = 0;
            this.objBUYERTM_DIRECT_LINE.STATUS_CODE = "ADDNEW,UPDATE";
            this.objBUYERTM_DIRECT_LINE.Compulsory = false;
            this.objBUYERTM_DIRECT_LINE.Caption = this._Captions.Caption(UID_CODE, "lbl_DIRECT_LINE");
            this.objBUYERTM_DIRECT_LINE.COLSPAN = 1;
            this.objBUYERTM_DIRECT_LINE.ROWSPAN = 1;
            this.objBUYERTM_DIRECT_LINE.Index = 107000;
            this.objBUYERTM_DIRECT_LINE.NEW_LINE = true;
            this.objBUYERTM_DIRECT_LINE.NEW_CELL = true;
            this.objBUYERTM_DIRECT_LINE.LINE_REVEAL = false;
            this.oXForm.AddObject(this.objBUYERTM_DIRECT_LINE);

            this.objBUYERTM_MAIL_ADDR.Name = "Txt_BUYERTM_MAIL_ADDR";
            this.objBUYERTM_MAIL_ADDR.OnBlurEvents = "";
            this.objBUYERTM_MAIL_ADDR.Length = 40;
            this.objBUYERTM_MAIL_ADDR.Height = 0;
            this.objBUYERTM_MAIL_ADDR.Decimal_Point = 0;
            this.objBUYERTM_MAIL_ADDR.STATUS_CODE = "ADDNEW,UPDATE";
            this.objBUYERTM_MAIL_ADDR.Compulsory = false;
            this.objBUYERTM_MAIL_ADDR.Caption = this._Captions.Caption(UID_CODE, "lbl_MAIL_ADDR");
            this.objBUYERTM_MAIL_ADDR.COLSPAN = 1;
            this.objBUYERTM_MAIL_ADDR.ROWSPAN = 1;
            this.objBUYERTM_MAIL_ADDR.Index = 108000;
            this.objBUYERTM_MAIL_ADDR.NEW_LINE = true;
            this.objBUYERTM_MAIL_ADDR.NEW_CELL = true;
            this.objBUYERTM_MAIL_ADDR.LINE_REVEAL = false;
            this.oXForm.AddObject(this.objBUYERTM_MAIL_ADDR);

            this.objBUYERTM_LOGON_ID.Name = "Txt_BUYERTM_LOGON_ID";
            this.objBUYERTM_LOGON_ID.OnBlurEvents = "";
            this.objBUYERTM_LOGON_ID.Length = 8;
            this.objBUYERTM_LOGON_ID.Height = 0;
            this.objBUYERTM_LOGON_ID.Decimal_Point = 0;
            this.objBUYERTM_LOGON_ID.STATUS_CODE = "ADDNEW,UPDATE";
            this.objBUYERTM_LOGON_ID.Compulsory = false;
            this.objBUYERTM_LOGON_ID.Caption = this._Captions.Caption(UID_CODE, "lbl_LOGON_ID");
            this.objBUYERTM_LOGON_ID.COLSPAN = 1;
            this.objBUYERTM_LOGON_ID.ROWSPAN = 1;
            this.objBUYERTM_LOGON_ID.Index = 109000;
            this.objBUYERTM_LOGON_ID.NEW_LINE = true;
            this.objBUYERTM_LOGON_ID.NEW_CELL = true;
            this.objBUYERTM_LOGON_ID.LINE_REVEAL = false;
            this.oXForm.AddObject(this.objBUYERTM_LOGON_ID);

            // The logon ID box browses ZNUSERTM.LOGON_ID. Its blur handler is replaced here,
            // overriding the empty one set above, so leaving the box calls RefreshData for it.
            this.objBUYERTM_LOGON_ID.Browser = this.objBUYERTM_LOGON_IDBrw;
            this.objBUYERTM_LOGON_IDBrw.UGET_CODE = "LOGON_ID";
            this.objBUYERTM_LOGON_IDBrw.Data_Viewer = "";
            this.objBUYERTM_LOGON_IDBrw.ACTIVE_FIELD = "ZNUSERTM.LOGON_ID";

            this.objBUYERTM_LOGON_ID.OnBlurEvents = "RefreshData('LOGON_ID','XREF','Txt_BUYERTM_LOGON_ID');";
            this.objBUYERTM_LOGON_ID.UGET_CODE = "LOGON_ID";

            // Each custom-field row becomes one control chosen by CDF_TP_CODE: "D" makes a date
            // box, "L" a check box, "N" a float box, and any other code (including empty) a text
            // box. For example, a row with code "X1" and type "N" becomes a WebFloatBox named
            // Txt_CDF_X1.
            zCDF.Process();
            foreach (VContexts objZZCDF in zCDF.ZZCDFS)
            {
                AComponent objAComponent;
                if (objZZCDF.getValue("CDF_TP_CODE") == "D")
                {
                    objAComponent = new WebDateBox();
                }
                else if (objZZCDF.getValue("CDF_TP_CODE") == "L")
                {
                    objAComponent = new WebCheckBox();
                }
                else if (objZZCDF.getValue("CDF_TP_CODE") == "N")
                {
                    objAComponent = new WebFloatBox();
                }
                else
                {
                    objAComponent = new WebTextBox();
                }
                objAComponent.Name = "Txt_CDF_" + objZZCDF.getValue("CDF_CODE");
                // Length, decimals, status and order come from the row, unlike the fixed boxes
                // whose values are set in code.
                objAComponent.Length = objZZCDF.getInteger("CDF_LENGTH");
                objAComponent.Height = 1;
                objAComponent.Decimal_Point = objZZCDF.getInteger("DECIMAL_POINT");
                objAComponent.STATUS_CODE = objZZCDF.getValue("STATUS_CODE");
                // The field is compulsory exactly when its column is not nullable.
                objAComponent.Compulsory = !objZZCDF.getBoolean("COLUMN_NULLABLE");
                // A non-empty LABEL_ID is looked up in the loaded captions; otherwise the row's
                // own CDF_NAME01 is shown as the caption.
                if (objZZCDF.getValue("LABEL_ID") != "")
                {
                    objAComponent.Caption = this._Captions.Caption(UID_CODE, objZZCDF.getValue("LABEL_ID"));
                }
                else
                {
                    objAComponent.Caption = objZZCDF.getValue("CDF_NAME01");
                }
                objAComponent.COLSPAN = 1;
                objAComponent.ROWSPAN = 1;
                // ORDINAL shares the same ordering scale as the fixed boxes' Index values, so
                // custom fields can fall between them.
                objAComponent.Index = objZZCDF.getInteger("ORDINAL");
                objAComponent.NEW_LINE = true;
                objAComponent.NEW_CELL = true;
                objAComponent.LINE_REVEAL = false;
                // Each control is kept in _ZZCDFElect and also added to the form.
                this._ZZCDFElect.Add(objAComponent);
                this.oXForm.AddObject(objAComponent);
            }

            // The security and audit captions go on the form only when the logon user has the
            // SECURITY_CODE right. Setting NEW_LINE on every other caption pairs them on lines:
            // codes 1-2, 3-4 and 5-6, right with stage, add date with add user, and change date
            // with change user.
            if (this._DocsPermission.AccessRight(UID_CODE, this.ZZLOGON_ID, "SECURITY_CODE"))
            {
                this.objBUYERTM_USECURITY_CODE1.NEW_LINE = true;
                this.objBUYERTM_USECURITY_CODE1.Name = "Txt_BUYERTM_USECURITY_CODE1";
                this.objBUYERTM_USECURITY_CODE1.Caption = this._Captions.Caption(UID_CODE, "lbl_USECURITY_CODE1");
                this.oXForm.AuthObject(this.objBUYERTM_USECURITY_CODE1);

                this.objBUYERTM_USECURITY_CODE2.Name = "Txt_BUYERTM_USECURITY_CODE2";
                this.objBUYERTM_USECURITY_CODE2.Caption = this._Captions.Caption(UID_CODE, "lbl_USECURITY_CODE2");
                this.oXForm.AuthObject(this.objBUYERTM_USECURITY_CODE2);

                this.objBUYERTM_USECURITY_CODE3.NEW_LINE = true;
                this.objBUYERTM_USECURITY_CODE3.Name = "Txt_BUYERTM_USECURITY_CODE3";
                this.objBUYERTM_USECURITY_CODE3.Caption = this._Captions.Caption(UID_CODE, "lbl_USECURITY_CODE3");
                this.oXForm.AuthObject(this.objBUYERTM_USECURITY_CODE3);

                this.objBUYERTM_USECURITY_CODE4.Name = "Txt_BUYERTM_USECURITY_CODE4";
                this.objBUYERTM_USECURITY_CODE4.Caption = this._Captions.Caption(UID_CODE, "lbl_USECURITY_CODE4");
                this.oXForm.AuthObject(this.objBUYERTM_USECURITY_CODE4);

                this.objBUYERTM_USECURITY_CODE5.NEW_LINE = true;
                this.objBUYERTM_USECURITY_CODE5.Name = "Txt_BUYERTM_USECURITY_CODE5";
                this.objBUYERTM_USECURITY_CODE5.Caption = this._Captions.Caption(UID_CODE, "lbl_USECURITY_CODE5");
                this.oXForm.AuthObject(this.objBUYERTM_USECURITY_CODE5);

                this.objBUYERTM_USECURITY_CODE6.Name = "Txt_BUYERTM_USECURITY_CODE6";
                this.objBUYERTM_USECURITY_CODE6.Caption = this._Captions.Caption(UID_CODE, "lbl_USECURITY_CODE6");
                this.oXForm.AuthObject(this.objBUYERTM_USECURITY_CODE6);

                this.objBUYERTM_USECURITY_RIGHT.NEW_LINE = true;
                this.objBUYERTM_USECURITY_RIGHT.Name = "Txt_BUYERTM_USECURITY_RIGHT";
                this.objBUYERTM_USECURITY_RIGHT.Caption = this._Captions.Caption(UID_CODE, "lbl_USECURITY_RIGHT");
                this.oXForm.AuthObject(this.objBUYERTM_USECURITY_RIGHT);

                // NEW_LINE false keeps the stage caption on the same line as the security right
                // caption.
                this.objBUYERTM_USTAGE_CODE.NEW_LINE = false;
                this.objBUYERTM_USTAGE_CODE.Name = "Txt_BUYERTM_USTAGE_CODE";
                this.objBUYERTM_USTAGE_CODE.Caption = this._Captions.Caption(UID_CODE, "lbl_USTAGE_CODE");
                this.oXForm.AuthObject(this.objBUYERTM_USTAGE_CODE);

                this.objBUYERTM_UZADD_DATE.NEW_LINE = true;
                this.objBUYERTM_UZADD_DATE.Name = "Txt_BUYERTM_UZADD_DATE";
                this.objBUYERTM_UZADD_DATE.Caption = this._Captions.Caption(UID_CODE, "lbl_UZADD_DATE");
                this.oXForm.AuthObject(this.objBUYERTM_UZADD_DATE);

                this.objBUYERTM_UZADD_USER.Name = "Txt_BUYERTM_UZADD_USER";
                this.objBUYERTM_UZADD_USER.Caption = this._Captions.Caption(UID_CODE, "lbl_UZADD_USER");
                this.oXForm.AuthObject(this.objBUYERTM_UZADD_USER);

                this.objBUYERTM_UZCHG_DATE.NEW_LINE = true;
                this.objBUYERTM_UZCHG_DATE.Name = "Txt_BUYERTM_UZCHG_DATE";
                this.objBUYERTM_UZCHG_DATE.Caption = this._Captions.Caption(UID_CODE, "lbl_UZCHG_DATE");
                this.oXForm.AuthObject(this.objBUYERTM_UZCHG_DATE);

                this.objBUYERTM_UZCHG_USER.Name = "Txt_BUYERTM_UZCHG_USER";
                this.objBUYERTM_UZCHG_USER.Caption = this._Captions.Caption(UID_CODE, "lbl_UZCHG_USER");
                this.oXForm.AuthObject(this.objBUYERTM_UZCHG_USER);
            }
            // Added for every user, unlike the captions above. Index 102002 places it right after
            // the buyer code (102000), and its status is HIDDEN.
            this.objDATA_VFS_UXDIR_CODE.Name = "Txt_DATA_VFS_UXDIR_CODE";
            this.objDATA_VFS_UXDIR_CODE.Caption = this._Captions.Caption(UID_CODE, "lbl_UXDIR_CODE");
            this.objDATA_VFS_UXDIR_CODE.NEW_CELL = true;
            this.objDATA_VFS_UXDIR_CODE.NEW_LINE = true;
            this.objDATA_VFS_UXDIR_CODE.Index = 102002;
            this.objDATA_VFS_UXDIR_CODE.STATUS_CODE = "HIDDEN";
            this.oXForm.AddObject(this.objDATA_VFS_UXDIR_CODE);
            // Also added for every user, showing the fixed screen code as its text.
            this.objBUYERTM_XUID_CODE.NEW_LINE = true;
            this.objBUYERTM_XUID_CODE.Name = "Txt_BUYERTM_XUID_CODE";
            this.objBUYERTM_XUID_CODE.Caption = this._Captions.Caption(UID_CODE, "lbl_XUID_CODE");
            this.objBUYERTM_XUID_CODE.Text = "UID02121A";
            this.oXForm.AuthObject(this.objBUYERTM_XUID_CODE);
            this._Captions.Caption(UID_CODE, "lbl_XUID_CODE");

            // Loading Depend

            objDepend.Process();
            // Dependencies are attached after every control is on the form; only then is the form
            // added to the window.
            this.oXForm.AddXDepend(objDepend.Depends);

            this.oWindow.AddWebForm(this.oXForm);

            // Adding Class objWebCellsPanel;

            this._WebCellsPanel.ZZMUKI_EDITION = IXLELIN_EDITION;
            // The grid shows 15 rows per page, starts in VIEW, and queries with the same code
            // stored in status as ZZUSQL_CODE.
            this._WebCellsPanel.Name = "Wxf";
            this._WebCellsPanel.UID_CODE = this.UID_CODE;
            this._WebCellsPanel.USQL_CODE = "QID02121A";
            this._WebCellsPanel.STATUS_CODE = "VIEW";
            this._WebCellsPanel.IsRender = true;
            this._WebCellsPanel.DbName = DbName;
            this._WebCellsPanel.PageSize = 15;

            // The grid is initialised before WxfLook_Up is set.
            this._WebCellsPanel.OnInit(objHttpContext);
            this._WebCellsPanel.WxfLook_Up = true;
            // The grid is added to the window only if its query code is still non-empty after its
            // own OnInit. Render applies the same check before filtering.
            if (this._WebCellsPanel.USQL_CODE != "")
            {
                this.oWindow.AddWxfPanel(this._WebCellsPanel);
            }
            this.oWindow.DbName = DbName;
            // The window is initialised last, after its panels, lookup, form and grid are all
            // attached.
            this.oWindow.OnInit(objHttpContext);

        }

        // Render The Container

        public void Render(System.Web.UI.HtmlTextWriter objTextWriter)
        {


            // Publishes the grid's view status and the current stage into the panels before
            // anything is drawn.
            this.objWebPanels.setValue("UID02121A", "view_status", this._WebCellsPanel.VIEW_STATUS);
            this.objWebPanels["UID02121A", "stage"] = this.ZZVIEW_STAGEU_CODE;

            // Button states follow the entity's DATA_STATUS_CODE, so the entity must be loaded
            // before Render for the buttons to match the record.
            dbToolbar odbToolbar = new dbToolbar();
            odbToolbar.BTNS_CODE = "BASIC;";
            odbToolbar.UID_CODE = this.UID_CODE;
            odbToolbar.Trans = this.Trans;
            odbToolbar.DATA_STATUS_CODE = this._UID02121AEntity.DATA_STATUS_CODE;
            odbToolbar.Process();
            this.objWebBTNS = odbToolbar.XWebBTNS;

            // The function and report button sets are built from the same context and data status
            // as the toolbar.
            ZZBTNS zEvent = new ZZBTNS();
            zEvent.BTNS_CODE = "UID02121A_FUNS;Basic_VFS";
            zEvent.UID_CODE = this.UID_CODE;
            zEvent.BTN_CLASS_CODE = "FUNS";
            zEvent.Trans = this.Trans;
            zEvent.DATA_STATUS_CODE = this._UID02121AEntity.DATA_STATUS_CODE;
            zEvent.Process();

            ZZBTNS zReport = new ZZBTNS();
            zReport.BTNS_CODE = "ADVANCE;UID02121A";
            zReport.UID_CODE = this.UID_CODE;
            zReport.BTN_CLASS_CODE = "PRINT";
            zReport.VIEW_STAGEU_CODE = this.ZZVIEW_STAGEU_CODE;
            zReport.Trans = this.Trans;
            zReport.DATA_STATUS_CODE = this._UID02121AEntity.DATA_STATUS_CODE;
            zReport.Process();

            // Only the button set from the basic toolbar is passed to the window here.
            this.oWindow.AddToolBar(this.objWebBTNS);


            // The stage caption shows the current view stage; it appears only when the security
            // captions were added in OnInit.
            this.objBUYERTM_USTAGE_CODE.Text = this.ZZVIEW_STAGEU_CODE;

            // The view codes are written back into status, so the window receives them with its
            // status below.
            this._STATUS_DATA["ZZVIEW_STATUS_CODE"] = this.ZZVIEW_STATUS_CODE;
            this._STATUS_DATA["ZZVIEW_STAGEU_CODE"] = this.ZZVIEW_STAGEU_CODE;
            this.oWindow.VIEW_STATUS_CODE = this.ZZVIEW_STATUS_CODE;
            this.oWindow.VIEW_STAGEU_CODE = this.ZZVIEW_STAGEU_CODE;
            this._WebCellsPanel.Trans = this.Trans;
            this._WebCellsPanel.VIEW_STATUS_CODE = this.ZZVIEW_STATUS_CODE;
            this._WebCellsPanel.VIEW_STAGEU_CODE = this.ZZVIEW_STAGEU_CODE;
            this._WebCellsPanel.ZZEventArgs = this.ZZEventArgs;
            // The grid's pointer value is the entity's PK_DATA.
            this._WebCellsPanel.Pointer_Value = this._UID02121AEntity.PK_DATA;

            if (this._WebCellsPanel.USQL_CODE != "")
            {
                // A filter is added only when both the option text and the search text are
                // non-empty. An option containing ";" is passed as a field list in any-column
                // mode. Exactly "ZZLOOKUP_ANY_COLUMN" is expanded to the five buyer fields. Any
                // other value filters that single field; for example, option "BUYERTM.MAIL_ADDR"
                // with text "abc" calls AddXWhereClause("", "BUYERTM.MAIL_ADDR", "abc").
                if (this._WebOption.Text != "" && this._WebLookup.Text != "")
                {
                    // Each name is prefixed with ";", so the list has the same shape as an option
                    // value that contains ";".
                    string _addFieldName = "";
                    _addFieldName += ";BUYERTM.BUYER_CODE";
                    _addFieldName += ";BUYERTM.BUYER_NAME01";
                    _addFieldName += ";BUYERTM.DIRECT_LINE";
                    _addFieldName += ";BUYERTM.MAIL_ADDR";
                    _addFieldName += ";BUYERTM.LOGON_ID";

                    // Logs the option text through the error-level trace under this file's tag.
                    ZZTrace.Error(ZFILE_NAME, "lookup_xxxxxx" + this._WebOption.Text);
                    if (this._WebOption.Text.IndexOf(";") >= 0)
                    {
                        this._WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", this._WebOption.Text, this._WebLookup.Text);
                    }
                    else if (this._WebOption.Text == "ZZLOOKUP_ANY_COLUMN")
                    {
                        this._WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", _addFieldName, this._WebLookup.Text);
                    }
                    else
                    {
                        this._WebCellsPanel.AddXWhereClause("", this._WebOption.Text, this._WebLookup.Text);
                    }
                }
            }

            // The grid is processed only after its context, view codes, pointer and any filter are
            // set, so each of them applies to the rows it shows.
            this._WebCellsPanel.Process();
            // The window gets its status, screen code, empty template, context and exception list
            // immediately before it writes the HTML.
            this.oWindow.WindowsStatus = this._STATUS_DATA;
            this.oWindow.UID_CODE = "UID02121A";
            this.oWindow.Template = "";
            this.oWindow.Trans = this.Trans;
            this.oWindow.Exceptions = this.Exceptions;
            this.oWindow.Render(objTextWriter);


        }

        /// <summary>
        /// BUYERTM

        /// </summary>
        public UID02121AE Entity
        {
            // Replacing the entity changes what getValue shows and which DATA_STATUS_CODE and
            // PK_DATA Render uses.
            get { return this._UID02121AEntity; }
            set { this._UID02121AEntity = value; }
        }

        public string ZZLookup
        {
            // This is the search text Render uses to filter the grid.
            get { return this._WebLookup.Text; }
            set { this._WebLookup.Text = value; }
        }

        public string ZZWebOption
        {
            // This is the chosen search field; Render compares it with ";" and
            // "ZZLOOKUP_ANY_COLUMN" to pick the filter form.
            get { return this._WebOption.Text; }
            set { this._WebOption.Text = value; }
        }

        public WebPanels ZZPanels
        {
            // OnInit replaces this with the tab panels, so a value set before OnInit is discarded.
            get { return this.objWebPanels; }
            set { this.objWebPanels = value; }
        }

        public string DbName
        {
            // OnInit overwrites this with ZZGeneral.DbName(), so a value set beforehand does not
            // last.
            get { return this._DbName; }
            set { this._DbName = value; }
        }

        public string ZZLiveBlock
        {
            // Filled from page status in OnInit and used there to read the session values.
            get { return this._ZZLiveBlock; }
            set { this._ZZLiveBlock = value; }
        }

        public string ZZLOGON_ID
        {
            // Filled from the session in OnInit and used for the security access check.
            get { return this._ZZLOGON_ID; }
            set { this._ZZLOGON_ID = value; }
        }

        public string ZZEventOpts
        {
            get { return this._ZZEventOpts; }
            set { this._ZZEventOpts = value; }
        }

        public string ZZVIEW_STATUS_CODE
        {
            // Read from status in OnInit and written back to status in Render.
            get { return this._ZZVIEW_STATUS_CODE; }
            set { this._ZZVIEW_STATUS_CODE = value; }
        }

        public string ZZVIEW_STAGEU_CODE
        {
            // Read from status in OnInit; Render shows it in the stage caption, stores it in the
            // panels and passes it to the report buttons, window and grid.
            get { return this._ZZVIEW_STAGEU_CODE; }
            set { this._ZZVIEW_STAGEU_CODE = value; }
        }

        public string ZZEventStatus
        {
            get { return this._ZZEventStatus; }
            set { this._ZZEventStatus = value; }
        }

        public string ZZEventStage
        {
            get { return this._ZZEventStage; }
            set { this._ZZEventStage = value; }
        }

        public string ZZEventArgs
        {
            get { return this._ZZEventArgs; }
            set { this._ZZEventArgs = value; }
        }

        public string LOGON_LANG
        {
            // Taken from status in OnInit, falling back to the session value when empty; passed to
            // the window.
            get { return this._LOGON_LANG; }
            set { this._LOGON_LANG = value; }
        }

        public string ATVT_CODE
        {
            get { return this._ATVT_CODE; }
            set { this._ATVT_CODE = value; }
        }

        public string DATA_STATUS_CODE
        {
            // Render reads the entity's DATA_STATUS_CODE for the buttons, not this value.
            get { return this._DATA_STATUS_CODE; }
            set { this._DATA_STATUS_CODE = value; }
        }
        #endregion

    }
}
