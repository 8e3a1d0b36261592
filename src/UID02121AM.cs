/*
 * Business logic for buyer records in table BUYERTM under screen code UID02121A. It verifies and
 * defaults buyer entities, lists rows through a configured query, steps through buyers by
 * BUYER_CODE, and adds, updates or deletes single rows. Initialize must run first, because it
 * copies the ZZLiveBlock, Trans and ZZLOGON_ID values into the default, conversion, permission and
 * setting helpers that the other methods use. Search, Retrieves, AddNew, Update and Delete each
 * start with a document permission check, and all methods report problems by appending
 * LogisticException items to the entity's Exceptions list rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;
using Ixlelin.Entity;

namespace Ixlelin.UserPanel
{
    /// <summary>
    /// Data processing module factory UID02121A
    ///            Program overview = Buyer Details
    ///            UserGroup = General Switch
    /// </summary>
    public class UID02121AM : BLogic
    {
        /// <summary>
        /// Source name handed to ZZTrace.Debug in Retrieves.
        /// </summary>
        private const string ZFILE_NAME = 
                "UID02121AM";
        private const string IXLELIN_EDITION = 
                "MIN";

        /// <summary>
        /// Query, result list and condition shared by Verify, Update and Delete; each method that
        /// uses them assigns them fresh before reading them. Retrieves declares its own local query
        /// of the same name but still writes the shared condition field.
        /// </summary>
        private CriteriaRetrieve objRetrieveEntity;
        private List<EntityObject> objEntityContainer;
        private Condition objCondition;

        /// <summary>
        /// Classes used
        /// </summary>
        private ZZDefault objDefault = new ZZDefault();
        /// <summary>
        /// Row-level permission helper: its TABLE_NAME is BUYERTM except briefly inside Verify, and
        /// AccessCondition, UpdateCondition and DeleteCondition add its restrictions to a query
        /// condition.
        /// </summary>
        private ZZDataPermission _DataPermission = new ZZDataPermission();
        /// <summary>
        /// Document-level permission helper, asked for the ACCESS, ADDNEW, UPDATE or DELETE right
        /// of the logon on UID02121A.
        /// </summary>
        private ZZDocsPermission _DocsPermission = new ZZDocsPermission();
        /// <summary>
        /// Settings helper, read in Retrieves for the ZZOrderByAsc browse direction.
        /// </summary>
        private ZZSetting _Setting = new ZZSetting();

        private XConvert _Convert = new XConvert();

        /// <summary>
        /// Constructor
        /// </summary>
        public UID02121AM()
        {
                // UID Code Setting.
                objDefault.UID_CODE = "UID02121A";
        }

        #region Initialize()
        /// <summary>
        /// Initialize.
        /// </summary>
        public void Initialize()
        {
            // Copies the block, transaction and logon id into each helper; the helpers get their
            // transaction only here, so Initialize has to run before any method that queries or
            // writes.
            objDefault.ZZLiveBlock = ZZLiveBlock;
            objDefault.Trans = Trans;
            objDefault.ZZLOGON_ID = ZZLOGON_ID;

            _Convert.ZZLiveBlock = ZZLiveBlock;
            _Convert.Trans = Trans;

            _DataPermission.ZZLiveBlock = ZZLiveBlock;
            _DataPermission.Trans = Trans;
            _DataPermission.TABLE_NAME = 
                    "BUYERTM";
            _DataPermission.ZZLOGON_ID = ZZLOGON_ID;
            // Loads the logon's data access rights for BUYERTM using the values assigned just
            // above; AddNew calls it again before reading ACCESS_AUTH.
            _DataPermission.DataAccessRight();

            _DocsPermission.ZZLiveBlock = ZZLiveBlock;
            _DocsPermission.Trans = Trans;

            _Setting.ZZLOGON_ID = ZZLOGON_ID;
            _Setting.Trans = Trans;
        }
        #endregion

        #region Verify(UID02121AE _Entity)
        /// <summary>
        /// Verification method (D_DATA typeof UID02121AE)
        /// </summary>
        public UID02121AE Verify(UID02121AE _Entity)
        {
            // Trims in place before the check below, so a code of only spaces becomes empty and a
            // stored key carries no padding; for example "  B01 " becomes "B01".
            _Entity.BUYER_CODE = 
                 _Entity.BUYER_CODE.Trim();
            if (Util.IsNullOrEmpty(_Entity.BUYER_CODE))
            {
                // Errors are collected rather than thrown, so one call can report a missing code
                // and a missing name together.
                _Entity.Exceptions.Add(
                     new LogisticException("BUYER_CODE", "DataMiss", ""));
            }

            if (Util.IsNullOrEmpty(_Entity.BUYER_NAME01))
            {
                _Entity.Exceptions.Add(
                     new LogisticException("BUYER_NAME01", "DataMiss", ""));
            }

            // LOGON_ID is optional; only a supplied value is checked against the user table.
            if (Util.IsNullOrEmpty(_Entity.LOGON_ID) == false)
            {
                objRetrieveEntity = 
                     new CriteriaRetrieve(typeof(ZNUSERTMEntity));
                // One row is enough to prove the logon exists.
                objRetrieveEntity.Top = 1;
                objCondition = objRetrieveEntity.NewCondition();
                objCondition.Equals("LOGON_ID", _Entity.LOGON_ID);

                // Switches the shared permission helper to ZNUSERTM so the user-table rules apply
                // to this lookup, then restores BUYERTM because later calls in this instance reuse
                // the same helper.
                _DataPermission.TABLE_NAME = "ZNUSERTM";
                _DataPermission.AccessCondition(objCondition);
                _DataPermission.TABLE_NAME = "BUYERTM";

                objEntityContainer = 
                     Trans.RetrieveEntitys(objRetrieveEntity);

                // An empty result covers both a missing user and one filtered out by the
                // permission condition; both report DataNotFd with the value entered.
                if (objEntityContainer.Count == 0)
                {
                    _Entity.Exceptions.Add(
                         new LogisticException("LOGON_ID", "DataNotFd", _Entity.LOGON_ID));
                }
                else
                {
                    ZNUSERTMEntity UserEntity = (ZNUSERTMEntity)objEntityContainer[0];
                    if (UserEntity.Verified == true)
                    {
                        // Replaces the input with the LOGON_ID value as stored on the user record.
                        _Entity.LOGON_ID = UserEntity.LOGON_ID;
                    }
                    else
                    {
                        _Entity.Exceptions.Add(
                             new LogisticException("LOGON_ID", "DataNotFd", _Entity.LOGON_ID));
                    }
                }
            }
            // Returns the same object it was given, now carrying any exceptions.
            return _Entity;
        }
        #endregion
        #region Verify(List<UID02121AE> _Entitys)
        /// <summary>
        /// Verify Entity  Event Handler
        /// </summary>
        public List<UID02121AE> Verify(List<UID02121AE> _Entitys)
        {
            // Builds a new list holding the same entity objects in the same order, each checked by
            // the single-entity Verify; an empty input gives an empty list.
            List<UID02121AE> DataEntitys = 
                 new List<UID02121AE>();
            foreach (UID02121AE Entity in _Entitys)
            {
                DataEntitys.Add(Verify(Entity));
            }
            return DataEntitys;
        }
        #endregion

        #region Default(UID02121AE _Entity)
        /// <summary>
        /// Default Entity
        /// </summary>
        public UID02121AE Default(UID02121AE _Entity)
        {
            // Each field is passed with its column name and current value to getDefault, and
            // whatever comes back replaces it; the helper also holds the UID_CODE set in the
            // constructor.
            _Entity.BUYER_CODE = 
                 objDefault.getDefault("BUYER_CODE", _Entity.BUYER_CODE);
            _Entity.BUYER_NAME01 = 
                 objDefault.getDefault("BUYER_NAME01", _Entity.BUYER_NAME01);
            _Entity.DIRECT_LINE = 
                 objDefault.getDefault("DIRECT_LINE", _Entity.DIRECT_LINE);
            _Entity.MAIL_ADDR = 
                 objDefault.getDefault("MAIL_ADDR", _Entity.MAIL_ADDR);
            _Entity.LOGON_ID = 
                 objDefault.getDefault("LOGON_ID", _Entity.LOGON_ID);
            return _Entity;
        }

        /// <summary>
        /// Default Entity
        /// </summary>
        public List<UID02121AE> Default(List<UID02121AE> _Entitys)
        {
            // Same pattern as the list Verify: a new list of the same objects, each passed through
            // the single-entity Default.
            List<UID02121AE> DataEntitys = 
                 new List<UID02121AE>();
            foreach (UID02121AE Entity in _Entitys)
            {
                DataEntitys.Add(Default(Entity));
            }
            return DataEntitys;
        }
        #endregion

        #region Search(XEventArgs objEventArgs, UID02121AE _Entity)
        /// <summary>
        /// Search event handler
        /// </summary>
        public UID02121AE Search(XEventArgs objEventArgs, UID02121AE _Entity)
        {
            // Without the ACCESS right the entity returns with NotAccessRight and no Wxf is built.
            if (_DocsPermission.AccessRight("UID02121A", ZZLOGON_ID, "ACCESS") == false)
            {
                _Entity.Exceptions.Add(
                    new LogisticException("UID02121A", "NotAccessRight", ""));
                return _Entity;
            }

            ZZSQLStatement objZZSQLStatement = new ZZSQLStatement();
            objZZSQLStatement.Trans = Trans;
            objZZSQLStatement.UID_CODE = "UID02121A";
            objZZSQLStatement.ZZLiveBlock = ZZLiveBlock;
            // Asks for one row more than the caller's Top, e.g. Top 50 gives a limit of 51, and
            // QueryRows below uses the same limit.
            objZZSQLStatement.Restrict = objEventArgs.Top + 1;
            // Loads query definition QID02121A; its ZZQLite supplies the SQL and the column
            // mappings used below.
            objZZSQLStatement.Process("QID02121A");
            ZZQLite objZZQLite = objZZSQLStatement.oZZQLite;
            // Up to three extra filter pairs come from event data keys T1/V1, T2/V2 and T3/V3,
            // added in that order before Make builds the final SQL.
            objZZQLite.AddXWhereClause("", objEventArgs.Data["T1"], objEventArgs.Data["V1"]);
            objZZQLite.AddXWhereClause("", objEventArgs.Data["T2"], objEventArgs.Data["V2"]);
            objZZQLite.AddXWhereClause("", objEventArgs.Data["T3"], objEventArgs.Data["V3"]);
            objZZQLite.Make();

            QueryRows objQueryRows = new QueryRows(Trans);
            objQueryRows.CommandText = objZZQLite.SQLStatement;
            objQueryRows.Top = objZZSQLStatement.Restrict;
            objQueryRows.Open();

            // Declares the result columns in mapping order before any rows are added.
            Wxf Wxf = new Wxf();
            Wxf.XDeclareStart();
            foreach (AttributeMapping AtrMap in objZZQLite.AttributeMappings)
            {
                Wxf.XDeclare(AtrMap);
            }
            Wxf.XDeclareFinal();

            ZZCOLUMN objZZCOLUMN = new ZZCOLUMN();
            objZZCOLUMN.Trans = this.Trans;

            string WxfDataPK = "";

            // Each row becomes one Wxf record; values are read by position, so the mapping order
            // has to match the column order of the SQL.
            while(objQueryRows.EOF == false)
            {
                // Reset per row so key parts never carry over from the previous record.
                WxfDataPK = "";

                Wxf.AddNew();
                int ColIndex = 0;
                foreach (AttributeMapping AtrMap in objZZQLite.AttributeMappings)
                {
                    object value = objQueryRows[ColIndex];
                    Wxf[AtrMap.Name] = value;
                    
                    // Looks up the column's metadata to learn whether it is part of the primary
                    // key.
                    objZZCOLUMN.getDefault(AtrMap.TableName, AtrMap.ColumnName);
                    if (objZZCOLUMN.PK_COLUMN_BIT == true)
                    {
                        // Key parts are encoded as COLUMN=value and joined with '|'; e.g. key
                        // columns A and B holding 1 and 2 give Base64("A=1") + "|" +
                        // Base64("B=2").
                        if(WxfDataPK != "")
                            WxfDataPK += "|";
                        WxfDataPK += ZZGeneral.Base64Encoder(AtrMap.ColumnName + "=" + value);
                    }
                    ColIndex++;                    
                }
                // The key string is set before Update stores the current record.
                Wxf.PK_DATA = WxfDataPK;
                Wxf.Update();
                objQueryRows.MoveNext();
            }

            objQueryRows.Close();

            // The filled result set travels back to the caller on the entity.
            _Entity.Wxf = Wxf;
            return _Entity;
        }
        #endregion
        #region Retrieves(XEventArgs objEventArgs, UID02121AE _Entity)
        /// <summary>
        /// Lead event handler
        /// </summary>
        public UID02121AE Retrieves(XEventArgs objEventArgs, UID02121AE _Entity)
        {
            // Same ACCESS check as Search; a refused logon gets no browse result.
            if (_DocsPermission.AccessRight("UID02121A", ZZLOGON_ID, "ACCESS") == false)
            {
                _Entity.Exceptions.Add(
                    new LogisticException("UID02121A", "NotAccessRight", ""));
                return _Entity;
            }

            List<UID02121AE> DataEntitys = new List<UID02121AE>();
            CriteriaRetrieve objRetrieveEntity =
                    new CriteriaRetrieve(typeof(BUYERTMEntity));
            // Only the first result is used below, so Top limits how many rows the query reads,
            // not how many are returned.
            objRetrieveEntity.Top = objEventArgs.Top;
            objCondition = objRetrieveEntity.NewCondition();

            // Every case below sets its comparisons and sort direction from this ZZOrderByAsc
            // setting.
            bool ZZOrderByAsc = _Setting.getBoolean("ZZOrderByAsc", "YES");

            switch (objEventArgs.UDEF_CODE)
            {
                // FIRST sorts in the setting's direction and LAST in the opposite one, so in both
                // cases the wanted row comes first.
                case "FIRST":
                    objRetrieveEntity.OrderBy("BUYER_CODE", ZZOrderByAsc);
                    break;
                case "LAST":
                    objRetrieveEntity.OrderBy("BUYER_CODE", !(ZZOrderByAsc));
                    break;
                case "NEXT":
                    // NEXT starts from P_DATA when it is set, otherwise from the current
                    // BUYER_CODE; with ascending order, codes B001, B002, B003 and current B002,
                    // the condition is BUYER_CODE > B002 and the first row is B003.
                    if (_Entity.P_DATA == "")
                    {
                        if (ZZOrderByAsc == true)
                        {
                            objCondition.GreaterThan("BUYER_CODE", _Entity.BUYER_CODE);
                        }
                        else
                        {
                            objCondition.LessThan("BUYER_CODE", _Entity.BUYER_CODE);
                        }
                    }
                    else
                    {
                        if (ZZOrderByAsc == true)
                        {
                            objCondition.GreaterThan("BUYER_CODE", _Entity.P_DATA);
                        }
                        else
                        {
                            objCondition.LessThan("BUYER_CODE", _Entity.P_DATA);
                        }
                    }
                    objRetrieveEntity.OrderBy("BUYER_CODE", ZZOrderByAsc);
                    break;
                case "PREV":
                    // PREV compares the other way and sorts in reverse, so the first row is the
                    // nearest earlier code: from B002 it finds B001. Unlike NEXT it does not read
                    // P_DATA.
                    if (ZZOrderByAsc == true)
                    {
                        objCondition.LessThan("BUYER_CODE", _Entity.BUYER_CODE);
                    }
                    else
                    {
                        objCondition.GreaterThan("BUYER_CODE", _Entity.BUYER_CODE);
                    }
                    objRetrieveEntity.OrderBy("BUYER_CODE", !(ZZOrderByAsc));
                    break;
                // CANCEL adds no condition and takes the first buyer in the setting's order.
                case "CANCEL":
                    objRetrieveEntity.OrderBy("BUYER_CODE", ZZOrderByAsc);
                    break;
                case "LOOKUP":
                    // Traces the raw lookup inputs under ZFILE_NAME before they are used.
                    ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_COLUMN_NAME...[" + objEventArgs.Data["LOOKUP_COLUMN_NAME"]);
                    ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_DATA...[" + objEventArgs.Data["LOOKUP_DATA"]);
                    string LOOKUP_COLUMN_NAME = objEventArgs.Data["LOOKUP_COLUMN_NAME"];
                    string LOOKUP_DATA = objEventArgs.Data["LOOKUP_DATA"];
                    // A trailing ';' is appended before splitting, so "BUYER_NAME01" becomes
                    // ["BUYER_NAME01", ""] and "A;B" becomes ["A", "B", ""]; every entry, the
                    // final empty one included, is passed to Expression with the same LOOKUP_DATA.
                    LOOKUP_COLUMN_NAME += ";";
                    string[] LOOKUP_COLUMN_NAMEs = LOOKUP_COLUMN_NAME.Split(';');
                    for(int xi=0; xi <LOOKUP_COLUMN_NAMEs.Length; xi++)
                    {
                        string SEARCH_CLAUSE = LOOKUP_COLUMN_NAMEs[xi];
                        // When the event data holds more than one entry, each expression goes into
                        // its own nested condition created from objCondition; otherwise it is
                        // added to objCondition directly.
                        if (objEventArgs.Data.Count > 1)
                        {
                            Condition objCondition2 = 
                                objCondition.NewCondition();
                            objCondition2.Expression(SEARCH_CLAUSE, LOOKUP_DATA);
                        }
                        else
                        {
                            objCondition.Expression(SEARCH_CLAUSE, LOOKUP_DATA);
                        }
                    }
                    objRetrieveEntity.OrderBy("BUYER_CODE", ZZOrderByAsc);
                    break;
                case "ACTIVETAB": // ACTIVETAB
                    // An empty BUYER_CODE adds no condition here, so the first buyer in sort order
                    // is returned.
                    if(_Entity.BUYER_CODE != "")
                    {
                        objCondition.Equals("BUYER_CODE", _Entity.BUYER_CODE);
                    }
                    objRetrieveEntity.OrderBy("BUYER_CODE", ZZOrderByAsc);
                    break;
                default:
                    if(_Entity.BUYER_CODE != "")
                    {
                        objCondition.Equals("BUYER_CODE", _Entity.BUYER_CODE);
                    }
                    objRetrieveEntity.OrderBy("BUYER_CODE", ZZOrderByAsc);
                    break;
            }

            // Row permission conditions are added after the mode-specific ones, so every browse
            // mode is narrowed by the logon's access rules.
            _DataPermission.AccessCondition(objCondition);

            List<BUYERTMEntity> FindEntitys = 
                Trans.RetrieveEntitys<BUYERTMEntity>(objRetrieveEntity);
            ZZTrace.Debug(ZFILE_NAME,"...123456...[" + FindEntitys.Count);
            // Zero rows map to a per-mode result: NEXT gives DataEOF, PREV gives DataBOF, FIRST
            // and LAST give DataBlank, LOOKUP and ACTIVETAB return silently, CANCEL only marks the
            // entity Verified, and any other mode returns it unchanged.
            if (FindEntitys.Count == 0 && 
                objEventArgs.UDEF_CODE == "NEXT")
            {
                _Entity.Exceptions.Add(new LogisticException("BUYER_CODE", "DataEOF", "DataEOF"));
                return _Entity;
            }
            else if (FindEntitys.Count == 0 && 
                objEventArgs.UDEF_CODE == "PREV")
            {
                _Entity.Exceptions.Add(new LogisticException("BUYER_CODE", "DataBOF", "DataBOF"));
                return _Entity;
            }
            else if (FindEntitys.Count == 0 && 
                ((objEventArgs.UDEF_CODE == "FIRST") || 
                 (objEventArgs.UDEF_CODE == "LAST")))
            {
                _Entity.Exceptions.Add(new LogisticException("BUYER_CODE", "DataBlank", "DataBlank"));
                return _Entity;
            }
            else if (FindEntitys.Count == 0 && 
                objEventArgs.UDEF_CODE == "LOOKUP")
            {
                // No message(Lookup Data Null Data Return)
            }
            else if (FindEntitys.Count == 0 && 
                objEventArgs.UDEF_CODE == "ACTIVETAB")
            {
            }
            else if (FindEntitys.Count == 0)
            {
                // current data initialization
                if (objEventArgs.UDEF_CODE == "CANCEL")
                {
                    _Entity.DATA_STATUS_CODE = "Verified";
                }
            }
            else
            {
                // Only the first row is copied, which with the ordering above is the wanted
                // neighbour or match.
                BUYERTMEntity Entity = FindEntitys[0];

                ZZTrace.IXLELIN_DEBUG_LOG = true;

                _Entity.BUYER_CODE = Entity.BUYER_CODE;
                _Entity.BUYER_NAME01 = Entity.BUYER_NAME01;
                _Entity.DIRECT_LINE = Entity.DIRECT_LINE;
                _Entity.MAIL_ADDR = Entity.MAIL_ADDR;
                _Entity.LOGON_ID = Entity.LOGON_ID;
                // Audit dates go through XConvert into strings; stored Z-prefixed fields map to
                // U-prefixed entity fields.
                _Entity.UZADD_DATE = 
                            _Convert.ToDateTimeString(Entity.ZADD_DATE);
                _Entity.UZADD_USER = Entity.ZADD_USER;
                _Entity.UZCHG_DATE = 
                            _Convert.ToDateTimeString(Entity.ZCHG_DATE);
                _Entity.UZCHG_USER = Entity.ZCHG_USER;
                _Entity.USECURITY_CODE1 = Entity.ZSECURITY_CODE1;
                _Entity.USECURITY_CODE2 = Entity.ZSECURITY_CODE2;
                _Entity.USECURITY_CODE3 = Entity.ZSECURITY_CODE3;
                _Entity.USECURITY_CODE4 = Entity.ZSECURITY_CODE4;
                _Entity.USECURITY_CODE5 = Entity.ZSECURITY_CODE5;
                _Entity.USECURITY_CODE6 = Entity.ZSECURITY_CODE6;
                // Marks the entity as loaded from a stored row.
                _Entity.DATA_STATUS_CODE = "Verified";
            }
            return _Entity;
        }
        #endregion
        #region AddNew(UID02121AE _Entity)
        /// <summary>
        /// Add a new event processor
        /// </summary>
        public UID02121AE AddNew(UID02121AE _Entity)
        {
            // Inserting needs the ADDNEW right rather than ACCESS.
            if (_DocsPermission.AccessRight("UID02121A", ZZLOGON_ID, "ADDNEW") == false)
            {
                _Entity.Exceptions.Add(
                    new LogisticException("UID02121A", "NotAddnewRight", ""));
                return _Entity;
            }

            // ATVT_CODE is set before Verify runs and stays on the returned entity.
            _Entity.ATVT_CODE = "ADDNEW";
            _Entity = Verify(_Entity);
            // Any exception from Verify stops the insert with nothing written.
            if (_Entity.Exceptions.Count > 0)
            {
                return _Entity;
            }


            BUYERTMEntity Entity = new BUYERTMEntity();

            ZZHDKeyLib ZZKeyLib = new ZZHDKeyLib();
            ZZKeyLib.Trans = Trans;

            // Loads by key into the new object; Verified true after the lookup is treated as an
            // existing row and reported as DataExist with the code.
            Entity.BUYER_CODE = _Entity.BUYER_CODE;
            Trans.RetrieveEntity(Entity);

            if (Entity.Verified == true)
            {
                _Entity.Exceptions.Add(new LogisticException("BUYER_CODE", "DataExist", _Entity.BUYER_CODE));
                return _Entity;
            }

            // Creation stamps use server time and the logon id.
            Entity.ZADD_DATE = DateTime.Now;
            Entity.ZADD_USER = ZZLOGON_ID;

            // Sets BUYERTM and reloads the rights so ACCESS_AUTH reflects this table before its
            // six security codes and SECURITY_RIGHT are stamped on the new row.
            _DataPermission.TABLE_NAME = "BUYERTM";
            _DataPermission.DataAccessRight();
            Entity.ZSECURITY_CODE1 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE1");
            Entity.ZSECURITY_CODE2 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE2");
            Entity.ZSECURITY_CODE3 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE3");
            Entity.ZSECURITY_CODE4 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE4");
            Entity.ZSECURITY_CODE5 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE5");
            Entity.ZSECURITY_CODE6 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE6");
            Entity.ZSECURITY_RIGHT = _DataPermission.ACCESS_AUTH.getInteger("SECURITY_RIGHT");

            // Mirrors audit and security values back to the caller's entity; the change fields are
            // whatever the new object holds at this point.
            _Entity.UZADD_DATE = 
                        _Convert.ToDateTimeString(Entity.ZADD_DATE);
            _Entity.UZADD_USER = Entity.ZADD_USER;
            _Entity.UZCHG_DATE = 
                        _Convert.ToDateTimeString(Entity.ZCHG_DATE);
            _Entity.UZCHG_USER = Entity.ZCHG_USER;
            _Entity.USECURITY_CODE1 = Entity.ZSECURITY_CODE1;
            _Entity.USECURITY_CODE2 = Entity.ZSECURITY_CODE2;
            _Entity.USECURITY_CODE3 = Entity.ZSECURITY_CODE3;
            _Entity.USECURITY_CODE4 = Entity.ZSECURITY_CODE4;
            _Entity.USECURITY_CODE5 = Entity.ZSECURITY_CODE5;
            _Entity.USECURITY_CODE6 = Entity.ZSECURITY_CODE6;

            // User-entered values are copied last, after the audit and security fields.
            Entity.BUYER_CODE = _Entity.BUYER_CODE;
            Entity.BUYER_NAME01 = _Entity.BUYER_NAME01;
            Entity.DIRECT_LINE = _Entity.DIRECT_LINE;
            Entity.MAIL_ADDR = _Entity.MAIL_ADDR;
            Entity.LOGON_ID = _Entity.LOGON_ID;

            // Only after the save succeeds is the entity marked Verified.
            Trans.SaveChanges(Entity);

            _Entity.DATA_STATUS_CODE = "Verified";
            return _Entity;
        }
        #endregion

        #region Update(UID02121AE _Entity)
        /// <summary>
        /// Edit event is changed
        /// </summary>
        public UID02121AE Update(UID02121AE _Entity)
        {
            // Changing a row needs the UPDATE right.
            if (_DocsPermission.AccessRight("UID02121A", ZZLOGON_ID, "UPDATE") == false)
            {
                _Entity.Exceptions.Add(
                    new LogisticException("UID02121A", "NotUpdateRight", ""));
                return _Entity;
            }

            _Entity.ATVT_CODE = "UPDATE";
            // An empty code is recorded here and Verify still runs its own checks; the non-empty
            // exception list then returns before any lookup.
            if (_Entity.BUYER_CODE == "")
            {
                _Entity.Exceptions.Add(new LogisticException("BUYER_CODE", "DataMiss", ""));
            }
            _Entity = Verify(_Entity);
            if (_Entity.Exceptions.Count > 0)
            {
                return _Entity;
            }

            objRetrieveEntity = new CriteriaRetrieve(typeof(BUYERTMEntity));
            objCondition = objRetrieveEntity.NewCondition();
            objCondition.Equals("BUYER_CODE", _Entity.BUYER_CODE);

            // Narrows the key lookup with the update rules for this logon before the row is read.
            _DataPermission.UpdateCondition(objCondition);

            EntityObject FindEntity = Trans.RetrieveEntity(objRetrieveEntity);

            // Both a null result and a non-Verified entity report DataNotFd.
            if (FindEntity != null)
            {
                BUYERTMEntity Entity = (BUYERTMEntity)FindEntity;

                if (Entity.Verified == true)
                {
                    // Change stamps use server time and the logon id; creation stamps and security
                    // codes stay as stored.
                    Entity.ZCHG_DATE = DateTime.Now;
                    Entity.ZCHG_USER = ZZLOGON_ID;

                    // BUYER_CODE is written back with the same value the row was found by.
                    Entity.BUYER_CODE = _Entity.BUYER_CODE;
                    Entity.BUYER_NAME01 = _Entity.BUYER_NAME01;
                    Entity.DIRECT_LINE = _Entity.DIRECT_LINE;
                    Entity.MAIL_ADDR = _Entity.MAIL_ADDR;
                    Entity.LOGON_ID = _Entity.LOGON_ID;

                    Trans.SaveChanges(Entity);

                    // After the save the stored audit and security values are mirrored to the
                    // caller's entity.
                    _Entity.UZADD_DATE = 
                                _Convert.ToDateTimeString(Entity.ZADD_DATE);
                    _Entity.UZADD_USER = Entity.ZADD_USER;
                    _Entity.UZCHG_DATE = 
                                _Convert.ToDateTimeString(Entity.ZCHG_DATE);
                    _Entity.UZCHG_USER = Entity.ZCHG_USER;
                    _Entity.USECURITY_CODE1 = Entity.ZSECURITY_CODE1;
                    _Entity.USECURITY_CODE2 = Entity.ZSECURITY_CODE2;
                    _Entity.USECURITY_CODE3 = Entity.ZSECURITY_CODE3;
                    _Entity.USECURITY_CODE4 = Entity.ZSECURITY_CODE4;
                    _Entity.USECURITY_CODE5 = Entity.ZSECURITY_CODE5;
                    _Entity.USECURITY_CODE6 = Entity.ZSECURITY_CODE6;                    
                    _Entity.DATA_STATUS_CODE = "Verified";
                }
                else
                {
                    _Entity.Exceptions.Add(new LogisticException("BUYER_CODE", "DataNotFd", ""));
                }
            }
            else
            {
                _Entity.Exceptions.Add(new LogisticException("BUYER_CODE", "DataNotFd", ""));
            }
            return _Entity;
        }
        #endregion
        #region Delete(UID02121AE _Entity)
        /// <summary>
        /// Delete event is processed
        /// </summary>
        public UID02121AE Delete(UID02121AE _Entity)
        {
             // Removing a row needs the DELETE right.
             if (_DocsPermission.AccessRight("UID02121A", ZZLOGON_ID, "DELETE") == false)
            {
                 _Entity.Exceptions.Add(
                     new LogisticException("UID02121A", "NotDeleteRight", ""));
                 return _Entity;
            }
                 _Entity.ATVT_CODE = "DELETE";
                 // Delete checks only for an empty code and does not run Verify.
                 if (_Entity.BUYER_CODE == "")
                 {
                     _Entity.Exceptions.Add(new LogisticException("BUYER_CODE", "DataMiss", ""));
                     return _Entity;
                 }

                 objRetrieveEntity = new CriteriaRetrieve(typeof(BUYERTMEntity));
                 objCondition = objRetrieveEntity.NewCondition();
                 objCondition.Equals("BUYER_CODE", _Entity.BUYER_CODE);
                 
                 // Narrows the key lookup with the delete rules for this logon.
                 _DataPermission.DeleteCondition(objCondition);

                 EntityObject FindEntity = Trans.RetrieveEntity(objRetrieveEntity);

                 // On success the entity returns with no new exceptions and its DATA_STATUS_CODE
                 // as it was.
                 if (FindEntity != null)
                 {
                     if (FindEntity.Verified == true)
                     {
                         // Removal goes through the same transaction used for the lookup.
                         Trans.DeleteEntity(FindEntity);
                     }
                     else
                     {
                         _Entity.Exceptions.Add(new LogisticException("BUYER_CODE", "DataNotFd", ""));
                         return _Entity;
                     }
                 }
                 else
                 {
                     _Entity.Exceptions.Add(new LogisticException("BUYER_CODE", "DataNotFd", ""));
                 }
                 return _Entity;
        }
        #endregion
        #region UserDefine(XEventArgs objEventArgs, UID02121AE _Entity)
        /// <summary>
        /// User Defined Event Handler
        /// </summary>
        public UID02121AE UserDefine(XEventArgs objEventArgs, UID02121AE _Entity)
        {
            // Returns the entity unchanged; no user-defined action is handled here.
            return _Entity;
        }
        #endregion
    }
}
