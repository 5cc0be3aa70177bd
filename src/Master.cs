/*
 * Wraps stored procedures that read and write settings for message categories, templates,
 * channels, gateways, schedules, reports and topics, plus message logs. Every method is static and
 * the class holds no fields, so calls share no state and need no set-up order. Apart from one bulk
 * copy, each method asks DatabaseFactory for a Database by connection name, runs one procedure,
 * and returns its DataTable, DataSet, scalar or GenericResponse. The connection name comes either
 * from the caller or from a fixed GenericConfigManager setting, which pins some methods to one
 * database. A few reads pass their rows through a filter in eBuzzCommonMethod or GenericMethods
 * before returning them.
 */
using System;
using System.Data;
using LORVETRO.GenericBL;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

namespace eBuzzBL
{
    /// <summary>
    /// Static data-access methods, each running one stored procedure. Readers log exceptions and
    /// return null, or an empty value for scalars. Update and delete methods return the procedure's
    /// scalar, and 1 on exception. Methods returning GenericResponse, and CreateRecoId, log and
    /// rethrow.
    /// </summary>
    public static class Master
    {
        #region Configuration Master
        /// <summary>
        /// Reads message categories by id with an active-only flag, then narrows the rows through
        /// eBuzzCommonMethod.GetFilteredMessageCategoryMaster. The two integers go to the procedure
        /// as given, and this method gives no meaning to particular values.
        /// </summary>
        public static DataTable GetMessageCategoryMaster(string strAdminConnection, int intMsgCatId, int intActiveOnly)
        {
            DataTable eBuzzMsgCat = null;
            try
            {
                // Given a procedure name and loose values, the library finds the procedure's
                // parameters and assigns the values by position. The argument order here must
                // therefore match the procedure's parameter order, not the C# parameter names.
                // Only the first result table is kept, and a result with no tables throws here and
                // ends in the catch.
                eBuzzMsgCat = DatabaseFactory.CreateDatabase(strAdminConnection).ExecuteDataSet("stp_MUViewMasterMsgCat", intMsgCatId, intActiveOnly).Tables[0];
                // The raw table is already stored in the variable before this call. If the filter
                // throws, the catch logs it and the method returns the unfiltered rows rather than
                // null.
                eBuzzMsgCat = eBuzzCommonMethod.GetFilteredMessageCategoryMaster(eBuzzMsgCat);
            }
            catch (Exception err)
            {

                ErrorLog.WriteLog("Master.cs", "GetMessageCategoryMaster", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
            }

            return eBuzzMsgCat;
        }

        /// <summary>
        /// Reads the sub-types of one category code, which is passed as a string.
        /// </summary>
        public static DataTable GetMsgCatSubType(string strAdminConnection, string sMsgCatCode)
        {
            DataTable eBuzzMsgCatSubType = null;
            try
            {
                DataSet eBuzzSubTypeDataSet = DatabaseFactory.CreateDatabase(strAdminConnection).ExecuteDataSet("stp_MUViewMsgCatSubType", sMsgCatCode);
                // Most readers here index Tables[0] directly, but this one checks the count first.
                // A procedure that returns no result set therefore gives null, with no exception
                // and no log entry.
                if (eBuzzSubTypeDataSet.Tables.Count > 0)
                {
                    eBuzzMsgCatSubType = eBuzzSubTypeDataSet.Tables[0];
                }
            }
            catch (Exception err)
            {

                ErrorLog.WriteLog("Master.cs", "GetMessageCategoryMaster", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
            }

            return eBuzzMsgCatSubType;
        }

        /// <summary>
        /// Follows the same read-and-filter flow as GetMessageCategoryMaster, but against a
        /// different procedure, with a third flag passed after the active-only flag. As there, a
        /// failing filter leaves the unfiltered table to be returned.
        /// </summary>
        public static DataTable GetRecoMessageCategory(string strAdminConnection, int intMsgCatId, int intActiveOnly, int intSystemMsgCat)
        {
            DataTable eBuzzMsgCat = null;
            try
            {
                eBuzzMsgCat = DatabaseFactory.CreateDatabase(strAdminConnection).ExecuteDataSet("stp_MUViewRecoMsgCat", intMsgCatId, intActiveOnly, intSystemMsgCat).Tables[0];
                eBuzzMsgCat = eBuzzCommonMethod.GetFilteredMessageCategoryMaster(eBuzzMsgCat);
            }
            catch (Exception err)
            {

                ErrorLog.WriteLog("Master.cs", "GetRecoMessageCategory", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
            }

            return eBuzzMsgCat;
        }

        /// <summary>
        /// Gets the next recommendation id as a string, calling the procedure with or without a
        /// master id depending on the input. Unlike the null-returning readers, a failure is logged
        /// and then rethrown, so callers must handle the exception.
        /// </summary>
        public static string CreateRecoId(string strAdminConnection, string sMasterId)
        {
            DataTable eBuzzRecoId = null;
            try
            {
                Database db = DatabaseFactory.CreateDatabase(strAdminConnection);
                // Both null and the empty string select the call with no arguments, so no master
                // id reaches the procedure. Any other string, including whitespace such as " ", is
                // passed through as the single argument.
                if (sMasterId == "" || sMasterId == null)
                {
                    eBuzzRecoId = db.ExecuteDataSet("stp_GetNextRecommendation").Tables[0];
                }
                else
                {
                    eBuzzRecoId = db.ExecuteDataSet("stp_GetNextRecommendation", sMasterId).Tables[0];
                }
            }
            catch (Exception err)
            {
                ErrorLog.WriteLog("Master.cs", "GetRecoMessageCategory", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
                // A bare throw keeps the original stack trace for the caller once the log entry is
                // written.
                throw;
            }

            // A failed query is logged and rethrown above, so the table is set here. A table with
            // no rows gives an IndexOutOfRangeException. A DBNull id converts to an empty string.
            return Convert.ToString(eBuzzRecoId.Rows[0][0]);
        }

        /// <summary>
        /// Has no try/catch, so a database error or a missing first table reaches the caller
        /// unlogged, unlike the other table readers. The ten filter values go to the procedure in
        /// the order written, and the rows are then passed through GenericMethods.BlockPremiumReco.
        /// </summary>
        public static DataTable GetRecoTrackerData(string strAdminConnection, int nMsgCatId, int nMktSegId, int nToken, string dateFlag, string FromDate, string ToDate, string Source, string MappingId, string Status, string sbRecoTag)
        {
            DataTable recoTrackerData = null;
            DataSet recoTrackerDataSet = new DataSet();
            recoTrackerData = DatabaseFactory.CreateDatabase(strAdminConnection).ExecuteDataSet("stp_MUGetRecoTracker", nMsgCatId, nMktSegId, nToken, dateFlag, FromDate, ToDate, Source, MappingId, Status, sbRecoTag).Tables[0];
            // A DataTable can belong to only one DataSet, and the table from ExecuteDataSet
            // already belongs to its own result set. Adding it directly would throw
            // ArgumentException, so a copy with the same schema and rows goes into the new set.
            recoTrackerDataSet.Tables.Add(recoTrackerData.Copy());
            // BlockPremiumReco takes and returns a DataSet. Only the first table of what it
            // returns is passed back, so any further tables in that set are dropped.
            return (recoTrackerData = GenericMethods.BlockPremiumReco(recoTrackerDataSet).Tables[0]);
        }

        /// <summary>
        /// Reads the dealer mappings of one category code. Like the other plain readers, it returns
        /// the first result table, or null after logging when the call or the table lookup fails.
        /// </summary>
        public static DataTable GetMsgCatDealerMapping(string strAdminConnection, string strMsgCatCode)
        {
            DataTable eBuzzMsgCatDealerMapping = null;
            try
            {
                eBuzzMsgCatDealerMapping = DatabaseFactory.CreateDatabase(strAdminConnection).ExecuteDataSet("stp_MUViewMsgCatDealerMapping", strMsgCatCode).Tables[0];
            }
            catch (Exception err)
            {
                ErrorLog.WriteLog("Master.cs", "GetMsgCatDealerMapping", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
            }

            return eBuzzMsgCatDealerMapping;
        }

        /// <summary>
        /// Follows the same pattern as the dealer mapping read, for the square-off mapping of one
        /// category code.
        /// </summary>
        public static DataTable GetMsgCatSqOffMapping(string strAdminConnection, string strMsgCatCode)
        {
            DataTable eBuzzMsgCatSqOffMapping = null;
            try
            {
                eBuzzMsgCatSqOffMapping = DatabaseFactory.CreateDatabase(strAdminConnection).ExecuteDataSet("stp_MUViewMsgCatSqOffMapping", strMsgCatCode).Tables[0];
            }
            catch (Exception err)
            {

                ErrorLog.WriteLog("Master.cs", "GetMsgCatSqOffMapping", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
            }

            return eBuzzMsgCatSqOffMapping;
        }

        /// <summary>
        /// Takes its own connection name instead of the admin one, so the symbol lookup can run
        /// against a different database. The symbol string reaches the procedure unchanged.
        /// </summary>
        public static DataTable GetISINLookUpList(string strSripMasterConnection, string strSymbol)
        {
            DataTable eBuzzISINLookUp = null;
            try
            {
                eBuzzISINLookUp = DatabaseFactory.CreateDatabase(strSripMasterConnection).ExecuteDataSet("stp_MUISINLookUp", strSymbol).Tables[0];
            }
            catch (Exception err)
            {

                ErrorLog.WriteLog("Master.cs", "GetISINLookUpList", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
            }

            return eBuzzISINLookUp;
        }

        /// <summary>
        /// Reads tags for a category code and a sub-type, passed to the procedure in that order.
        /// </summary>
        public static DataTable GetTagMaster(string strAdminConnection, string strMsgCatCode, string sSubType)
        {
            DataTable tagMaster = null;
            try
            {
                tagMaster = DatabaseFactory.CreateDatabase(strAdminConnection).ExecuteDataSet("stp_MUGetTagsMaster", strMsgCatCode, sSubType).Tables[0];
            }
            catch (Exception err)
            {
                ErrorLog.WriteLog("Master.cs", "GetTagMaster", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
            }

            return tagMaster;
        }

        /// <summary>
        /// Saves a category row with its dealer, square-off and order-type settings in one
        /// procedure call, passing thirteen values by position. sOrderTypeMapping defaults to an
        /// empty string, so callers that leave it out still send a value in the last position.
        /// </summary>
        public static int UpdateMessageCategoryMaster(string strAdminConnection, int intMsgCatId, string strMsgCatCode, string strMsgCatDesc, bool bSystemMsgCat, bool bRealTimeResponse, bool bActive, string strModifiedBy, int inttrademsgType, string strDealerIds, int nSystemMsgCat, int nMapTo, string sSqOffTypes, string sOrderTypeMapping = "")
        {
            int intUpdateErr = 0;
            try
            {
                // ExecuteScalar yields the first column of the first row. With no rows it yields
                // null, which Convert.ToInt32 turns into 0. A DBNull cell cannot be converted and
                // throws InvalidCastException, which lands in the catch and yields 1.
                intUpdateErr = Convert.ToInt32(DatabaseFactory.CreateDatabase(strAdminConnection).ExecuteScalar("stp_MUUpdateMasterMsgCat", intMsgCatId, strMsgCatCode, strMsgCatDesc, bSystemMsgCat, bRealTimeResponse, bActive, strModifiedBy, inttrademsgType, strDealerIds, nSystemMsgCat, nMapTo, sSqOffTypes, sOrderTypeMapping));
            }
            catch (Exception err)
            {
                ErrorLog.WriteLog("Master.cs", "UpdateMessageCategoryMaster", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
                intUpdateErr = 1;
            }

            return intUpdateErr;
        }

        /// <summary>
        /// Deletes one category by id and returns the procedure's scalar, converted as in
        /// UpdateMessageCategoryMaster.
        /// </summary>
        public static int DeleteMessageCategoryMaster(string strAdminConnection, int intMsgCatId)
        {
            int intDeleteErr = 0;
            try
            {
                intDeleteErr = Convert.ToInt32(DatabaseFactory.CreateDatabase(strAdminConnection).ExecuteScalar("stp_MUDeleteMasterMsgCat", intMsgCatId));
            }
            catch (Exception err)
            {
                ErrorLog.WriteLog("Master.cs", "DeleteMessageCategoryMaster", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
                intDeleteErr = 1;
            }

            return intDeleteErr;
        }

        /// <summary>
        /// Applies the same delete pattern to one category template id.
        /// </summary>
        public static int DeleteMsgCatTemplateMaster(string strAdminConnection, int intMsgCatTempId)
        {
            int intDeleteErr = 0;
            try
            {
                intDeleteErr = Convert.ToInt32(DatabaseFactory.CreateDatabase(strAdminConnection).ExecuteScalar("stp_MUDeleteMasterMsgCatTemplate", intMsgCatTempId));
            }
            catch (Exception err)
            {
                ErrorLog.WriteLog("Master.cs", "DeleteMsgCatTemplateMaster", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
                intDeleteErr = 1;
            }

            return intDeleteErr;
        }

        /// <summary>
        /// Reads category templates by id with an active-only flag and returns them without any
        /// filtering.
        /// </summary>
        public static DataTable GetMessageCategoryTemplateMaster(string strAdminConnection, int intMsgCatTemplateId, int intActiveOnly)
        {
            DataTable eBuzzMsgCatTempMaster = null;
            try
            {
                eBuzzMsgCatTempMaster = DatabaseFactory.CreateDatabase(strAdminConnection).ExecuteDataSet("stp_MUViewMsgCatTemplate", intMsgCatTemplateId, intActiveOnly).Tables[0];
            }
            catch (Exception err)
            {

                ErrorLog.WriteLog("Master.cs", "GetMessageCategoryTemplateMaster", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
            }

            return eBuzzMsgCatTempMaster;
        }

        /// <summary>
        /// Reads the category mappings of one template id.
        /// </summary>
        public static DataTable GetMessageCategoryTemplateMapping(string strAdminConnection, int intMsgCatTemplateId)
        {
            DataTable eBuzzMsgCatTempMapping = null;
            try
            {
                eBuzzMsgCatTempMapping = DatabaseFactory.CreateDatabase(strAdminConnection).ExecuteDataSet("stp_MUViewMsgCatMapping", intMsgCatTemplateId).Tables[0];
            }
            catch (Exception err)
            {

                ErrorLog.WriteLog("Master.cs", "GetMessageCategoryTemplateMapping", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
            }

            return eBuzzMsgCatTempMapping;
        }

        /// <summary>
        /// Saves a category template, sending six values by position. strSelectedMsgCategory
        /// carries the chosen categories as a single string, in whatever form the procedure reads.
        /// </summary>
        public static int UpdateMessageCategoryTemplateMaster(string strAdminConnection, int intMsgCatTemplateId, string strMsgCatTemplateName, string strMsgCatTemplateDesc,
            bool bActive, string strSelectedMsgCategory, string strModifiedBy)
        {
            int intUpdateErr = 0;
            try
            {
                intUpdateErr = Convert.ToInt32(DatabaseFactory.CreateDatabase(strAdminConnection).ExecuteScalar("stp_MUUpdateMsgCatTemplate",
                    intMsgCatTemplateId, strMsgCatTemplateName, strMsgCatTemplateDesc,
                    bActive, strSelectedMsgCategory, strModifiedBy));
            }
            catch (Exception err)
            {

                ErrorLog.WriteLog("Master.cs", "UpdateMessageCategoryTemplateMaster", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
                intUpdateErr = 1;
            }

            return intUpdateErr;
        }

        /// <summary>
        /// Reads format templates and, like the category reads, passes them through
        /// GetFilteredMessageCategoryMaster. If that filter throws, the unfiltered table is
        /// returned.
        /// </summary>
        public static DataTable GetMessageCategoryFormatTemplateMaster(string strAdminConnection, int intMsgCatTemplateId, int intActiveOnly)
        {
            DataTable eBuzzMsgCatTempMaster = null;
            try
            {
                eBuzzMsgCatTempMaster = DatabaseFactory.CreateDatabase(strAdminConnection).ExecuteDataSet("stp_MUViewMasterMsgCatTemplate", intMsgCatTemplateId, intActiveOnly).Tables[0];
                eBuzzMsgCatTempMaster = eBuzzCommonMethod.GetFilteredMessageCategoryMaster(eBuzzMsgCatTempMaster);
            }
            catch (Exception err)
            {

                ErrorLog.WriteLog("Master.cs", "GetMessageCategoryFormatTemplateMaster", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
            }

            return eBuzzMsgCatTempMaster;
        }

        /// <summary>
        /// Saves a format template with its formatter text, owning category id, multiple flag and
        /// an XML string, sending nine values by position.
        /// </summary>
        public static int UpdateMessageCategoryFormatTemplateMaster(string strAdminConnection, int intMsgCatTemplateId, string strMsgCatTemplateName, string strMsgCatTemplateDesc,
          string strFormaterText, int intMsgCatId, bool bActive, string strModifiedBy, bool isMultiple, string strRecoFormatXML)
        {
            int intUpdateErr = 0;
            try
            {
                intUpdateErr = Convert.ToInt32(DatabaseFactory.CreateDatabase(strAdminConnection).ExecuteScalar("stp_MUUpdateMasterMsgCatTemplate",
                    intMsgCatTemplateId, strMsgCatTemplateName, strMsgCatTemplateDesc,
                    strFormaterText, intMsgCatId, bActive, strModifiedBy, isMultiple, strRecoFormatXML));
            }
            catch (Exception err)
            {

                ErrorLog.WriteLog("Master.cs", "UpdateMessageCategoryFormatTemplateMaster", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
                intUpdateErr = 1;
            }

            return intUpdateErr;
        }

        /// <summary>
        /// Reads channels and narrows them with eBuzzCommonMethod.GetFilteredChannelMaster. A
        /// failing filter leaves the unfiltered table in the variable for the return.
        /// </summary>
        public static DataTable GetChannelMaster(string strAdminConnection, int intChannelId, int intActiveOnly)
        {
            DataTable eBuzzChannel = null;
            try
            {
                eBuzzChannel = DatabaseFactory.CreateDatabase(strAdminConnection).ExecuteDataSet("stp_MUViewMasterChannel", intChannelId, intActiveOnly).Tables[0];
                eBuzzChannel = eBuzzCommonMethod.GetFilteredChannelMaster(eBuzzChannel);
            }
            catch (Exception err)
            {

                ErrorLog.WriteLog("Master.cs", "GetChannelMaster", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
            }

            return eBuzzChannel;
        }
        /// <summary>
        /// Despite the update-like name, this only runs a read and returns its first table.
        /// DealerStatus and DealerIds reach the procedure as given.
        /// </summary>
        public static DataTable GetUpadteDealerConfig(string strAdminConnection, string DealerStatus, string DealerIds)
        {
            DataTable eBuzzDealerConfig = null;
            try
            {
                eBuzzDealerConfig = DatabaseFactory.CreateDatabase(strAdminConnection).ExecuteDataSet("stp_GetOrderReaLDealerConfig", DealerStatus, DealerIds).Tables[0];
            }
            catch (Exception err)
            {

                ErrorLog.WriteLog("Master.cs", "GetChannelMaster", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
            }

            return eBuzzDealerConfig;
        }
        /// <summary>
        /// Saves a channel with its inbound flag and thread count, sending seven values by
        /// position. The thread count is passed as is, with no range check in this method.
        /// </summary>
        public static int UpdateChannelMaster(string strAdminConnection, int intChannelId, string strChannelName, string strChannelDesc, bool bInBound, bool bActive, string strModifiedBy, int intNoOfThreads)
        {
            int intUpdateErr = 0;
            try
            {
                intUpdateErr = Convert.ToInt32(DatabaseFactory.CreateDatabase(strAdminConnection).ExecuteScalar("stp_MUUpdateMasterChannel", intChannelId, strChannelName, strChannelDesc, bInBound, bActive, strModifiedBy, intNoOfThreads));
            }
            catch (Exception err)
            {
                ErrorLog.WriteLog("Master.cs", "UpdateChannelMaster", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
                intUpdateErr = 1;
            }

            return intUpdateErr;
        }

        /// <summary>
        /// Reads the sub-types for a recommendation type and a generation type.
        /// </summary>
        public static DataTable GetRecoSubTypes(string strAdminConnection, string strRecoType, string strRecoGenerationType)
        {
            DataTable eBuzzRecoSubTypes = null;
            try
            {
                eBuzzRecoSubTypes = DatabaseFactory.CreateDatabase(strAdminConnection).ExecuteDataSet("stp_MUGetSubTypes", strRecoType, strRecoGenerationType).Tables[0];
            }
            catch (Exception err)
            {

                ErrorLog.WriteLog("Master.cs", "GetRecoSubTypes", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
            }

            return eBuzzRecoSubTypes;
        }

        /// <summary>
        /// Reads schedules by id with an active-only flag.
        /// </summary>
        public static DataTable GetScheduleMaster(string strAdminConnection, int intScheduleId, int intActiveOnly)
        {
            DataTable eBuzzSchedule = null;
            try
            {
                eBuzzSchedule = DatabaseFactory.CreateDatabase(strAdminConnection).ExecuteDataSet("stp_MUViewMasterSchedule", intScheduleId, intActiveOnly).Tables[0];
            }
            catch (Exception err)
            {

                ErrorLog.WriteLog("Master.cs", "GetScheduleMaster", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
            }

            return eBuzzSchedule;
        }

        /// <summary>
        /// Saves a schedule. The time is passed as a typed DateTime, so no string formatting
        /// happens here, unlike UpdateMarketTiming.
        /// </summary>
        public static int UpdateScheduleMaster(string strAdminConnection, int intScheduleId, DateTime dtScheduleTime, int intPollInterval, int intMsgCatId, bool bActive, string strModifiedBy)
        {
            int intUpdateErr = 0;
            try
            {
                intUpdateErr = Convert.ToInt32(DatabaseFactory.CreateDatabase(strAdminConnection).ExecuteScalar("stp_MUUpdateMasterSchedule", intScheduleId, dtScheduleTime, intPollInterval,
                    intMsgCatId, bActive, strModifiedBy));
            }
            catch (Exception err)
            {
                ErrorLog.WriteLog("Master.cs", "UpdateScheduleMaster", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
                intUpdateErr = 1;
            }

            return intUpdateErr;
        }
        /// <summary>
        /// Reads the status list; the procedure takes no arguments.
        /// </summary>
        public static DataTable GetStatusMaster(string strAdminConnection)
        {
            DataTable eBuzzStatus = null;
            try
            {
                eBuzzStatus = DatabaseFactory.CreateDatabase(strAdminConnection).ExecuteDataSet("stp_MUViewMasterStatus").Tables[0];
            }
            catch (Exception err)
            {

                ErrorLog.WriteLog("Master.cs", "GetStatusMaster", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
            }

            return eBuzzStatus;
        }
        /// <summary>
        /// Reads the message types; the procedure takes no arguments.
        /// </summary>
        public static DataTable GetMessageTypeMaster(string strAdminConnection)
        {
            DataTable eBuzzMessageType = null;
            try
            {
                eBuzzMessageType = DatabaseFactory.CreateDatabase(strAdminConnection).ExecuteDataSet("stp_MUViewMasterMessageType").Tables[0];
            }
            catch (Exception err)
            {

                ErrorLog.WriteLog("Master.cs", "GetMessageTypeMaster", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
            }

            return eBuzzMessageType;
        }

        /// <summary>
        /// Reads one page of message logs filtered by the given values. PageNo and
        /// NoOfRecordsPerPage are passed last, and this method does no paging of its own.
        /// </summary>
        public static DataSet GetMessageLogs(string strAdminConnection, string strGroupId, string strClientId, int intMessageCategory, int intChannel, int intStatus,
            int intMessageType, string strSender, string strSMSGateway, string strMessageLike, string strDeliveryAdd, int PageNo, int NoOfRecordsPerPage)
        {
            DataSet messageLogDataSet = null;
            try
            {
                Database addedDB = DatabaseFactory.CreateDatabase(strAdminConnection);
                DbCommand cmd = null;
                // Builds a command first, instead of using the one-step ExecuteDataSet found
                // elsewhere, so its timeout can be changed before it runs.
                cmd = addedDB.GetStoredProcCommand("stp_MUViewMessageLogs", strGroupId, strClientId, intMessageCategory, intChannel, intStatus,
                                                  intMessageType, strSender, strSMSGateway, strMessageLike, strDeliveryAdd, PageNo, NoOfRecordsPerPage);
                // Zero removes the command time limit. A slow log query then waits as long as the
                // server takes, rather than failing after the provider's default timeout.
                cmd.CommandTimeout = 0;
                // Returns the whole DataSet, so every result set the procedure emits reaches the
                // caller, not just the first table.
                messageLogDataSet = addedDB.ExecuteDataSet(cmd);
            }
            catch (Exception err)
            {
                ErrorLog.WriteLog("Master.cs", "GetMessageLogs", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);

            }

            return messageLogDataSet;
        }

        /// <summary>
        /// Export form of GetMessageLogs: the same filters without the two paging values, run
        /// against the export procedure. It keeps the unlimited timeout and returns the whole
        /// DataSet.
        /// </summary>
        public static DataSet ExportMessageLogs(string strAdminConnection, string strGroupId, string strClientId, int intMessageCategory, int intChannel, int intStatus,
            int intMessageType, string strSender, string strSMSGateway, string strMessageLike, string strDeliveryAdd)
        {
            DataSet messageLogDataSet = null;
            try
            {
                Database addedDB = DatabaseFactory.CreateDatabase(strAdminConnection);
                DbCommand cmd = null;
                cmd = addedDB.GetStoredProcCommand("stp_MUViewMessageLogs_export", strGroupId, strClientId, intMessageCategory, intChannel, intStatus,
                                                  intMessageType, strSender, strSMSGateway, strMessageLike, strDeliveryAdd);
                cmd.CommandTimeout = 0;
                messageLogDataSet = addedDB.ExecuteDataSet(cmd);
            }
            catch (Exception err)
            {
                ErrorLog.WriteLog("Master.cs", "GetMessageLogs", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);

            }

            return messageLogDataSet;
        }

        /// <summary>
        /// Archived-log counterpart of GetMessageLogs, with from and to date strings placed after
        /// the message type. The dates stay strings, so their format is whatever the procedure
        /// accepts.
        /// </summary>
        public static DataSet GetArchivedMessageLogs(string strAdminConnection, string strGroupId, string strClientId, int intMessageCategory, int intChannel, int intStatus,
                    int intMessageType, string strFromDate, string strToDate, string strSender, string strSMSGateway, string strMessageLike, string strDeliveryAdd, int PageNo, int NoOfRecordsPerPage)
        {
            DataSet messageLogDataSet = null;
            try
            {
                Database addedDB = DatabaseFactory.CreateDatabase(strAdminConnection);
                DbCommand cmd = null;
                cmd = addedDB.GetStoredProcCommand("stp_MUViewArchivedMessageLogs", strGroupId, strClientId, intMessageCategory, intChannel, intStatus,
                                                  intMessageType, strFromDate, strToDate, strSender, strSMSGateway, strMessageLike, strDeliveryAdd, PageNo, NoOfRecordsPerPage);
                cmd.CommandTimeout = 0;
                messageLogDataSet = addedDB.ExecuteDataSet(cmd);
            }
            catch (Exception err)
            {
                ErrorLog.WriteLog("Master.cs", "GetArchivedMessageLogs", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
            }

            return messageLogDataSet;
        }

        /// <summary>
        /// Export form of the archived read: the same filters without paging, with no time limit,
        /// returning every result set.
        /// </summary>
        public static DataSet ExportArchivedMessageLogs(string strAdminConnection, string strGroupId, string strClientId, int intMessageCategory, int intChannel, int intStatus,
                    int intMessageType, string strFromDate, string strToDate, string strSender, string strSMSGateway, string strMessageLike, string strDeliveryAdd)
        {
            DataSet messageLogDataSet = null;
            try
            {
                Database addedDB = DatabaseFactory.CreateDatabase(strAdminConnection);
                DbCommand cmd = null;
                cmd = addedDB.GetStoredProcCommand("stp_MUViewArchivedMessageLogs_Export", strGroupId, strClientId, intMessageCategory, intChannel, intStatus,
                                                  intMessageType, strFromDate, strToDate, strSender, strSMSGateway, strMessageLike, strDeliveryAdd);
                cmd.CommandTimeout = 0;
                messageLogDataSet = addedDB.ExecuteDataSet(cmd);
            }
            catch (Exception err)
            {
                ErrorLog.WriteLog("Master.cs", "ExportArchivedMessageLogs", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
            }

            return messageLogDataSet;
        }

        #endregion

        #region Mapping Configuration
        /// <summary>
        /// Reads user, group, template and channel mappings, filtered by the given values and by
        /// the logged-in user id passed last.
        /// </summary>
        public static DataTable GetUserMCTChannelMapping(string strAdminConnection, int intMappingId, string strGroupId, string strUserId,
            string strMsgCategoryTemplate, int iChannel, int iStatus, string strLoginUserId)
        {
            DataTable eBuzzMCTChannelMapping = null;
            try
            {
                eBuzzMCTChannelMapping = DatabaseFactory.CreateDatabase(strAdminConnection).ExecuteDataSet("stp_MUViewMCTChannelMapping", intMappingId, strGroupId, strUserId,
                    strMsgCategoryTemplate, iChannel, iStatus, strLoginUserId).Tables[0];
            }
            catch (Exception err)
            {

                ErrorLog.WriteLog("Master.cs", "GetUserMCTChannelMapping", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
            }

            return eBuzzMCTChannelMapping;
        }

        /// <summary>
        /// Export form of the mapping read. It uses a command with no time limit and returns the
        /// whole DataSet rather than its first table.
        /// </summary>
        public static DataSet ExportUserMCTChannelMapping(string strAdminConnection, int intMappingId, string strGroupId, string strUserId,
            string strMsgCategoryTemplate, int iChannel, int iStatus, string strLoginUserId)
        {
            DataSet eBuzzMCTChannelMapping = null;
            try
            {
                Database addedDB = DatabaseFactory.CreateDatabase(strAdminConnection);
                DbCommand cmd = null;
                cmd = addedDB.GetStoredProcCommand("stp_MUViewMCTChannelMapping_export", intMappingId, strGroupId, strUserId,
                                                  strMsgCategoryTemplate, iChannel, iStatus, strLoginUserId);
                cmd.CommandTimeout = 0;
                eBuzzMCTChannelMapping = addedDB.ExecuteDataSet(cmd);
            }
            catch (Exception err)
            {

                ErrorLog.WriteLog("Master.cs", "ExportUserMCTChannelMapping", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
            }

            return eBuzzMCTChannelMapping;
        }

        /// <summary>
        /// Saves one mapping, sending strMode with the other values so the procedure acts on it.
        /// strOnlineOption defaults to an empty string when the caller leaves it out.
        /// </summary>
        public static int UpdateUserMCTChannelMapping(string strAdminConnection, int intMappingId, string strUserId, string strGroupId, int intMCTId,
            int intChannelId, string strModifiedBy, string strMode, bool bActive, string strOnlineOption = "")
        {
            int intUpdateErr = 0;
            try
            {
                intUpdateErr = Convert.ToInt32(DatabaseFactory.CreateDatabase(strAdminConnection).ExecuteScalar("stp_MUUpdateMCTChannelMapping", intMappingId,
                    strUserId, strGroupId, intMCTId, intChannelId, strModifiedBy, strMode, bActive, strOnlineOption));
            }
            catch (Exception err)
            {
                ErrorLog.WriteLog("Master.cs", "UpdateScheduleMaster", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
                intUpdateErr = 1;
            }

            return intUpdateErr;
        }

        #endregion

        #region Gateway Settings
        /// <summary>
        /// Reads gateways by id with an active-only flag.
        /// </summary>
        public static DataTable GetGatewayMaster(string strAdminConnection, int intGatewayId, int intActiveOnly)
        {
            DataTable eBuzzGateway = null;
            try
            {
                eBuzzGateway = DatabaseFactory.CreateDatabase(strAdminConnection).ExecuteDataSet("stp_MUViewMasterGateway", intGatewayId, intActiveOnly).Tables[0];
            }
            catch (Exception err)
            {

                ErrorLog.WriteLog("Master.cs", "GetGatewayMaster", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
            }

            return eBuzzGateway;
        }

        /// <summary>
        /// Saves a gateway. Its settings travel as one string, strGatewayParameters, which this
        /// method does not parse.
        /// </summary>
        public static int UpdateGatewayMaster(string strAdminConnection, int intGatewayId, string strGatewayName, string strGatewayDesc, string strGatewayParameters, bool bActive, string strModifiedBy)
        {
            int intUpdateErr = 0;
            try
            {
                intUpdateErr = Convert.ToInt32(DatabaseFactory.CreateDatabase(strAdminConnection).ExecuteScalar("stp_MUUpdateMasterGateway", intGatewayId, strGatewayName, strGatewayDesc, strGatewayParameters, bActive, strModifiedBy));
            }
            catch (Exception err)
            {
                ErrorLog.WriteLog("Master.cs", "UpdateGatewayMaster", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
                intUpdateErr = 1;
            }

            return intUpdateErr;
        }
        #endregion

        #region Channel Gateway Mapping Configuration
        /// <summary>
        /// Reads channel-gateway mappings by mapping id with an active-only flag.
        /// </summary>
        public static DataTable GetChannelGatewayMappingList(string strAdminConnection, int intMappingId, int intActiveOnly)
        {
            DataTable eBuzzChannelGateway = null;
            try
            {
                eBuzzChannelGateway = DatabaseFactory.CreateDatabase(strAdminConnection).ExecuteDataSet("stp_MUViewChannelGatewayMapping", intMappingId, intActiveOnly).Tables[0];
            }
            catch (Exception err)
            {

                ErrorLog.WriteLog("Master.cs", "GetGetChannelGatewayMappingList", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
            }

            return eBuzzChannelGateway;
        }

        /// <summary>
        /// Adds or changes a channel-gateway link as selected by strOperation, and returns the
        /// procedure's scalar.
        /// </summary>
        public static int UpdateChannelGatewayMappingList(string strAdminConnection, int intChannelId, int intGatewayId, bool bActive, string strOperation, string strModifiedBy)
        {
            int intUpdateErr = 0;
            try
            {
                // Values reach the procedure by position in an order that differs from the C#
                // signature: channel, gateway, operation, modified-by, then the active flag.
                // Reordering them here would hand the procedure the wrong values.
                intUpdateErr = Convert.ToInt32(DatabaseFactory.CreateDatabase(strAdminConnection).ExecuteScalar("stp_MUUpdateChannelGatewayMapping", intChannelId, intGatewayId, strOperation, strModifiedBy, bActive));
            }
            catch (Exception err)
            {
                ErrorLog.WriteLog("Master.cs", "UpdateChannelGatewayMappingList", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
                intUpdateErr = 1;
            }

            return intUpdateErr;
        }
        #endregion

        #region Channel Format Template

        /// <summary>
        /// Reads channel format templates. The active-only filter is a bool here, not the int flag
        /// most readers pass.
        /// </summary>
        public static DataTable GetChannelFormatTemplateDetails(string strAdminConnection, int intFormatTemplateId, bool bActiveOnly)
        {
            DataTable eBuzzChannelFormatTemplateDetails = null;
            try
            {
                eBuzzChannelFormatTemplateDetails = DatabaseFactory.CreateDatabase(strAdminConnection).ExecuteDataSet("stp_MUViewMasterChannelTemplate", intFormatTemplateId, bActiveOnly).Tables[0];
            }
            catch (Exception err)
            {

                ErrorLog.WriteLog("Master.cs", "GetChannelFormatTemplateMaster", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
            }

            return eBuzzChannelFormatTemplateDetails;
        }

        /// <summary>
        /// Saves a channel format template whose message format arrives as raw bytes.
        /// </summary>
        public static int UpdateChannelTemplateMaster(string strAdminConnection, int intTemplateId, string strTemplateName, string strTemplateDescription,
            int intChannelId, string strFileName, byte[] btMessageFormat, string strSenderEmail, bool bActive, bool bDefault, string strModifiedBy)
        {
            int intUpdateErr = 0;
            try
            {
                // Position matters here. The default flag goes second, right after the template
                // id, and the sender email goes last, so the procedure's parameters must follow
                // this order rather than the signature's.
                intUpdateErr = Convert.ToInt32(DatabaseFactory.CreateDatabase(strAdminConnection).ExecuteScalar("stp_MUUpdateMasterChannelTemplate", intTemplateId, bDefault,
                    strTemplateName, strTemplateDescription, intChannelId, strFileName, btMessageFormat, bActive, strModifiedBy, strSenderEmail));
            }
            catch (Exception err)
            {
                ErrorLog.WriteLog("Master.cs", "GetChannelFormatTemplateMaster", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
                intUpdateErr = 1;
            }

            return intUpdateErr;
        }
        #endregion

        #region SMS Vendor Mapping Configuration
        /// <summary>
        /// Counts message categories over the connection named by strWAConn. A null scalar converts
        /// to 0, and a logged failure also returns 0, the same value as a real count of zero.
        /// </summary>
        public static int GetMessageCategoryCount(string strWAConn)
        {
            int intMsgCatCount = 0;
            try
            {
                intMsgCatCount = Convert.ToInt32(DatabaseFactory.CreateDatabase(strWAConn).ExecuteScalar("stp_WAGetMsgCatCount"));
            }
            catch (Exception e)
            {
                ErrorLog.WriteLog("Master.cs", "GetMsgCatCount", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, e);
            }
            return intMsgCatCount;
        }
        /// <summary>
        /// Saves the category-vendor mapping, given as an XML string, together with a default
        /// selector.
        /// </summary>
        public static int UpdateMsgCatSMSVendorMapping(string strAdminConnection, string strMsgCatCodeXML, string strDefault)
        {
            int intUpdateErr = 0;
            try
            {
                // strDefault is converted inside the try. "2" becomes 2 and null becomes 0, while
                // text such as "x" throws FormatException, which is logged and returns 1 without
                // the procedure running.
                intUpdateErr = Convert.ToInt32(DatabaseFactory.CreateDatabase(strAdminConnection).ExecuteScalar("stp_MUSetMsgCatVendorMapping", strMsgCatCodeXML, Convert.ToInt32(strDefault)));
            }
            catch (Exception err)
            {
                ErrorLog.WriteLog("Master.cs", "UpdateMsgCatSMSVendorMapping", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
                intUpdateErr = 1;
            }
            return intUpdateErr;
        }

        /// <summary>
        /// Reads the category-vendor mapping for one category code and one vendor string.
        /// </summary>
        public static DataTable GetMessageCategorySMSVendorMapping(string strAdminConnection, string strMsgCatCode, string strSMSVendor)
        {
            DataTable eBuzzMsgCatSMSVendorMapping = null;
            try
            {
                eBuzzMsgCatSMSVendorMapping = DatabaseFactory.CreateDatabase(strAdminConnection).ExecuteDataSet("stp_MUGetMsgCatSMSVendorMapping", strMsgCatCode, strSMSVendor).Tables[0];
            }
            catch (Exception err)
            {

                ErrorLog.WriteLog("Master.cs", "GetMessageCategorySMSVendorMapping", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
            }

            return eBuzzMsgCatSMSVendorMapping;
        }
        #endregion

        #region Update SMS Gateway API Details
        /// <summary>
        /// Updates the parameter string of one gateway. Unlike UpdateGatewayMaster, it sends no
        /// name, description or active flag.
        /// </summary>
        public static int UpdateSMSGatewayAPIDetails(string strAdminConnection, int intGatewayId, string strGatewayParameters, string strModifiedBy)
        {
            int intUpdateErr = 0;
            try
            {
                intUpdateErr = Convert.ToInt32(DatabaseFactory.CreateDatabase(strAdminConnection).ExecuteScalar("stp_MUUpdateSMSGatewayParameters",
                    intGatewayId, strGatewayParameters, strModifiedBy));
            }
            catch (Exception err)
            {
                ErrorLog.WriteLog("Master.cs", "UpdateSMSGatewayAPIDetails", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
                intUpdateErr = 1;
            }

            return intUpdateErr;
        }
        #endregion

        
        /// <summary>
        /// Reads the market timings of one segment, whose id is passed as a long.
        /// </summary>
        public static DataTable GetMarketTimingList(string strAdminConnection, long lMarketSegmentId)
        {
            DataTable eBuzzMarketTimingList = null;
            try
            {
                eBuzzMarketTimingList = DatabaseFactory.CreateDatabase(strAdminConnection).ExecuteDataSet("stp_MUViewMarketTiming", lMarketSegmentId).Tables[0];
            }
            catch (Exception err)
            {
                ErrorLog.WriteLog("Master.cs", "GetMarketTimingList", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
            }

            return eBuzzMarketTimingList;
        }


        /// <summary>
        /// Saves weekday and Saturday times for one segment, after turning each time-of-day string
        /// into a full date-time string.
        /// </summary>
        public static int UpdateMarketTiming(string strAdminConnection, long lMarketSegmentId, 
            string strWeekdayTime, string strSaturdayTime)
        {
            int intUpdateErr = 0;
            try
            {
                Database addedDB = DatabaseFactory.CreateDatabase(strAdminConnection);
                
                // Anchors both times to a fixed date, so the strings carry a date part as well as
                // the clock time. For example, "09:15" becomes "1900-01-01 09:15", and the
                // trailing space in the format string separates the two parts. The times are not
                // checked here, so a malformed time reaches the procedure as text.
                DateTime dtSampleDate = new DateTime(1900, 1, 1);
                // Assigning to the parameters changes only this method's copies; the caller's
                // strings stay as they were.
                strWeekdayTime = dtSampleDate.ToString("yyyy-MM-dd ") + strWeekdayTime;
                strSaturdayTime = dtSampleDate.ToString("yyyy-MM-dd ") + strSaturdayTime;

                intUpdateErr = Convert.ToInt32(addedDB.ExecuteScalar("stp_MUUpdateMarketTiming", lMarketSegmentId,
                    strWeekdayTime, strSaturdayTime));
            }
            catch (Exception err)
            {
                ErrorLog.WriteLog("Master.cs", "UpdateMarketTiming", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
                intUpdateErr = 1;
            }

            return intUpdateErr;
        }

        /// <summary>
        /// Reads scheduler rows by name, status, mode, frequency and channel list, and wraps the
        /// DataSet in a GenericResponse. A failure is logged and thrown again, so callers see an
        /// exception rather than a false status.
        /// </summary>
        public static GenericResponse GetMessageSchedulerMaster(string strAdminConnection, string strSchedulerName, int nSchedulerStatus, int nSchedulerMode, int nSchedulerFrequency, string strSchedulerChannels)
        {
            try
            {
                GenericResponse oResponse = new GenericResponse();
                Database addedDB = DatabaseFactory.CreateDatabase(strAdminConnection);
                oResponse.ResponseDataset = addedDB.ExecuteDataSet("stp_MUGetMessageSchedulerMaster", strSchedulerName, nSchedulerStatus, nSchedulerMode, nSchedulerFrequency, strSchedulerChannels);
                // The status reflects only whether a DataSet object came back. A DataSet whose
                // tables are empty still yields true.
                if (oResponse.ResponseDataset != null)
                {
                    oResponse.ResponseStatus = true;
                }
                else
                {
                    oResponse.ResponseStatus = false;
                }
                
                return oResponse;
            }
            catch (Exception err)
            {
                ErrorLog.WriteLog("Master.cs", "GetMessageSchedulerMaster", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
                throw err;
            }
        }

        /// <summary>
        /// Reads the frequency list, with the same wrapping, status rule and rethrow as
        /// GetMessageSchedulerMaster.
        /// </summary>
        public static GenericResponse GetSchedulerFrequency(string strAdminConnection)
        {
            try
            {
                GenericResponse oResponse = new GenericResponse();
                Database addedDB = DatabaseFactory.CreateDatabase(strAdminConnection);
                oResponse.ResponseDataset = addedDB.ExecuteDataSet("stp_MUGetScheduleFrequencyMaster");
                if (oResponse.ResponseDataset != null)
                {
                    oResponse.ResponseStatus = true;
                }
                else
                {
                    oResponse.ResponseStatus = false;
                }

                return oResponse;
            }
            catch (Exception err)
            {
                ErrorLog.WriteLog("Master.cs", "GetSchedulerFrequency", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
                throw err;
            }
        }

        /// <summary>
        /// Reads the details of one schedule id into a GenericResponse, with the same status rule
        /// and rethrow.
        /// </summary>
        public static GenericResponse GetMessageSchedulerDetails(string strAdminConnection, int nScheduleId)
        {
            try
            {
                GenericResponse oResponse = new GenericResponse();
                Database addedDB = DatabaseFactory.CreateDatabase(strAdminConnection);
                oResponse.ResponseDataset = addedDB.ExecuteDataSet("stp_MUGetMessageSchedulerDetails", nScheduleId);
                if (oResponse.ResponseDataset != null)
                {
                    oResponse.ResponseStatus = true;
                }
                else
                {
                    oResponse.ResponseStatus = false;
                }

                return oResponse;
            }
            catch (Exception err)
            {
                ErrorLog.WriteLog("Master.cs", "GetSchedulerFrequency", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
                throw err;
            }
        }

        /// <summary>
        /// Deletes one schedule and reports the procedure's scalar in ResponseCode.
        /// </summary>
        public static GenericResponse DeleteMessageSchedulerDetails(string strAdminConnection, int nScheduleId)
        {
            try
            {
                GenericResponse oResponse = new GenericResponse();
                Database addedDB = DatabaseFactory.CreateDatabase(strAdminConnection);
                oResponse.ResponseCode = Convert.ToInt32(addedDB.ExecuteScalar("stp_MUDeleteMessageSchedulerDetails", nScheduleId));
                // Only a scalar of exactly 1 counts as success. Values such as 0, 2 or -1 give
                // false, and so does an empty result, whose null scalar converts to 0.
                if (oResponse.ResponseCode == 1)
                {
                    oResponse.ResponseStatus = true;
                }
                else
                {
                    oResponse.ResponseStatus = false;
                }

                return oResponse;
            }
            catch (Exception err)
            {
                ErrorLog.WriteLog("Master.cs", "GetSchedulerFrequency", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
                throw err;
            }
        }

        /// <summary>
        /// Inserts or updates one schedule in a single call, with strAddEdit telling the procedure
        /// which to do, and sends twenty-two values by position. The last three parameters have
        /// defaults, so callers that omit them send an online-message mode of 0, message type 1 and
        /// a null report id.
        /// </summary>
        public static GenericResponse InsertUpdateMessageSchedulerDetails(string strAdminConnection, string strAddEdit, int nSchedulerId, string strSchedulerName, int nSchedulerStatus,
            int nSchedulerFrequency, DateTime dStartDateTime, DateTime dEndDateTime, string strSelectedChannels, string strSMSVendor, int nMode, int nUserStatusId,
            string strSubject, string strMessage, string strContinuousDayTime, string strMsgCatMapped, string strUserCatMapped, string strUserMapped, 
            string strModifiedBy, int iActive, int nOnlineMsgMode = 0, int nMessageType = 1, int? nReportId = null)
        {
            try
            {
                GenericResponse oResponse = new GenericResponse();
                Database addedDB = DatabaseFactory.CreateDatabase(strAdminConnection);
                // iActive is turned into a bool before sending: 0 gives false, and any other
                // value, such as 1 or -1, gives true.
                oResponse.ResponseCode = Convert.ToInt32(addedDB.ExecuteScalar("stp_MUInsertUpdateMessageSchedulerDetails", strAddEdit, nSchedulerId, strSchedulerName, nSchedulerStatus,
                    nSchedulerFrequency, dStartDateTime, dEndDateTime, strSelectedChannels, strSMSVendor, nMode, nUserStatusId, strSubject, strMessage, strContinuousDayTime,
                    strMsgCatMapped, strUserCatMapped, strUserMapped, strModifiedBy, Convert.ToBoolean(iActive), nOnlineMsgMode, nMessageType, nReportId));
                // As in the delete, success means the scalar is exactly 1.
                if (oResponse.ResponseCode == 1)
                {
                    oResponse.ResponseStatus = true;
                }
                else
                {
                    oResponse.ResponseStatus = false;
                }

                return oResponse;
            }
            catch (Exception err)
            {
                ErrorLog.WriteLog("Master.cs", "GetSchedulerFrequency", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
                throw err;
            }
        }

        /// <summary>
        /// Checks whether a schedule name is free and returns a response holding one message looked
        /// up by code. It has no try/catch, so a database error reaches the caller unlogged. It
        /// uses the web admin connection rather than a caller-supplied one.
        /// </summary>
        public static GenericResponse CheckScheduleNameAvailability(string strScheduleName)
        {
            GenericResponse oResponse = new GenericResponse();
            Database addedDB = DatabaseFactory.CreateDatabase(GenericConfigManager.WEBADMIN_CONN_STRING);
            int nCheck = Convert.ToInt32(addedDB.ExecuteScalar("stp_MUCheckScheduleNameAvailability", strScheduleName));
            // A scalar of 1 gives a true status with message WAEB76. Any other value, including 0
            // from an empty result, gives false with WAEB75.
            if (nCheck == 1)
            {
                oResponse.ResponseStatus = true;
                oResponse.Messages.Add(MsgManager.GetMsgCodeValue("WAEB76"));
            }
            else
            {
                oResponse.ResponseStatus = false;
                oResponse.Messages.Add(MsgManager.GetMsgCodeValue("WAEB75"));
            }
            return oResponse;
        }

        /// <summary>
        /// Reads the details of the selected users, given as one string, into a GenericResponse
        /// over the web admin connection. The status rule and the rethrow follow
        /// GetMessageSchedulerMaster.
        /// </summary>
        public static GenericResponse GetUsers(string strSelectedUsers)
        {
            try
            {
                GenericResponse oResponse = new GenericResponse();
                Database addedDB = DatabaseFactory.CreateDatabase(GenericConfigManager.WEBADMIN_CONN_STRING);
                oResponse.ResponseDataset = addedDB.ExecuteDataSet("stp_MUGetSchedulerUserDetails", strSelectedUsers);
                if (oResponse.ResponseDataset != null)
                {
                    oResponse.ResponseStatus = true;
                }
                else
                {
                    oResponse.ResponseStatus = false;
                }

                return oResponse;
            }
            catch (Exception err)
            {
                ErrorLog.WriteLog("Master.cs", "GetSchedulerFrequency", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
                throw err;
            }
        }

        /// <summary>
        /// Deletes one channel format template and reports true once the procedure runs without an
        /// exception.
        /// </summary>
        public static bool DeleteFormatTemplate(int nFormatTemplateID)
        {
            try
            {
                Database addedDB = DatabaseFactory.CreateDatabase(GenericConfigManager.WEBADMIN_CONN_STRING);
                // The affected-row count is ignored, so deleting an id that does not exist still
                // returns true. False comes only from a logged exception.
                addedDB.ExecuteNonQuery("stp_MUDeleteMasterChannelTemplate", nFormatTemplateID);
                return true;
            }
            catch (Exception err)
            {
                ErrorLog.WriteLog("Master.cs", "DeleteFormatTemplate", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
            }

            return false;
        }


        #region Channel Format Template Mapping

        /// <summary>
        /// Reads channel format templates by id with an active-only flag.
        /// </summary>
        public static DataTable GetChannelFormatTemplateMaster(string strAdminConnection, int intChannelFormatTemplateId, int intActiveOnly)
        {
            DataTable eBuzzChannelFormatTemplateMaster = null;
            try
            {
                eBuzzChannelFormatTemplateMaster = DatabaseFactory.CreateDatabase(strAdminConnection).ExecuteDataSet("stp_MUViewChannelFormatTemplateMaster", intChannelFormatTemplateId, intActiveOnly).Tables[0];
            }
            catch (Exception err)
            {

                ErrorLog.WriteLog("Master.cs", "GetChannelFormatTemplateMaster", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
            }

            return eBuzzChannelFormatTemplateMaster;
        }

        /// <summary>
        /// Searches template mappings by group, channel, category and template id. It always runs
        /// on the web admin connection, so the caller chooses no connection.
        /// </summary>
        public static DataTable SearchCategoryTemplateMappings(string strGroupID, int nChannelID, int nMsgCatId, int nChannelFormatTemplateID)
        {
            DataTable eBuzzTemplateMappings = null;
            try
            {
                eBuzzTemplateMappings = DatabaseFactory.CreateDatabase(GenericConfigManager.WEBADMIN_CONN_STRING).ExecuteDataSet("stp_MUGetChannelTemplateFormatMappings", strGroupID, nChannelID, nMsgCatId, nChannelFormatTemplateID).Tables[0];
            }
            catch (Exception err)
            {

                ErrorLog.WriteLog("Master.cs", "SearchCategoryTemplateMappings", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
            }

            return eBuzzTemplateMappings;
        }

        /// <summary>
        /// Points one mapping at a new template. It returns nothing, so the caller gets no result
        /// either way, and a failure shows up only in the error log.
        /// </summary>
        public static void UpdateTemplateMappings(int nTemplateMappingID, int newTemplateID, string sModifiedBy)
        {
            try
            {
                Database addedDB = DatabaseFactory.CreateDatabase(GenericConfigManager.WEBADMIN_CONN_STRING);

                // The row count from ExecuteNonQuery is discarded, so a mapping id that matches
                // nothing also ends without any signal.
                addedDB.ExecuteNonQuery("stp_MUUpdateChannelTemplateFormatMappings", nTemplateMappingID, newTemplateID, sModifiedBy);
            }
            catch (Exception err)
            {
                ErrorLog.WriteLog("Master.cs", "GetChannelFormatTemplateMaster", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
            }
        }
        #endregion

        #region Trade Platform ATO Mappings

        /// <summary>
        /// Reads TPA code mappings over the connection named by
        /// GenericConfigManager.ODIN_CONN_STRING, filtered by segment ids, vendor, mapping status,
        /// status and symbol.
        /// </summary>
        public static DataTable GetTPACodeMappings(int nMapMarketSegmentId, int nMapDervMktSegmentId, string sVendor, int nMappingStatus, int nStatus, string sSymbol)
        {
            DataTable eBuzzTPACodes = null;
            try
            {
                // The vendor is upper-cased before sending, so "abc" reaches the procedure as
                // "ABC". A null sVendor throws NullReferenceException inside the try, which is
                // logged, and the method returns null.
                eBuzzTPACodes = DatabaseFactory.CreateDatabase(GenericConfigManager.ODIN_CONN_STRING).ExecuteDataSet("stp_MUGetTPACodeMapping", nMapMarketSegmentId, nMapDervMktSegmentId, sVendor.ToUpper(), nMappingStatus, nStatus, 
                    sSymbol).Tables[0];
            }
            catch (Exception err)
            {
                ErrorLog.WriteLog("Master.cs", "GetTPACodeMappings", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
            }

            return eBuzzTPACodes;
        }

        /// <summary>
        /// Inserts or updates one code mapping on the same connection, returning nothing and
        /// swallowing failures after logging them. The vendor is sent as given, without the
        /// upper-casing that GetTPACodeMappings applies.
        /// </summary>
        public static void UpdateTPAMappings(string sSegmentName, int nMarketSegmentId, string sSymbol, int nInternalCode, string sVendor, 
            string sVendorCode, int nStatus)
        {
            try
            {
                Database addedDB = DatabaseFactory.CreateDatabase(GenericConfigManager.ODIN_CONN_STRING);

                addedDB.ExecuteNonQuery("stp_MUInsertUpdateTPACodeMapping", sSegmentName, nMarketSegmentId, sSymbol, nInternalCode, sVendor, sVendorCode, nStatus);
            }
            catch (Exception err)
            {
                ErrorLog.WriteLog("Master.cs", "UpdateTPAMappings", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
            }
        }


        #endregion

        /// <summary>
        /// Reads the vendor list on the web admin connection.
        /// </summary>
        public static DataTable GetVendorMaster()
        {
            DataTable eBuzzVendor = null;
            try
            {
                eBuzzVendor = DatabaseFactory.CreateDatabase(GenericConfigManager.WEBADMIN_CONN_STRING).ExecuteDataSet("stp_MUGetVendorMaster").Tables[0];
            }
            catch (Exception err)
            {
                ErrorLog.WriteLog("Master.cs", "GetVendorMaster", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
            }

            return eBuzzVendor;
        }

        /// <summary>
        /// Reads the same procedure as GetMessageCategoryMaster, then keeps only rows whose
        /// bSystemMsgCat is true before the common filter runs.
        /// </summary>
        public static DataTable GetSystemMessageCategories(string strAdminConnection, int intMsgCatId, int intActiveOnly)
        {
            DataTable eBuzzSystemMessageCategories = null;
            try
            {
                eBuzzSystemMessageCategories = DatabaseFactory.CreateDatabase(strAdminConnection).ExecuteDataSet("stp_MUViewMasterMsgCat", intMsgCatId, intActiveOnly).Tables[0];
                // The filter compares the column with True, so rows with false or DBNull in
                // bSystemMsgCat drop out, and ToTable copies the remaining rows into a new table.
                // If the column is missing, setting the filter throws, and the catch returns the
                // unfiltered rows still held in the variable.
                DataView eBuzzMsgCat = eBuzzSystemMessageCategories.DefaultView;
                eBuzzMsgCat.RowFilter = "bSystemMsgCat=True";
                eBuzzSystemMessageCategories = eBuzzMsgCat.ToTable();

                // The common filter runs after the system-category filter. If it throws, the
                // system-only table is returned without the common filter applied.
                eBuzzSystemMessageCategories = eBuzzCommonMethod.GetFilteredMessageCategoryMaster(eBuzzSystemMessageCategories);
            }
            catch (Exception err)
            {
                ErrorLog.WriteLog("Master.cs", "GetMessageCategoryMaster", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
            }

            return eBuzzSystemMessageCategories;
        }

        /// <summary>
        /// Reads the format templates of one channel. The channel id is a string here and is passed
        /// on as such.
        /// </summary>
        public static DataTable GetFormatTemplatesForChannel(string nChannelId, bool bActiveOnly)
        {
            DataTable eBuzzFormatTemplate = null;
            try
            {
                eBuzzFormatTemplate = DatabaseFactory.CreateDatabase(GenericConfigManager.WEBADMIN_CONN_STRING).ExecuteDataSet("stp_MUGetFormatTemplatesForChannel", nChannelId, bActiveOnly).Tables[0];
            }
            catch (Exception e)
            {
                ErrorLog.WriteLog("Master.cs", "GetFormatTemplatesForChannel", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, e);
            }
            return eBuzzFormatTemplate;
        }

        /// <summary>
        /// Reads the configured default sender email. Convert.ToString turns a null or DBNull
        /// scalar into an empty string, which is also the value returned after a logged failure.
        /// </summary>
        public static string GetAdminConfiguredSenderEmail()
        {
            string strSenderEmail = string.Empty;
            try
            {
                strSenderEmail = Convert.ToString(DatabaseFactory.CreateDatabase(GenericConfigManager.WEBADMIN_CONN_STRING).ExecuteScalar("stp_MUGetDefaultAdminConfiguredEmail"));
            }
            catch (Exception err)
            {

                ErrorLog.WriteLog("Master.cs", "SearchCategoryTemplateMappings", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
            }

            return strSenderEmail;
        }

        #region Morning phone call report

        /// <summary>
        /// Reads the recommendation format templates linked to one category template id.
        /// </summary>
        public static DataTable GetRecoFormatTemplatesForMessageCatTemplate(int intMsgCatTemplateId)
        {
            DataTable eBuzzMessageCatTemplateMaster = null;
            try
            {
                eBuzzMessageCatTemplateMaster = DatabaseFactory.CreateDatabase(GenericConfigManager.WEBADMIN_CONN_STRING).
                    ExecuteDataSet("stp_GetRecoFormatTemplates", intMsgCatTemplateId).Tables[0];
            }
            catch (Exception err)
            {

                ErrorLog.WriteLog("Master.cs", "GetMessageCategoryFormatTemplateMaster", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
            }

            return eBuzzMessageCatTemplateMaster;
        }

        /// <summary>
        /// Reads recommendation summary rows for the given format string. FilteredBy defaults to
        /// empty and is always sent as the second value.
        /// </summary>
        public static DataTable GetRecoSummaryForExport(string strmasterRecoFormats, string FilteredBy = "")
        {
            DataTable eBuzzSummaryTemplateMaster = null;
            try
            {
                eBuzzSummaryTemplateMaster = DatabaseFactory.CreateDatabase(GenericConfigManager.WEBADMIN_CONN_STRING).

                    ExecuteDataSet("stp_MUGetRecommendationSummary", strmasterRecoFormats, FilteredBy).Tables[0];
            }
            catch (Exception err)
            {
                ErrorLog.WriteLog("Master.cs", "stp_MUGetRecommendationSummary", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
            }
            return eBuzzSummaryTemplateMaster;
        }

        /// <summary>
        /// Reads recommendation detail rows for the given format string.
        /// </summary>
        public static DataTable GetRecoDetailsForExport(string strmasterRecoFormats)
        {
            DataTable eBuzzRecoDetails = null;
            try
            {
                eBuzzRecoDetails = DatabaseFactory.CreateDatabase(GenericConfigManager.WEBADMIN_CONN_STRING).

                    ExecuteDataSet("stp_MUGetRecommendationDetails", strmasterRecoFormats).Tables[0];
            }
            catch (Exception err)
            {
                ErrorLog.WriteLog("Master.cs", "stp_MUGetRecommendationDetails", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
            }
            return eBuzzRecoDetails;
        }

        #endregion

        #region News Service

        /// <summary>
        /// Reads the news message groups; the procedure takes no arguments.
        /// </summary>
        public static DataTable GetNewsMsgGroupMaster()
        {
            DataTable eMsgGroupMaster = null;
            try
            {
                eMsgGroupMaster = DatabaseFactory.CreateDatabase(GenericConfigManager.WEBADMIN_CONN_STRING).ExecuteDataSet("stp_MUGetNewsGroup").Tables[0];
            }
            catch (Exception err)
            {
                ErrorLog.WriteLog("Master.cs", "GetNewsMsgGroupMaster", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
            }

            return eMsgGroupMaster;
        }

        #endregion

        #region Morning phone call reports Configuration

        /// <summary>
        /// Reads report rows by id. bStatus defaults to -1 when the caller leaves it out, and that
        /// value is passed on like any other.
        /// </summary>
        public static DataTable GetReportMaster(int intReportId, int bStatus = -1)
        {
            DataTable dtReportMaster = null;
            try
            {
                dtReportMaster = DatabaseFactory.CreateDatabase(GenericConfigManager.WEBADMIN_CONN_STRING).
                    ExecuteDataSet("stp_MUGetReportMaster", intReportId, bStatus).Tables[0];
            }
            catch (Exception err)
            {

                ErrorLog.WriteLog("Master.cs", "GetReportMaster", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
            }
            return dtReportMaster;
        }

        /// <summary>
        /// Saves one report row and returns the count that ExecuteNonQuery reports.
        /// </summary>
        public static int SaveReportMaster(int intReportId, string strReportName, int intOperationTypeId, int intReportFor, int intStatus,
         string strMessage, int intDataForLastHrs, string strModifiedBy)
        {
            int retVal = 0;
            try
            {
                Database addedDB = DatabaseFactory.CreateDatabase(GenericConfigManager.WEBADMIN_CONN_STRING);
                // ExecuteNonQuery returns the number of rows affected, or -1 when the server
                // reports no count, for example when the procedure turns row counts off. Zero
                // means the call ran but touched no rows.
                retVal = addedDB.ExecuteNonQuery("stp_MUSaveReportMaster",
                    intReportId, strReportName, intOperationTypeId, intReportFor, intStatus,
                    strMessage, intDataForLastHrs, strModifiedBy);
            }
            catch (Exception err)
            {
                ErrorLog.WriteLog("Master.cs", "SaveReportMaster", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
                // -2 stays apart from both 0 and the -1 that ExecuteNonQuery can return, so a
                // caller can tell a logged exception from a run with no count.
                retVal = -2;
            }
            return retVal;

        }

        /// <summary>
        /// Reads the operation types; the procedure takes no arguments.
        /// </summary>
        public static DataTable GetOperationTypeMaster()
        {
            DataTable dtOperationType = null;
            try
            {
                dtOperationType = DatabaseFactory.CreateDatabase(GenericConfigManager.WEBADMIN_CONN_STRING).ExecuteDataSet("stp_MUGetOperationTypeMaster").Tables[0];
            }
            catch (Exception err)
            {
                ErrorLog.WriteLog("Master.cs", "GetOperationTypeMaster", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
            }

            return dtOperationType;
        }

        #endregion

        #region Square Off Configuration

        /// <summary>
        /// Saves the square-off settings, both sent as strings. The connection name comes last in
        /// this signature, after the two values.
        /// </summary>
        public static int UpdateSquareOffConfiguration(string sSquareOffReal, string sSquareOffInterval, string strAdminConnection)
        {
            int intUpdateErr = 0;
            try
            {
                intUpdateErr = Convert.ToInt32(DatabaseFactory.CreateDatabase(strAdminConnection).ExecuteScalar("stp_MUUpdateSquareOffConfig", sSquareOffReal, sSquareOffInterval));
            }
            catch (Exception err)
            {
                ErrorLog.WriteLog("Master.cs", "UpdateSquareOffConfiguration", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
                intUpdateErr = 1;
            }

            return intUpdateErr;
        }

        /// <summary>
        /// Reads the square-off settings, always from the web admin connection, while the matching
        /// update takes a caller-supplied connection name.
        /// </summary>
        public static DataTable GetSquareOffConfiguration()
        {
            DataTable dtSquareOffConfiguration = null;
            try
            {
                dtSquareOffConfiguration = DatabaseFactory.CreateDatabase(GenericConfigManager.WEBADMIN_CONN_STRING).ExecuteDataSet("stp_MUGetSquareOffConfig").Tables[0];

            }
            catch (Exception err)
            {
                ErrorLog.WriteLog("Master.cs", "GetSquareOffConfiguration", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
            }

            return dtSquareOffConfiguration;
        }

        #endregion

        #region Firebase TopicMaster
        /// <summary>
        /// Reads topics over the web admin connection, with the synced flag fixed at 1, so callers
        /// cannot ask for any other flag value.
        /// </summary>
        public static GenericResponse GetTopicMaster()
        {
            GenericResponse oResponse = new GenericResponse();
            try
            {
                int nSyncedFlag = 1;
                Database myDB = DatabaseFactory.CreateDatabase(GenericConfigManager.WEBADMIN_CONN_STRING);
                oResponse.ResponseDataset = myDB.ExecuteDataSet("stp_WAGetFCMTopicsMaster", nSyncedFlag);
                // The status is set to true as soon as ExecuteDataSet returns, without checking
                // the DataSet. A failure is logged as text and rethrown.
                oResponse.ResponseStatus = true;
                return oResponse;
            }
            catch (Exception ex)
            {
                oResponse.ResponseStatus = false;
                ErrorLog.WriteLog("Master.cs", "GetTopicMaster", ex.ToString());
                throw ex;
            }
        }

        /// <summary>
        /// Saves topic XML under a path built from the root and parent names, with the synced flag
        /// fixed at 1.
        /// </summary>
        public static GenericResponse SaveFCMTopicMasterDetails(string strRootNodeName, string strParentNodeName, string strXMLContent)
        {
            GenericResponse oResponse = new GenericResponse();
            try
            {
                int nSyncedFlag = 1;
                Database myDB = DatabaseFactory.CreateDatabase(GenericConfigManager.WEBADMIN_CONN_STRING);
                // The path joins the two names with a slash: "Root" and "News" give "Root/News". A
                // null root gives "/News", because string concatenation treats null as empty.
                oResponse.ResponseDataset = myDB.ExecuteDataSet("stp_WASaveFCMTopicMaster", strRootNodeName + "/" + strParentNodeName, strXMLContent, nSyncedFlag);
                oResponse.ResponseStatus = true;
                return oResponse;
            }
            catch (Exception ex)
            {
                oResponse.ResponseStatus = false;
                ErrorLog.WriteLog("Master.cs", "SaveFCMTopicMasterDetails", ex.ToString());
                throw ex;
            }
        }

        /// <summary>
        /// Adds one topic with its display name, three flags and synced flag 1, and returns
        /// whatever DataSet the procedure sends back.
        /// </summary>
        public static GenericResponse AddFCMTopicMasterDetails(string strTopicName, string strDispName, int nCompulsionFlag, int nDisplayFlag, int nDefSubscriptionFlag)
        {
            GenericResponse oResponse = new GenericResponse();
            try
            {
                int nSyncedFlag = 1;
                Database myDB = DatabaseFactory.CreateDatabase(GenericConfigManager.WEBADMIN_CONN_STRING);
                oResponse.ResponseDataset = myDB.ExecuteDataSet("stp_WAAddFCMTopic", strTopicName, strDispName, nCompulsionFlag, nDisplayFlag, nDefSubscriptionFlag, nSyncedFlag);
                oResponse.ResponseStatus = true;
                return oResponse;
            }
            catch (Exception ex)
            {
                oResponse.ResponseStatus = false;
                ErrorLog.WriteLog("Master.cs", "AddFCMTopicMasterDetails", ex.ToString());
                throw ex;
            }
        }
        /// <summary>
        /// Reads two topic tables in one call and returns them merged into one.
        /// </summary>
        public static DataTable GetAllFCMTopics()
        {
            DataSet dsResult;
            DataTable dtTopics = null;
            DataTable dtMapTopics = null;
            try
            {
                dsResult = DatabaseFactory.CreateDatabase(GenericConfigManager.WEBADMIN_CONN_STRING).ExecuteDataSet("stp_WAGetFCMTopics");
                dtMapTopics = dsResult.Tables[0];
                // dtMapTopics is set before this line. If the procedure returns only one table,
                // reading Tables[1] throws, the catch logs it, and the first table comes back
                // unmerged; with no tables at all, null comes back.
                dtTopics = dsResult.Tables[1];
                // DataTable.Merge copies the second table's rows into the first. It adds any
                // columns the first lacks and, where a primary key is set, updates matching rows
                // instead of appending them.
                if (dtMapTopics != null)
                    dtMapTopics.Merge(dtTopics);
                else
                    dtMapTopics = dtTopics;
            }
            catch (Exception err)
            {
                ErrorLog.WriteLog("Master.cs", "GetFCMTopics", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
            }
            return dtMapTopics;
        }

        /// <summary>
        /// Removes one topic by number, returning the scalar, or 1 on a logged failure.
        /// </summary>
        public static int DeleteFCMTopicMaster(string strAdminConnection, int intFCMTopicNo)
        {
            int intDeleteErr = 0;
            try
            {
                intDeleteErr = Convert.ToInt32(DatabaseFactory.CreateDatabase(strAdminConnection).ExecuteScalar("stp_WARemoveFCMTopic", intFCMTopicNo));
            }
            catch (Exception err)
            {
                ErrorLog.WriteLog("Master.cs", "DeleteFCMTopicMaster", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
                intDeleteErr = 1;
            }
            return intDeleteErr;
        }
        #endregion

        /// <summary>
        /// Writes a whole table of message rows to one database table in a single bulk operation
        /// rather than through a procedure. Failures, including a null table, are logged and not
        /// thrown.
        /// </summary>
        public static void LogFCMMessagesDB(System.Data.DataTable dtFCMMessages)
        {
            try
            {
                // The bulk copy opens its own connection from this connection string. It always
                // writes to the web admin database, whichever connection other callers use. It is
                // disposed when the try block ends, also when the write throws.
                using System.Data.SqlClient.SqlBulkCopy copy = new System.Data.SqlClient.SqlBulkCopy(System.Configuration.ConfigurationManager.ConnectionStrings[GenericConfigManager.WEBADMIN_CONN_STRING].ConnectionString);
                // The destination name includes its schema.
                copy.DestinationTableName = "dbo.tbl_FCMMessages";
                // Source columns are mapped by ordinal, each shifted up by one: source 0 goes to
                // destination 1, and source 10 to destination 11. Destination column 0 gets no
                // value from the source, and source columns past 10 are not copied. A source with
                // fewer than eleven columns makes WriteToServer throw, which the catch logs.
                copy.ColumnMappings.Add(0, 1);
                copy.ColumnMappings.Add(1, 2);
                copy.ColumnMappings.Add(2, 3);
                copy.ColumnMappings.Add(3, 4);
                copy.ColumnMappings.Add(4, 5);
                copy.ColumnMappings.Add(5, 6);
                copy.ColumnMappings.Add(6, 7);
                copy.ColumnMappings.Add(7, 8);
                copy.ColumnMappings.Add(8, 9);
                copy.ColumnMappings.Add(9, 10);
                copy.ColumnMappings.Add(10, 11);
                // Zero lets the copy run with no time limit.
                copy.BulkCopyTimeout = 0;
                // Rows go to the server in batches of 5000; for example, 12,000 rows are sent as
                // 5000, 5000 and 2000.
                copy.BatchSize = 5000;
                copy.WriteToServer(dtFCMMessages);
                copy.Close();
            }
            catch (Exception err)
            {
                ErrorLog.WriteLog("Master.cs", "LogFCMMessagesDB", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
            }
        }

        #region Configuration Master      
        
        /// <summary>
        /// Reads the order-type mapping of one category code, returning the first table, or null
        /// after logging a failure.
        /// </summary>
        public static DataTable GetMsgCatOrderTypeMapping(string strAdminConnection, string strMsgCatCode)
        {
            DataTable oEbuzzMsgCatOrderTypeMapping = null;
            try
            {
                oEbuzzMsgCatOrderTypeMapping = DatabaseFactory.CreateDatabase(strAdminConnection).ExecuteDataSet("stp_MUViewMsgCatOrderTypeMapping", strMsgCatCode).Tables[0];
            }
            catch (Exception err)
            {
                ErrorLog.WriteLog("Master.cs", "GetMsgCatOrderTypeMapping", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, err);
            }
            return oEbuzzMsgCatOrderTypeMapping;
        }
        #endregion
    }
}
