/*
 * Handles the page events for the buyer record, acting as go-between for the view UID02121AV and
 * the model UID02121AM. OnInit must run first: Process builds its StreamContext from the DbName
 * that OnInit copies from the view. Process opens a writeable context, hands it to the model and
 * runs base.Process inside a try block. Any thrown exception is added to the view's exceptions and
 * the context is rolled back, and the context is always closed. Each event handler sends the
 * view's entity to a model method. When no exceptions come back, it copies the result and the
 * event status and stage into the view. It always gives the view the returned exception list.
 * Render pulls values from the view before the view writes its HTML.
 */
using System;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Dot.StreamObject.Helper;
using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Core;
using Ixlelin.Framework.DataType;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Util;

namespace Ixlelin.UserPanel
{
	public class UID02121AUI : BaseAction
	{
		//Attribute Member
		private const string ZFILE_NAME = "UID02121AC"; //class name
		private const string IXLELIN_EDITION = "MIN"; //ixlelin edition
		/// <summary>
		/// One instance is kept for the controller's life. OnRetrieve and OnUserDef both write into
		/// it, so a later call overwrites the UDEF_CODE of an earlier one.
		/// </summary>
		private XEventArgs _XEventArgs = new XEventArgs();
		//Object Controler
		private UID02121AM _UID02121AM = new UID02121AM(); //Model action
		private WebLookup objWebLookup = new WebLookup();
		private WebOption objWebOption = new WebOption();
		private WebCellsPanel oWebWxfPanel = new WebCellsPanel();
		private ZZCaptions _Captions = new ZZCaptions();
		//Object User Interface
		private UID02121AV _UID02121AV = new UID02121AV(); //user view

		public UID02121AUI()
		{
		}
		
	//=======================[METHOD MENTOR RECORD]==========================
		//Retrieve
		public override void OnRetrieve(string cDefined_Code)
		{
			// UDEF_CODE is set before any branch so the model's Retrieves can tell which event
			// asked for the record.
			_XEventArgs.UDEF_CODE = cDefined_Code;
			UID02121AE inEntity = _UID02121AV.Entity;
			// LOOKUP has three cases. With no column option it searches BUYER_CODE. With
			// ZZLOOKUP_ANY_COLUMN it searches all five mapped columns. Otherwise it searches the
			// named column. Each case also saves the lookup text and column in ZZPanels, so the
			// ACTIVETAB branch can restore them.
			if(cDefined_Code == "LOOKUP") { 
				if(_UID02121AV.ZZWebOption != "") {
					if(_UID02121AV.ZZWebOption != "ZZLOOKUP_ANY_COLUMN") {
						_XEventArgs.Data["LOOKUP_DATA"] = _UID02121AV.ZZLookup;
						_XEventArgs.Data["LOOKUP_COLUMN_NAME"] = _UID02121AV.ZZWebOption;
						_UID02121AV.ZZPanels["UID02121A", "lookup"] = _UID02121AV.ZZLookup;
						_UID02121AV.ZZPanels["UID02121A", "column"] = _UID02121AV.ZZWebOption;
					} else {
						// The list is built with a leading separator:
						// ";BUYERTM.BUYER_CODE;BUYERTM.BUYER_NAME01;BUYERTM.DIRECT_LINE;BUYERTM.MAIL_ADDR;BUYERTM.LOGON_ID".
						// The panel stores the marker rather than this list.
						string cColumnName = "";
						cColumnName += ";" + "BUYERTM.BUYER_CODE";
						cColumnName += ";" + "BUYERTM.BUYER_NAME01";
						cColumnName += ";" + "BUYERTM.DIRECT_LINE";
						cColumnName += ";" + "BUYERTM.MAIL_ADDR";
						cColumnName += ";" + "BUYERTM.LOGON_ID";
						_XEventArgs.Data["LOOKUP_DATA"] = _UID02121AV.ZZLookup;
						_XEventArgs.Data["LOOKUP_COLUMN_NAME"] = cColumnName;
						_UID02121AV.ZZPanels["UID02121A", "lookup"] = _UID02121AV.ZZLookup;
						_UID02121AV.ZZPanels["UID02121A", "column"] = "ZZLOOKUP_ANY_COLUMN";
					}
				} else {
					_XEventArgs.Data["LOOKUP_DATA"] = _UID02121AV.ZZLookup;
					_XEventArgs.Data["LOOKUP_COLUMN_NAME"] = "BUYER_CODE";
					_UID02121AV.ZZPanels["UID02121A", "lookup"] = _UID02121AV.ZZLookup;
					_UID02121AV.ZZPanels["UID02121A", "column"] = "BUYER_CODE";
				}
			} else if(cDefined_Code == "PICKUP") {
				// ZZEventOpts is split into name=value pairs on '|' and '=', with Base64 decoding
				// turned on. Only the BUYER_CODE pair is used.
				Spliter oNameValues = new Spliter(_UID02121AV.ZZEventOpts);
				oNameValues.Separator = '|';
				oNameValues.Separatorb = '=';
				oNameValues.DecodeBase64 = true;
				oNameValues.Split();
				inEntity.BUYER_CODE = oNameValues["BUYER_CODE"];
			} else if(cDefined_Code == "ACTIVETAB") {
				// This restores the lookup text, column and stage saved in ZZPanels, plus the
				// record key from the panel entry XBUYER_CODE. The model then sees the same state
				// that the tab had when it was left.
				_UID02121AV.ZZLookup = _UID02121AV.ZZPanels["UID02121A", "lookup"];
				_UID02121AV.ZZWebOption = _UID02121AV.ZZPanels["UID02121A", "column"];
				_UID02121AV.ZZEventStage = _UID02121AV.ZZPanels["UID02121A", "stage"];
				oWebWxfPanel.VIEW_STATUS = _UID02121AV.ZZPanels.getVContexts("UID02121A", "view_status");
				inEntity.BUYER_CODE = _UID02121AV.ZZPanels["UID02121A", "XBUYER_CODE"];
			}
			ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE1 ");
			// Any other code, such as the "NEXT" sent by OnDelete, reaches the model with only
			// UDEF_CODE set and the current view entity.
			UID02121AE objEntity = _UID02121AM.Retrieves(_XEventArgs, inEntity);
			ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + objEntity.DATA_STATUS_CODE);
			foreach(LogisticException oException in objEntity.Exceptions) {
				ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + oException.Name + " - " + oException.Logistic + " - " + oException.Refx);
			}
			ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + objEntity.Exceptions.Count);
			ZZTrace.Debug(ZFILE_NAME, objEntity.BUYER_CODE);
			// Both branches do the same thing. The result replaces the view entity only when it is
			// "Verified"; otherwise the view keeps its previous record.
			if(cDefined_Code == "LOOKUP") {
				if(objEntity.DATA_STATUS_CODE == "Verified") {
					_UID02121AV.Entity = objEntity;
					_UID02121AV.ZZVIEW_STATUS_CODE = _UID02121AV.ZZEventStatus;
					_UID02121AV.ZZVIEW_STAGEU_CODE = _UID02121AV.ZZEventStage;
				}
			} else {
				if(objEntity.DATA_STATUS_CODE == "Verified") {
					_UID02121AV.Entity = objEntity;
					_UID02121AV.ZZVIEW_STATUS_CODE = _UID02121AV.ZZEventStatus;
					_UID02121AV.ZZVIEW_STAGEU_CODE = _UID02121AV.ZZEventStage;
				}
			}
			// This runs whatever the status, so the view always shows this retrieve's exceptions,
			// even an empty list.
			_UID02121AV.Exceptions = objEntity.Exceptions;
		}
		public override void OnDefault()
		{
			// A default result is committed and shown only when the model reports no exceptions.
			UID02121AE objEntity = _UID02121AM.Default(_UID02121AV.Entity);
			if(objEntity.Exceptions.Count == 0) {
				Trans.Commit();
				_UID02121AV.Entity = objEntity;
				_UID02121AV.ZZVIEW_STATUS_CODE = _UID02121AV.ZZEventStatus;
				_UID02121AV.ZZVIEW_STAGEU_CODE = _UID02121AV.ZZEventStage;
			}
			_UID02121AV.Exceptions = objEntity.Exceptions;
		}
		
		//Update Method for Mentor
		public override void OnUpdate()
		{
			// The commit happens only when no exceptions come back. If there are exceptions,
			// nothing is committed here, and the open context is left for Trans.Close in Process.
			UID02121AE objEntity = _UID02121AM.Update(_UID02121AV.Entity);
			ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + objEntity.DATA_STATUS_CODE);
			foreach(LogisticException oException in objEntity.Exceptions) {
				ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + oException.Name + " - " + oException.Logistic + " - " + oException.Refx);
			}
			ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + objEntity.Exceptions.Count);
			if(objEntity.Exceptions.Count == 0) {
				Trans.Commit();
				_UID02121AV.Entity = objEntity;
				_UID02121AV.ZZVIEW_STATUS_CODE = _UID02121AV.ZZEventStatus;
				_UID02121AV.ZZVIEW_STAGEU_CODE = _UID02121AV.ZZEventStage;
			}
			_UID02121AV.Exceptions = objEntity.Exceptions;
		}
		//Add New Method for Mentor 
		public override void OnAddNew()
		{
			UID02121AE objEntity = _UID02121AM.AddNew(_UID02121AV.Entity);
			ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + objEntity.DATA_STATUS_CODE);
			foreach(LogisticException oException in objEntity.Exceptions) {
				ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + oException.Name + " - " + oException.Logistic + " - " + oException.Refx);
			}
			ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + objEntity.Exceptions.Count);
			if(objEntity.Exceptions.Count == 0) {
				Trans.Commit();
				_UID02121AV.Entity = objEntity;
				_UID02121AV.ZZVIEW_STATUS_CODE = _UID02121AV.ZZEventStatus;
				_UID02121AV.ZZVIEW_STAGEU_CODE = _UID02121AV.ZZEventStage;
			}
			_UID02121AV.Exceptions = objEntity.Exceptions;
		}
		//Delete Method for Mentor
		public override void OnDelete()
		{
			// After a committed delete, OnRetrieve("NEXT") loads the following record into the
			// view if the model verifies it. That call sets the view's exceptions, but the
			// assignment at the end replaces them with the delete's list, which is empty on this
			// path.
			UID02121AE objEntity = _UID02121AM.Delete(_UID02121AV.Entity);
			if(objEntity.Exceptions.Count == 0) {
				Trans.Commit();
				OnRetrieve("NEXT");
				_UID02121AV.ZZVIEW_STATUS_CODE = _UID02121AV.ZZEventStatus;
				_UID02121AV.ZZVIEW_STAGEU_CODE = _UID02121AV.ZZEventStage;
			}
			_UID02121AV.Exceptions = objEntity.Exceptions;
		}
		
		//Method for another event
		public override void OnUserDef(string cAction_Code, string cDefined_Code)
		{
			// The event arguments carry the action, the defined code, the view's current status
			// and the sender name "UID02121A". Unlike the other write handlers, this one does not
			// call Trans.Commit.
			_XEventArgs.UDEF_CODE = cDefined_Code;
			_XEventArgs.Events = cAction_Code;
			_XEventArgs.STATUS_CODE = _UID02121AV.ZZVIEW_STATUS_CODE;
			_XEventArgs.Sender = "UID02121A";
			UID02121AE objEntity = _UID02121AM.UserDefine(_XEventArgs, _UID02121AV.Entity);
			if(objEntity.Exceptions.Count == 0) {
				_UID02121AV.Entity = objEntity;
				_UID02121AV.ZZVIEW_STATUS_CODE = _UID02121AV.ZZEventStatus;
				_UID02121AV.ZZVIEW_STAGEU_CODE = _UID02121AV.ZZEventStage;
				ZZTrace.Debug(ZFILE_NAME, cAction_Code + "," + cDefined_Code);
			}
			_UID02121AV.Exceptions = objEntity.Exceptions;
		}
	//========================[INTERNAL METHOD]============================
		//Execute action event v 2.0
		public override void Process()
		{
			try
			{
				// A new context is opened per request and given to the model before Initialize, so
				// the model's setup and every event handler use the same transaction.
				Trans = new StreamContext(DbName);
				Trans.Writeable = true;
				_UID02121AM.Trans = Trans;
				_UID02121AM.ZZLiveBlock = _UID02121AV.ZZLiveBlock;
				_UID02121AM.Initialize();
				base.Process();
				ZZTrace.Debug(ZFILE_NAME, "Process");
			}catch(LogisticException oe1) {
				_UID02121AV.Exceptions.Add(oe1);
				ZZTrace.Error(ZFILE_NAME, oe1);
				try{Trans.RollBack();}catch(Exception oe11) {ZZTrace.Error(ZFILE_NAME, oe11);}
			}catch (Exception e1){
				_UID02121AV.Exceptions.Add(new LogisticException("UID02121A", e1.Message, ""));
				ZZTrace.Error(ZFILE_NAME, e1);
				try{Trans.RollBack();}catch(Exception){}
			}finally{
				// Close runs on success and on failure alike, including after a rollback.
				Trans.Close();
				ZZTrace.Debug(ZFILE_NAME, "Finally");
			}
		}
		
		//Initialize main module
		public override void OnInit(HttpContext objHttpContext)
		{
			// The view is initialised first because the next lines read its DbName, event
			// arguments, status code and logon id. setValue runs last, once those have been
			// copied.
			_UID02121AV.OnInit(objHttpContext);
			DbName = _UID02121AV.DbName;
			ZZEventArgs = _UID02121AV.ZZEventArgs;
			ZZVIEW_STATUS_CODE = _UID02121AV.ZZVIEW_STATUS_CODE;
			_UID02121AM.ZZLOGON_ID = _UID02121AV.ZZLOGON_ID;
			_UID02121AV.setValue();
		}

		//Render View
		public override void Render(HtmlTextWriter objTextWriter)
		{
			// getValue runs before Render so that the view's output reflects the entity and
			// exceptions set by the event handlers.
			_UID02121AV.getValue();
			_UID02121AV.Render(objTextWriter);
		}
	}
}
