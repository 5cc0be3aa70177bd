-- The eBuzz database for MariaDB: the tables and the stored procedures that src/Master.cs
-- calls. Readers take an id of 0 for all rows, an active-only flag of 1 for active rows only
-- and an empty text for no filter; writers add a row for an id of 0 and change that row for
-- another id. db/start.sh loads this file into a fresh database.

CREATE TABLE tbl_MasterChannel (
  nChannelId INT AUTO_INCREMENT PRIMARY KEY,
  sChannelName VARCHAR(50) NOT NULL,
  sChannelDesc VARCHAR(200),
  bInBound BOOLEAN,
  bActive BOOLEAN,
  sModifiedBy VARCHAR(50),
  nNoOfThreads INT,
  dtModifiedOn DATETIME DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE tbl_OrderRealDealerConfig (
  sDealerId VARCHAR(50) PRIMARY KEY,
  sDealerStatus VARCHAR(10)
);

CREATE TABLE tbl_MasterMsgCat (
  nMsgCatId INT AUTO_INCREMENT PRIMARY KEY,
  sMsgCatCode VARCHAR(20) NOT NULL,
  sMsgCatDesc VARCHAR(200),
  bSystemMsgCat BOOLEAN,
  bRealTimeResponse BOOLEAN,
  bActive BOOLEAN,
  sModifiedBy VARCHAR(50),
  nTradeMsgType INT,
  nSystemMsgCat INT,
  nMapTo INT
);

CREATE TABLE tbl_MsgCatDealerMapping (sMsgCatCode VARCHAR(20), sDealerId VARCHAR(50));
CREATE TABLE tbl_MsgCatSqOffMapping (sMsgCatCode VARCHAR(20), sSqOffType VARCHAR(50));
CREATE TABLE tbl_MsgCatOrderTypeMapping (sMsgCatCode VARCHAR(20), sOrderType VARCHAR(50));
CREATE TABLE tbl_MsgCatSubType (sMsgCatCode VARCHAR(20), sSubType VARCHAR(50), sSubTypeDesc VARCHAR(200));
CREATE TABLE tbl_TagsMaster (sMsgCatCode VARCHAR(20), sSubType VARCHAR(50), sTagName VARCHAR(50));
CREATE TABLE tbl_RecoSubTypes (sRecoType VARCHAR(50), sRecoGenerationType VARCHAR(50), sSubType VARCHAR(50));

CREATE TABLE tbl_MsgCatTemplate (
  nMsgCatTemplateId INT AUTO_INCREMENT PRIMARY KEY,
  sMsgCatTemplateName VARCHAR(100),
  sMsgCatTemplateDesc VARCHAR(200),
  bActive BOOLEAN,
  sModifiedBy VARCHAR(50)
);

CREATE TABLE tbl_MsgCatTemplateMapping (nMsgCatTemplateId INT, nMsgCatId INT);

CREATE TABLE tbl_MasterMsgCatTemplate (
  nMsgCatTemplateId INT AUTO_INCREMENT PRIMARY KEY,
  sMsgCatTemplateName VARCHAR(100),
  sMsgCatTemplateDesc VARCHAR(200),
  sFormaterText TEXT,
  nMsgCatId INT,
  bActive BOOLEAN,
  sModifiedBy VARCHAR(50),
  bIsMultiple BOOLEAN
);

CREATE TABLE tbl_RecoFormatTemplate (nMsgCatTemplateId INT, sSubType VARCHAR(50), sFormatText TEXT);

CREATE TABLE tbl_MasterSchedule (
  nScheduleId INT AUTO_INCREMENT PRIMARY KEY,
  dtScheduleTime DATETIME,
  nPollInterval INT,
  nMsgCatId INT,
  bActive BOOLEAN,
  sModifiedBy VARCHAR(50)
);

CREATE TABLE tbl_MasterStatus (nStatusId INT PRIMARY KEY, sStatusName VARCHAR(50));
CREATE TABLE tbl_MasterMessageType (nMessageTypeId INT PRIMARY KEY, sMessageTypeName VARCHAR(50));

CREATE TABLE tbl_MessageLog (
  nLogId INT AUTO_INCREMENT PRIMARY KEY,
  sGroupId VARCHAR(50),
  sClientId VARCHAR(50),
  nMsgCatId INT,
  nChannelId INT,
  nStatusId INT,
  nMessageTypeId INT,
  sSender VARCHAR(100),
  sSMSGateway VARCHAR(100),
  sMessage TEXT,
  sDeliveryAdd VARCHAR(200),
  dtLogTime DATETIME DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE tbl_ArchivedMessageLog LIKE tbl_MessageLog;

CREATE TABLE tbl_UserMCTChannelMapping (
  nMappingId INT AUTO_INCREMENT PRIMARY KEY,
  sUserId VARCHAR(50),
  sGroupId VARCHAR(50),
  nMCTId INT,
  nChannelId INT,
  sModifiedBy VARCHAR(50),
  sMode VARCHAR(20),
  bActive BOOLEAN,
  sOnlineOption VARCHAR(50)
);

CREATE TABLE tbl_MasterGateway (
  nGatewayId INT AUTO_INCREMENT PRIMARY KEY,
  sGatewayName VARCHAR(100),
  sGatewayDesc VARCHAR(200),
  sGatewayParameters TEXT,
  bActive BOOLEAN,
  sModifiedBy VARCHAR(50)
);

CREATE TABLE tbl_ChannelGatewayMapping (
  nMappingId INT AUTO_INCREMENT PRIMARY KEY,
  nChannelId INT,
  nGatewayId INT,
  bActive BOOLEAN,
  sModifiedBy VARCHAR(50)
);

CREATE TABLE tbl_MasterChannelTemplate (
  nTemplateId INT AUTO_INCREMENT PRIMARY KEY,
  bDefault BOOLEAN,
  sTemplateName VARCHAR(100),
  sTemplateDesc VARCHAR(200),
  nChannelId INT,
  sFileName VARCHAR(200),
  bMessageFormat LONGBLOB,
  bActive BOOLEAN,
  sModifiedBy VARCHAR(50),
  sSenderEmail VARCHAR(200)
);

CREATE TABLE tbl_ChannelTemplateFormatMapping (
  nTemplateMappingId INT AUTO_INCREMENT PRIMARY KEY,
  sGroupId VARCHAR(50),
  nChannelId INT,
  nMsgCatId INT,
  nTemplateId INT,
  sModifiedBy VARCHAR(50)
);

CREATE TABLE tbl_VendorMaster (nVendorId INT PRIMARY KEY, sVendorName VARCHAR(100), bDefault BOOLEAN);
CREATE TABLE tbl_MsgCatSMSVendorMapping (sMsgCatCode VARCHAR(20) PRIMARY KEY, sSMSVendor VARCHAR(100));
CREATE TABLE tbl_MarketTiming (nMarketSegmentId BIGINT PRIMARY KEY, dtWeekdayTime DATETIME, dtSaturdayTime DATETIME);

CREATE TABLE tbl_MessageScheduler (
  nSchedulerId INT AUTO_INCREMENT PRIMARY KEY,
  sSchedulerName VARCHAR(100),
  nSchedulerStatus INT,
  nSchedulerFrequency INT,
  dtStartDateTime DATETIME,
  dtEndDateTime DATETIME,
  sSMSVendor VARCHAR(100),
  nMode INT,
  nUserStatusId INT,
  sSubject VARCHAR(200),
  sMessage TEXT,
  sContinuousDayTime VARCHAR(200),
  sModifiedBy VARCHAR(50),
  bActive BOOLEAN,
  nOnlineMsgMode INT,
  nMessageType INT,
  nReportId INT
);

-- A scheduler's channels, message categories, user categories and users (sMapType CHANNEL,
-- MSGCAT, USERCAT, USER).
CREATE TABLE tbl_MessageSchedulerMapping (nSchedulerId INT, sMapType VARCHAR(10), sValue VARCHAR(50));

CREATE TABLE tbl_ScheduleFrequency (nFrequencyId INT PRIMARY KEY, sFrequency VARCHAR(50));
CREATE TABLE tbl_Users (sUserId VARCHAR(50) PRIMARY KEY, sUserName VARCHAR(100), sGroupId VARCHAR(50), sEmail VARCHAR(200), sMobile VARCHAR(20));

CREATE TABLE tbl_TPACodeMapping (
  sSegmentName VARCHAR(50),
  nMarketSegmentId INT,
  sSymbol VARCHAR(50),
  nInternalCode INT,
  sVendor VARCHAR(50),
  sVendorCode VARCHAR(50),
  nStatus INT,
  PRIMARY KEY (nMarketSegmentId, nInternalCode, sVendor)
);

CREATE TABLE tbl_RecoId (nId INT AUTO_INCREMENT PRIMARY KEY, sMasterId VARCHAR(50), sRecoId VARCHAR(60));

CREATE TABLE tbl_Recommendation (
  sRecoId VARCHAR(60) PRIMARY KEY,
  sMasterId VARCHAR(50),
  nMsgCatId INT,
  nMktSegId INT,
  nToken INT,
  sSymbol VARCHAR(50),
  sSource VARCHAR(50),
  sMappingId VARCHAR(50),
  sStatus VARCHAR(20),
  sRecoTag VARCHAR(50),
  bPremium BOOLEAN,
  sRecoText TEXT,
  dtRecoDate DATETIME
);

CREATE TABLE tbl_ScripMaster (sSymbol VARCHAR(50), sISIN VARCHAR(20), sScripName VARCHAR(200), nMarketSegmentId INT);
CREATE TABLE tbl_NewsGroup (nGroupId INT PRIMARY KEY, sGroupName VARCHAR(100));

CREATE TABLE tbl_ReportMaster (
  nReportId INT AUTO_INCREMENT PRIMARY KEY,
  sReportName VARCHAR(100),
  nOperationTypeId INT,
  nReportFor INT,
  nStatus INT,
  sMessage TEXT,
  nDataForLastHrs INT,
  sModifiedBy VARCHAR(50)
);

CREATE TABLE tbl_OperationTypeMaster (nOperationTypeId INT PRIMARY KEY, sOperationType VARCHAR(50));
CREATE TABLE tbl_SquareOffConfig (nConfigId INT PRIMARY KEY, sSquareOffReal VARCHAR(20), sSquareOffInterval VARCHAR(20));
CREATE TABLE tbl_FCMTopicMaster (sNodePath VARCHAR(200) PRIMARY KEY, sXMLContent TEXT, nSyncedFlag INT);

CREATE TABLE tbl_FCMTopics (
  nTopicNo INT AUTO_INCREMENT PRIMARY KEY,
  sTopicName VARCHAR(100),
  sDispName VARCHAR(100),
  nCompulsionFlag INT,
  nDisplayFlag INT,
  nDefSubscriptionFlag INT,
  nSyncedFlag INT
);

DELIMITER //

CREATE PROCEDURE stp_MUViewMasterChannel(p_nChannelId INT, p_nActiveOnly INT)
BEGIN
  SELECT * FROM tbl_MasterChannel
  WHERE (p_nChannelId = 0 OR nChannelId = p_nChannelId) AND (p_nActiveOnly <> 1 OR bActive = 1)
  ORDER BY nChannelId;
END//

CREATE PROCEDURE stp_MUUpdateMasterChannel(p_nChannelId INT, p_sChannelName VARCHAR(50), p_sChannelDesc VARCHAR(200),
  p_bInBound BOOLEAN, p_bActive BOOLEAN, p_sModifiedBy VARCHAR(50), p_nNoOfThreads INT)
BEGIN
  IF p_nChannelId = 0 THEN
    INSERT INTO tbl_MasterChannel (sChannelName, sChannelDesc, bInBound, bActive, sModifiedBy, nNoOfThreads)
    VALUES (p_sChannelName, p_sChannelDesc, p_bInBound, p_bActive, p_sModifiedBy, p_nNoOfThreads);
  ELSE
    UPDATE tbl_MasterChannel SET sChannelName = p_sChannelName, sChannelDesc = p_sChannelDesc, bInBound = p_bInBound,
      bActive = p_bActive, sModifiedBy = p_sModifiedBy, nNoOfThreads = p_nNoOfThreads, dtModifiedOn = NOW()
    WHERE nChannelId = p_nChannelId;
  END IF;
  SELECT 0;
END//

-- Sets the order-real status of each dealer in the comma-separated list, then gives every
-- dealer's status.
CREATE PROCEDURE stp_GetOrderReaLDealerConfig(p_sDealerStatus VARCHAR(10), p_sDealerIds TEXT)
BEGIN
  REPLACE INTO tbl_OrderRealDealerConfig (sDealerId, sDealerStatus)
  SELECT j.v, p_sDealerStatus FROM JSON_TABLE(CONCAT('["', REPLACE(p_sDealerIds, ',', '","'), '"]'), '$[*]' COLUMNS (v VARCHAR(50) PATH '$')) j
  WHERE j.v <> '';
  SELECT sDealerId, sDealerStatus FROM tbl_OrderRealDealerConfig ORDER BY sDealerId;
END//

CREATE PROCEDURE stp_MUViewMasterMsgCat(p_nMsgCatId INT, p_nActiveOnly INT)
BEGIN
  SELECT * FROM tbl_MasterMsgCat
  WHERE (p_nMsgCatId = 0 OR nMsgCatId = p_nMsgCatId) AND (p_nActiveOnly <> 1 OR bActive = 1)
  ORDER BY nMsgCatId;
END//

CREATE PROCEDURE stp_MUViewRecoMsgCat(p_nMsgCatId INT, p_nActiveOnly INT, p_nSystemMsgCat INT)
BEGIN
  SELECT * FROM tbl_MasterMsgCat
  WHERE (p_nMsgCatId = 0 OR nMsgCatId = p_nMsgCatId) AND (p_nActiveOnly <> 1 OR bActive = 1) AND nSystemMsgCat = p_nSystemMsgCat
  ORDER BY nMsgCatId;
END//

-- Stores the category and, in place of its earlier ones, its comma-separated dealer ids,
-- square-off types and order types.
CREATE PROCEDURE stp_MUUpdateMasterMsgCat(p_nMsgCatId INT, p_sMsgCatCode VARCHAR(20), p_sMsgCatDesc VARCHAR(200),
  p_bSystemMsgCat BOOLEAN, p_bRealTimeResponse BOOLEAN, p_bActive BOOLEAN, p_sModifiedBy VARCHAR(50), p_nTradeMsgType INT,
  p_sDealerIds TEXT, p_nSystemMsgCat INT, p_nMapTo INT, p_sSqOffTypes TEXT, p_sOrderTypeMapping TEXT)
BEGIN
  IF p_nMsgCatId = 0 THEN
    INSERT INTO tbl_MasterMsgCat (sMsgCatCode, sMsgCatDesc, bSystemMsgCat, bRealTimeResponse, bActive, sModifiedBy, nTradeMsgType, nSystemMsgCat, nMapTo)
    VALUES (p_sMsgCatCode, p_sMsgCatDesc, p_bSystemMsgCat, p_bRealTimeResponse, p_bActive, p_sModifiedBy, p_nTradeMsgType, p_nSystemMsgCat, p_nMapTo);
  ELSE
    UPDATE tbl_MasterMsgCat SET sMsgCatCode = p_sMsgCatCode, sMsgCatDesc = p_sMsgCatDesc, bSystemMsgCat = p_bSystemMsgCat,
      bRealTimeResponse = p_bRealTimeResponse, bActive = p_bActive, sModifiedBy = p_sModifiedBy, nTradeMsgType = p_nTradeMsgType,
      nSystemMsgCat = p_nSystemMsgCat, nMapTo = p_nMapTo
    WHERE nMsgCatId = p_nMsgCatId;
  END IF;
  DELETE FROM tbl_MsgCatDealerMapping WHERE sMsgCatCode = p_sMsgCatCode;
  INSERT INTO tbl_MsgCatDealerMapping (sMsgCatCode, sDealerId)
  SELECT p_sMsgCatCode, j.v FROM JSON_TABLE(CONCAT('["', REPLACE(p_sDealerIds, ',', '","'), '"]'), '$[*]' COLUMNS (v VARCHAR(50) PATH '$')) j WHERE j.v <> '';
  DELETE FROM tbl_MsgCatSqOffMapping WHERE sMsgCatCode = p_sMsgCatCode;
  INSERT INTO tbl_MsgCatSqOffMapping (sMsgCatCode, sSqOffType)
  SELECT p_sMsgCatCode, j.v FROM JSON_TABLE(CONCAT('["', REPLACE(p_sSqOffTypes, ',', '","'), '"]'), '$[*]' COLUMNS (v VARCHAR(50) PATH '$')) j WHERE j.v <> '';
  DELETE FROM tbl_MsgCatOrderTypeMapping WHERE sMsgCatCode = p_sMsgCatCode;
  INSERT INTO tbl_MsgCatOrderTypeMapping (sMsgCatCode, sOrderType)
  SELECT p_sMsgCatCode, j.v FROM JSON_TABLE(CONCAT('["', REPLACE(p_sOrderTypeMapping, ',', '","'), '"]'), '$[*]' COLUMNS (v VARCHAR(50) PATH '$')) j WHERE j.v <> '';
  SELECT 0;
END//

CREATE PROCEDURE stp_MUDeleteMasterMsgCat(p_nMsgCatId INT)
BEGIN
  DELETE FROM tbl_MasterMsgCat WHERE nMsgCatId = p_nMsgCatId;
  SELECT 0;
END//

CREATE PROCEDURE stp_MUViewMsgCatDealerMapping(p_sMsgCatCode VARCHAR(20))
BEGIN
  SELECT sMsgCatCode, sDealerId FROM tbl_MsgCatDealerMapping WHERE sMsgCatCode = p_sMsgCatCode ORDER BY sDealerId;
END//

CREATE PROCEDURE stp_MUViewMsgCatSqOffMapping(p_sMsgCatCode VARCHAR(20))
BEGIN
  SELECT sMsgCatCode, sSqOffType FROM tbl_MsgCatSqOffMapping WHERE sMsgCatCode = p_sMsgCatCode ORDER BY sSqOffType;
END//

CREATE PROCEDURE stp_MUViewMsgCatOrderTypeMapping(p_sMsgCatCode VARCHAR(20))
BEGIN
  SELECT sMsgCatCode, sOrderType FROM tbl_MsgCatOrderTypeMapping WHERE sMsgCatCode = p_sMsgCatCode ORDER BY sOrderType;
END//

CREATE PROCEDURE stp_MUViewMsgCatSubType(p_sMsgCatCode VARCHAR(20))
BEGIN
  SELECT sSubType, sSubTypeDesc FROM tbl_MsgCatSubType WHERE sMsgCatCode = p_sMsgCatCode ORDER BY sSubType;
END//

CREATE PROCEDURE stp_MUGetTagsMaster(p_sMsgCatCode VARCHAR(20), p_sSubType VARCHAR(50))
BEGIN
  SELECT sTagName FROM tbl_TagsMaster
  WHERE sMsgCatCode = p_sMsgCatCode AND (p_sSubType = '' OR sSubType = p_sSubType) ORDER BY sTagName;
END//

CREATE PROCEDURE stp_MUGetSubTypes(p_sRecoType VARCHAR(50), p_sRecoGenerationType VARCHAR(50))
BEGIN
  SELECT sSubType FROM tbl_RecoSubTypes
  WHERE (p_sRecoType = '' OR sRecoType = p_sRecoType) AND (p_sRecoGenerationType = '' OR sRecoGenerationType = p_sRecoGenerationType)
  ORDER BY sSubType;
END//

CREATE PROCEDURE stp_MUViewMsgCatTemplate(p_nMsgCatTemplateId INT, p_nActiveOnly INT)
BEGIN
  SELECT * FROM tbl_MsgCatTemplate
  WHERE (p_nMsgCatTemplateId = 0 OR nMsgCatTemplateId = p_nMsgCatTemplateId) AND (p_nActiveOnly <> 1 OR bActive = 1)
  ORDER BY nMsgCatTemplateId;
END//

CREATE PROCEDURE stp_MUViewMsgCatMapping(p_nMsgCatTemplateId INT)
BEGIN
  SELECT m.nMsgCatId, c.sMsgCatCode, c.sMsgCatDesc FROM tbl_MsgCatTemplateMapping m
  JOIN tbl_MasterMsgCat c ON c.nMsgCatId = m.nMsgCatId
  WHERE m.nMsgCatTemplateId = p_nMsgCatTemplateId ORDER BY m.nMsgCatId;
END//

-- Stores the template and, in place of its earlier ones, its comma-separated category ids.
CREATE PROCEDURE stp_MUUpdateMsgCatTemplate(p_nMsgCatTemplateId INT, p_sMsgCatTemplateName VARCHAR(100),
  p_sMsgCatTemplateDesc VARCHAR(200), p_bActive BOOLEAN, p_sSelectedMsgCategory TEXT, p_sModifiedBy VARCHAR(50))
BEGIN
  IF p_nMsgCatTemplateId = 0 THEN
    INSERT INTO tbl_MsgCatTemplate (sMsgCatTemplateName, sMsgCatTemplateDesc, bActive, sModifiedBy)
    VALUES (p_sMsgCatTemplateName, p_sMsgCatTemplateDesc, p_bActive, p_sModifiedBy);
    SET p_nMsgCatTemplateId = LAST_INSERT_ID();
  ELSE
    UPDATE tbl_MsgCatTemplate SET sMsgCatTemplateName = p_sMsgCatTemplateName, sMsgCatTemplateDesc = p_sMsgCatTemplateDesc,
      bActive = p_bActive, sModifiedBy = p_sModifiedBy
    WHERE nMsgCatTemplateId = p_nMsgCatTemplateId;
  END IF;
  DELETE FROM tbl_MsgCatTemplateMapping WHERE nMsgCatTemplateId = p_nMsgCatTemplateId;
  INSERT INTO tbl_MsgCatTemplateMapping (nMsgCatTemplateId, nMsgCatId)
  SELECT p_nMsgCatTemplateId, j.v FROM JSON_TABLE(CONCAT('[', p_sSelectedMsgCategory, ']'), '$[*]' COLUMNS (v INT PATH '$')) j;
  SELECT 0;
END//

CREATE PROCEDURE stp_MUDeleteMasterMsgCatTemplate(p_nMsgCatTemplateId INT)
BEGIN
  DELETE FROM tbl_MsgCatTemplateMapping WHERE nMsgCatTemplateId = p_nMsgCatTemplateId;
  DELETE FROM tbl_MsgCatTemplate WHERE nMsgCatTemplateId = p_nMsgCatTemplateId;
  SELECT 0;
END//

CREATE PROCEDURE stp_MUViewMasterMsgCatTemplate(p_nMsgCatTemplateId INT, p_nActiveOnly INT)
BEGIN
  SELECT t.*, c.sMsgCatCode FROM tbl_MasterMsgCatTemplate t
  LEFT JOIN tbl_MasterMsgCat c ON c.nMsgCatId = t.nMsgCatId
  WHERE (p_nMsgCatTemplateId = 0 OR t.nMsgCatTemplateId = p_nMsgCatTemplateId) AND (p_nActiveOnly <> 1 OR t.bActive = 1)
  ORDER BY t.nMsgCatTemplateId;
END//

-- Stores the format template and, in place of its earlier ones, the reco formats of
-- p_sRecoFormatXML: <RecoFormats><RecoFormat SubType="...">format text</RecoFormat>...</RecoFormats>.
CREATE PROCEDURE stp_MUUpdateMasterMsgCatTemplate(p_nMsgCatTemplateId INT, p_sMsgCatTemplateName VARCHAR(100),
  p_sMsgCatTemplateDesc VARCHAR(200), p_sFormaterText TEXT, p_nMsgCatId INT, p_bActive BOOLEAN, p_sModifiedBy VARCHAR(50),
  p_bIsMultiple BOOLEAN, p_sRecoFormatXML TEXT)
BEGIN
  DECLARE i INT DEFAULT 1;
  DECLARE n INT DEFAULT ExtractValue(p_sRecoFormatXML, 'count(//RecoFormat)');
  IF p_nMsgCatTemplateId = 0 THEN
    INSERT INTO tbl_MasterMsgCatTemplate (sMsgCatTemplateName, sMsgCatTemplateDesc, sFormaterText, nMsgCatId, bActive, sModifiedBy, bIsMultiple)
    VALUES (p_sMsgCatTemplateName, p_sMsgCatTemplateDesc, p_sFormaterText, p_nMsgCatId, p_bActive, p_sModifiedBy, p_bIsMultiple);
    SET p_nMsgCatTemplateId = LAST_INSERT_ID();
  ELSE
    UPDATE tbl_MasterMsgCatTemplate SET sMsgCatTemplateName = p_sMsgCatTemplateName, sMsgCatTemplateDesc = p_sMsgCatTemplateDesc,
      sFormaterText = p_sFormaterText, nMsgCatId = p_nMsgCatId, bActive = p_bActive, sModifiedBy = p_sModifiedBy, bIsMultiple = p_bIsMultiple
    WHERE nMsgCatTemplateId = p_nMsgCatTemplateId;
  END IF;
  DELETE FROM tbl_RecoFormatTemplate WHERE nMsgCatTemplateId = p_nMsgCatTemplateId;
  WHILE i <= n DO
    INSERT INTO tbl_RecoFormatTemplate (nMsgCatTemplateId, sSubType, sFormatText)
    VALUES (p_nMsgCatTemplateId, ExtractValue(p_sRecoFormatXML, '//RecoFormat[$i]/@SubType'), ExtractValue(p_sRecoFormatXML, '//RecoFormat[$i]'));
    SET i = i + 1;
  END WHILE;
  SELECT 0;
END//

CREATE PROCEDURE stp_GetRecoFormatTemplates(p_nMsgCatTemplateId INT)
BEGIN
  SELECT sSubType, sFormatText FROM tbl_RecoFormatTemplate WHERE nMsgCatTemplateId = p_nMsgCatTemplateId ORDER BY sSubType;
END//

CREATE PROCEDURE stp_MUViewMasterSchedule(p_nScheduleId INT, p_nActiveOnly INT)
BEGIN
  SELECT * FROM tbl_MasterSchedule
  WHERE (p_nScheduleId = 0 OR nScheduleId = p_nScheduleId) AND (p_nActiveOnly <> 1 OR bActive = 1)
  ORDER BY nScheduleId;
END//

CREATE PROCEDURE stp_MUUpdateMasterSchedule(p_nScheduleId INT, p_dtScheduleTime DATETIME, p_nPollInterval INT,
  p_nMsgCatId INT, p_bActive BOOLEAN, p_sModifiedBy VARCHAR(50))
BEGIN
  IF p_nScheduleId = 0 THEN
    INSERT INTO tbl_MasterSchedule (dtScheduleTime, nPollInterval, nMsgCatId, bActive, sModifiedBy)
    VALUES (p_dtScheduleTime, p_nPollInterval, p_nMsgCatId, p_bActive, p_sModifiedBy);
  ELSE
    UPDATE tbl_MasterSchedule SET dtScheduleTime = p_dtScheduleTime, nPollInterval = p_nPollInterval, nMsgCatId = p_nMsgCatId,
      bActive = p_bActive, sModifiedBy = p_sModifiedBy
    WHERE nScheduleId = p_nScheduleId;
  END IF;
  SELECT 0;
END//

CREATE PROCEDURE stp_MUViewMasterStatus()
BEGIN
  SELECT nStatusId, sStatusName FROM tbl_MasterStatus ORDER BY nStatusId;
END//

CREATE PROCEDURE stp_MUViewMasterMessageType()
BEGIN
  SELECT nMessageTypeId, sMessageTypeName FROM tbl_MasterMessageType ORDER BY nMessageTypeId;
END//

-- One page of the matching logs, each row with the count of all matching rows.
CREATE PROCEDURE stp_MUViewMessageLogs(p_sGroupId VARCHAR(50), p_sClientId VARCHAR(50), p_nMsgCatId INT, p_nChannelId INT,
  p_nStatusId INT, p_nMessageTypeId INT, p_sSender VARCHAR(100), p_sSMSGateway VARCHAR(100), p_sMessageLike VARCHAR(200),
  p_sDeliveryAdd VARCHAR(200), p_nPageNo INT, p_nRecordsPerPage INT)
BEGIN
  DECLARE nSkip INT DEFAULT (p_nPageNo - 1) * p_nRecordsPerPage;
  SELECT *, COUNT(*) OVER () AS nTotalRecords FROM tbl_MessageLog
  WHERE (p_sGroupId = '' OR sGroupId = p_sGroupId) AND (p_sClientId = '' OR sClientId = p_sClientId)
    AND (p_nMsgCatId = 0 OR nMsgCatId = p_nMsgCatId) AND (p_nChannelId = 0 OR nChannelId = p_nChannelId)
    AND (p_nStatusId = 0 OR nStatusId = p_nStatusId) AND (p_nMessageTypeId = 0 OR nMessageTypeId = p_nMessageTypeId)
    AND (p_sSender = '' OR sSender = p_sSender) AND (p_sSMSGateway = '' OR sSMSGateway = p_sSMSGateway)
    AND sMessage LIKE CONCAT('%', p_sMessageLike, '%') AND (p_sDeliveryAdd = '' OR sDeliveryAdd = p_sDeliveryAdd)
  ORDER BY nLogId LIMIT nSkip, p_nRecordsPerPage;
END//

CREATE PROCEDURE stp_MUViewMessageLogs_export(p_sGroupId VARCHAR(50), p_sClientId VARCHAR(50), p_nMsgCatId INT, p_nChannelId INT,
  p_nStatusId INT, p_nMessageTypeId INT, p_sSender VARCHAR(100), p_sSMSGateway VARCHAR(100), p_sMessageLike VARCHAR(200),
  p_sDeliveryAdd VARCHAR(200))
BEGIN
  CALL stp_MUViewMessageLogs(p_sGroupId, p_sClientId, p_nMsgCatId, p_nChannelId, p_nStatusId, p_nMessageTypeId, p_sSender,
    p_sSMSGateway, p_sMessageLike, p_sDeliveryAdd, 1, 2147483647);
END//

-- One page of the matching archived logs of the days from p_dtFromDate to p_dtToDate, each row
-- with the count of all matching rows.
CREATE PROCEDURE stp_MUViewArchivedMessageLogs(p_sGroupId VARCHAR(50), p_sClientId VARCHAR(50), p_nMsgCatId INT, p_nChannelId INT,
  p_nStatusId INT, p_nMessageTypeId INT, p_dtFromDate DATE, p_dtToDate DATE, p_sSender VARCHAR(100), p_sSMSGateway VARCHAR(100),
  p_sMessageLike VARCHAR(200), p_sDeliveryAdd VARCHAR(200), p_nPageNo INT, p_nRecordsPerPage INT)
BEGIN
  DECLARE nSkip INT DEFAULT (p_nPageNo - 1) * p_nRecordsPerPage;
  SELECT *, COUNT(*) OVER () AS nTotalRecords FROM tbl_ArchivedMessageLog
  WHERE (p_sGroupId = '' OR sGroupId = p_sGroupId) AND (p_sClientId = '' OR sClientId = p_sClientId)
    AND (p_nMsgCatId = 0 OR nMsgCatId = p_nMsgCatId) AND (p_nChannelId = 0 OR nChannelId = p_nChannelId)
    AND (p_nStatusId = 0 OR nStatusId = p_nStatusId) AND (p_nMessageTypeId = 0 OR nMessageTypeId = p_nMessageTypeId)
    AND DATE(dtLogTime) BETWEEN p_dtFromDate AND p_dtToDate
    AND (p_sSender = '' OR sSender = p_sSender) AND (p_sSMSGateway = '' OR sSMSGateway = p_sSMSGateway)
    AND sMessage LIKE CONCAT('%', p_sMessageLike, '%') AND (p_sDeliveryAdd = '' OR sDeliveryAdd = p_sDeliveryAdd)
  ORDER BY nLogId LIMIT nSkip, p_nRecordsPerPage;
END//

CREATE PROCEDURE stp_MUViewArchivedMessageLogs_Export(p_sGroupId VARCHAR(50), p_sClientId VARCHAR(50), p_nMsgCatId INT, p_nChannelId INT,
  p_nStatusId INT, p_nMessageTypeId INT, p_dtFromDate DATE, p_dtToDate DATE, p_sSender VARCHAR(100), p_sSMSGateway VARCHAR(100),
  p_sMessageLike VARCHAR(200), p_sDeliveryAdd VARCHAR(200))
BEGIN
  CALL stp_MUViewArchivedMessageLogs(p_sGroupId, p_sClientId, p_nMsgCatId, p_nChannelId, p_nStatusId, p_nMessageTypeId,
    p_dtFromDate, p_dtToDate, p_sSender, p_sSMSGateway, p_sMessageLike, p_sDeliveryAdd, 1, 2147483647);
END//

-- p_nStatus: 0 all, 1 active, other inactive; p_sLoginUserId: the mappings that user last changed.
CREATE PROCEDURE stp_MUViewMCTChannelMapping(p_nMappingId INT, p_sGroupId VARCHAR(50), p_sUserId VARCHAR(50),
  p_sMsgCategoryTemplate VARCHAR(100), p_nChannelId INT, p_nStatus INT, p_sLoginUserId VARCHAR(50))
BEGIN
  SELECT m.*, t.sMsgCatTemplateName, c.sChannelName FROM tbl_UserMCTChannelMapping m
  LEFT JOIN tbl_MsgCatTemplate t ON t.nMsgCatTemplateId = m.nMCTId
  LEFT JOIN tbl_MasterChannel c ON c.nChannelId = m.nChannelId
  WHERE (p_nMappingId = 0 OR m.nMappingId = p_nMappingId) AND (p_sGroupId = '' OR m.sGroupId = p_sGroupId)
    AND (p_sUserId = '' OR m.sUserId = p_sUserId) AND (p_sMsgCategoryTemplate = '' OR t.sMsgCatTemplateName = p_sMsgCategoryTemplate)
    AND (p_nChannelId = 0 OR m.nChannelId = p_nChannelId) AND (p_nStatus = 0 OR m.bActive = (p_nStatus = 1))
    AND (p_sLoginUserId = '' OR m.sModifiedBy = p_sLoginUserId)
  ORDER BY m.nMappingId;
END//

CREATE PROCEDURE stp_MUViewMCTChannelMapping_export(p_nMappingId INT, p_sGroupId VARCHAR(50), p_sUserId VARCHAR(50),
  p_sMsgCategoryTemplate VARCHAR(100), p_nChannelId INT, p_nStatus INT, p_sLoginUserId VARCHAR(50))
BEGIN
  CALL stp_MUViewMCTChannelMapping(p_nMappingId, p_sGroupId, p_sUserId, p_sMsgCategoryTemplate, p_nChannelId, p_nStatus, p_sLoginUserId);
END//

CREATE PROCEDURE stp_MUUpdateMCTChannelMapping(p_nMappingId INT, p_sUserId VARCHAR(50), p_sGroupId VARCHAR(50), p_nMCTId INT,
  p_nChannelId INT, p_sModifiedBy VARCHAR(50), p_sMode VARCHAR(20), p_bActive BOOLEAN, p_sOnlineOption VARCHAR(50))
BEGIN
  IF p_nMappingId = 0 THEN
    INSERT INTO tbl_UserMCTChannelMapping (sUserId, sGroupId, nMCTId, nChannelId, sModifiedBy, sMode, bActive, sOnlineOption)
    VALUES (p_sUserId, p_sGroupId, p_nMCTId, p_nChannelId, p_sModifiedBy, p_sMode, p_bActive, p_sOnlineOption);
  ELSE
    UPDATE tbl_UserMCTChannelMapping SET sUserId = p_sUserId, sGroupId = p_sGroupId, nMCTId = p_nMCTId, nChannelId = p_nChannelId,
      sModifiedBy = p_sModifiedBy, sMode = p_sMode, bActive = p_bActive, sOnlineOption = p_sOnlineOption
    WHERE nMappingId = p_nMappingId;
  END IF;
  SELECT 0;
END//

CREATE PROCEDURE stp_MUViewMasterGateway(p_nGatewayId INT, p_nActiveOnly INT)
BEGIN
  SELECT * FROM tbl_MasterGateway
  WHERE (p_nGatewayId = 0 OR nGatewayId = p_nGatewayId) AND (p_nActiveOnly <> 1 OR bActive = 1)
  ORDER BY nGatewayId;
END//

CREATE PROCEDURE stp_MUUpdateMasterGateway(p_nGatewayId INT, p_sGatewayName VARCHAR(100), p_sGatewayDesc VARCHAR(200),
  p_sGatewayParameters TEXT, p_bActive BOOLEAN, p_sModifiedBy VARCHAR(50))
BEGIN
  IF p_nGatewayId = 0 THEN
    INSERT INTO tbl_MasterGateway (sGatewayName, sGatewayDesc, sGatewayParameters, bActive, sModifiedBy)
    VALUES (p_sGatewayName, p_sGatewayDesc, p_sGatewayParameters, p_bActive, p_sModifiedBy);
  ELSE
    UPDATE tbl_MasterGateway SET sGatewayName = p_sGatewayName, sGatewayDesc = p_sGatewayDesc,
      sGatewayParameters = p_sGatewayParameters, bActive = p_bActive, sModifiedBy = p_sModifiedBy
    WHERE nGatewayId = p_nGatewayId;
  END IF;
  SELECT 0;
END//

CREATE PROCEDURE stp_MUUpdateSMSGatewayParameters(p_nGatewayId INT, p_sGatewayParameters TEXT, p_sModifiedBy VARCHAR(50))
BEGIN
  UPDATE tbl_MasterGateway SET sGatewayParameters = p_sGatewayParameters, sModifiedBy = p_sModifiedBy WHERE nGatewayId = p_nGatewayId;
  SELECT 0;
END//

CREATE PROCEDURE stp_MUViewChannelGatewayMapping(p_nMappingId INT, p_nActiveOnly INT)
BEGIN
  SELECT m.*, c.sChannelName, g.sGatewayName FROM tbl_ChannelGatewayMapping m
  LEFT JOIN tbl_MasterChannel c ON c.nChannelId = m.nChannelId
  LEFT JOIN tbl_MasterGateway g ON g.nGatewayId = m.nGatewayId
  WHERE (p_nMappingId = 0 OR m.nMappingId = p_nMappingId) AND (p_nActiveOnly <> 1 OR m.bActive = 1)
  ORDER BY m.nMappingId;
END//

-- p_sOperation: ADD maps the gateway to the channel, DELETE removes that mapping, any other
-- sets its active flag.
CREATE PROCEDURE stp_MUUpdateChannelGatewayMapping(p_nChannelId INT, p_nGatewayId INT, p_sOperation VARCHAR(20),
  p_sModifiedBy VARCHAR(50), p_bActive BOOLEAN)
BEGIN
  IF p_sOperation = 'ADD' THEN
    INSERT INTO tbl_ChannelGatewayMapping (nChannelId, nGatewayId, bActive, sModifiedBy) VALUES (p_nChannelId, p_nGatewayId, p_bActive, p_sModifiedBy);
  ELSEIF p_sOperation = 'DELETE' THEN
    DELETE FROM tbl_ChannelGatewayMapping WHERE nChannelId = p_nChannelId AND nGatewayId = p_nGatewayId;
  ELSE
    UPDATE tbl_ChannelGatewayMapping SET bActive = p_bActive, sModifiedBy = p_sModifiedBy
    WHERE nChannelId = p_nChannelId AND nGatewayId = p_nGatewayId;
  END IF;
  SELECT 0;
END//

CREATE PROCEDURE stp_MUViewMasterChannelTemplate(p_nTemplateId INT, p_bActiveOnly BOOLEAN)
BEGIN
  SELECT * FROM tbl_MasterChannelTemplate
  WHERE (p_nTemplateId = 0 OR nTemplateId = p_nTemplateId) AND (NOT p_bActiveOnly OR bActive = 1)
  ORDER BY nTemplateId;
END//

-- A template made the default stops being its channel's other default.
CREATE PROCEDURE stp_MUUpdateMasterChannelTemplate(p_nTemplateId INT, p_bDefault BOOLEAN, p_sTemplateName VARCHAR(100),
  p_sTemplateDesc VARCHAR(200), p_nChannelId INT, p_sFileName VARCHAR(200), p_bMessageFormat LONGBLOB, p_bActive BOOLEAN,
  p_sModifiedBy VARCHAR(50), p_sSenderEmail VARCHAR(200))
BEGIN
  IF p_nTemplateId = 0 THEN
    INSERT INTO tbl_MasterChannelTemplate (bDefault, sTemplateName, sTemplateDesc, nChannelId, sFileName, bMessageFormat, bActive, sModifiedBy, sSenderEmail)
    VALUES (p_bDefault, p_sTemplateName, p_sTemplateDesc, p_nChannelId, p_sFileName, p_bMessageFormat, p_bActive, p_sModifiedBy, p_sSenderEmail);
    SET p_nTemplateId = LAST_INSERT_ID();
  ELSE
    UPDATE tbl_MasterChannelTemplate SET bDefault = p_bDefault, sTemplateName = p_sTemplateName, sTemplateDesc = p_sTemplateDesc,
      nChannelId = p_nChannelId, sFileName = p_sFileName, bMessageFormat = p_bMessageFormat, bActive = p_bActive,
      sModifiedBy = p_sModifiedBy, sSenderEmail = p_sSenderEmail
    WHERE nTemplateId = p_nTemplateId;
  END IF;
  IF p_bDefault THEN
    UPDATE tbl_MasterChannelTemplate SET bDefault = 0 WHERE nChannelId = p_nChannelId AND nTemplateId <> p_nTemplateId;
  END IF;
  SELECT 0;
END//

CREATE PROCEDURE stp_MUDeleteMasterChannelTemplate(p_nTemplateId INT)
BEGIN
  DELETE FROM tbl_MasterChannelTemplate WHERE nTemplateId = p_nTemplateId;
END//

CREATE PROCEDURE stp_MUGetFormatTemplatesForChannel(p_sChannelId VARCHAR(20), p_bActiveOnly BOOLEAN)
BEGIN
  SELECT nTemplateId, sTemplateName, bDefault FROM tbl_MasterChannelTemplate
  WHERE nChannelId = p_sChannelId AND (NOT p_bActiveOnly OR bActive = 1)
  ORDER BY nTemplateId;
END//

CREATE PROCEDURE stp_MUGetDefaultAdminConfiguredEmail()
BEGIN
  SELECT sSenderEmail FROM tbl_MasterChannelTemplate WHERE bDefault = 1 AND bActive = 1 AND sSenderEmail <> '' ORDER BY nTemplateId LIMIT 1;
END//

CREATE PROCEDURE stp_MUViewChannelFormatTemplateMaster(p_nTemplateId INT, p_nActiveOnly INT)
BEGIN
  CALL stp_MUViewMasterChannelTemplate(p_nTemplateId, p_nActiveOnly = 1);
END//

CREATE PROCEDURE stp_MUGetChannelTemplateFormatMappings(p_sGroupId VARCHAR(50), p_nChannelId INT, p_nMsgCatId INT, p_nTemplateId INT)
BEGIN
  SELECT m.*, c.sMsgCatCode, t.sTemplateName FROM tbl_ChannelTemplateFormatMapping m
  LEFT JOIN tbl_MasterMsgCat c ON c.nMsgCatId = m.nMsgCatId
  LEFT JOIN tbl_MasterChannelTemplate t ON t.nTemplateId = m.nTemplateId
  WHERE (p_sGroupId = '' OR m.sGroupId = p_sGroupId) AND (p_nChannelId = 0 OR m.nChannelId = p_nChannelId)
    AND (p_nMsgCatId = 0 OR m.nMsgCatId = p_nMsgCatId) AND (p_nTemplateId = 0 OR m.nTemplateId = p_nTemplateId)
  ORDER BY m.nTemplateMappingId;
END//

CREATE PROCEDURE stp_MUUpdateChannelTemplateFormatMappings(p_nTemplateMappingId INT, p_nTemplateId INT, p_sModifiedBy VARCHAR(50))
BEGIN
  UPDATE tbl_ChannelTemplateFormatMapping SET nTemplateId = p_nTemplateId, sModifiedBy = p_sModifiedBy
  WHERE nTemplateMappingId = p_nTemplateMappingId;
END//

CREATE PROCEDURE stp_WAGetMsgCatCount()
BEGIN
  SELECT COUNT(*) FROM tbl_MasterMsgCat;
END//

CREATE PROCEDURE stp_MUGetVendorMaster()
BEGIN
  SELECT nVendorId, sVendorName, bDefault FROM tbl_VendorMaster ORDER BY nVendorId;
END//

CREATE PROCEDURE stp_MUGetMsgCatSMSVendorMapping(p_sMsgCatCode VARCHAR(20), p_sSMSVendor VARCHAR(100))
BEGIN
  SELECT sMsgCatCode, sSMSVendor FROM tbl_MsgCatSMSVendorMapping
  WHERE (p_sMsgCatCode = '' OR sMsgCatCode = p_sMsgCatCode) AND (p_sSMSVendor = '' OR sSMSVendor = p_sSMSVendor)
  ORDER BY sMsgCatCode;
END//

-- Maps each category of <MsgCats><MsgCat Code="..." Vendor="..."/>...</MsgCats> to its SMS
-- vendor and makes p_nDefault the default vendor.
CREATE PROCEDURE stp_MUSetMsgCatVendorMapping(p_sMsgCatCodeXML TEXT, p_nDefault INT)
BEGIN
  DECLARE i INT DEFAULT 1;
  DECLARE n INT DEFAULT ExtractValue(p_sMsgCatCodeXML, 'count(//MsgCat)');
  WHILE i <= n DO
    REPLACE INTO tbl_MsgCatSMSVendorMapping (sMsgCatCode, sSMSVendor)
    VALUES (ExtractValue(p_sMsgCatCodeXML, '//MsgCat[$i]/@Code'), ExtractValue(p_sMsgCatCodeXML, '//MsgCat[$i]/@Vendor'));
    SET i = i + 1;
  END WHILE;
  UPDATE tbl_VendorMaster SET bDefault = (nVendorId = p_nDefault);
  SELECT 0;
END//

CREATE PROCEDURE stp_MUViewMarketTiming(p_nMarketSegmentId BIGINT)
BEGIN
  SELECT * FROM tbl_MarketTiming WHERE p_nMarketSegmentId = 0 OR nMarketSegmentId = p_nMarketSegmentId ORDER BY nMarketSegmentId;
END//

CREATE PROCEDURE stp_MUUpdateMarketTiming(p_nMarketSegmentId BIGINT, p_sWeekdayTime VARCHAR(30), p_sSaturdayTime VARCHAR(30))
BEGIN
  REPLACE INTO tbl_MarketTiming (nMarketSegmentId, dtWeekdayTime, dtSaturdayTime) VALUES (p_nMarketSegmentId, p_sWeekdayTime, p_sSaturdayTime);
  SELECT 0;
END//

CREATE PROCEDURE stp_MUGetMessageSchedulerMaster(p_sSchedulerName VARCHAR(100), p_nSchedulerStatus INT, p_nSchedulerMode INT,
  p_nSchedulerFrequency INT, p_sSchedulerChannels TEXT)
BEGIN
  SELECT * FROM tbl_MessageScheduler s
  WHERE sSchedulerName LIKE CONCAT('%', p_sSchedulerName, '%') AND (p_nSchedulerStatus = 0 OR nSchedulerStatus = p_nSchedulerStatus)
    AND (p_nSchedulerMode = 0 OR nMode = p_nSchedulerMode) AND (p_nSchedulerFrequency = 0 OR nSchedulerFrequency = p_nSchedulerFrequency)
    AND (p_sSchedulerChannels = '' OR EXISTS (SELECT 1 FROM tbl_MessageSchedulerMapping m
      WHERE m.nSchedulerId = s.nSchedulerId AND m.sMapType = 'CHANNEL' AND FIND_IN_SET(m.sValue, p_sSchedulerChannels)))
  ORDER BY nSchedulerId;
END//

CREATE PROCEDURE stp_MUGetScheduleFrequencyMaster()
BEGIN
  SELECT nFrequencyId, sFrequency FROM tbl_ScheduleFrequency ORDER BY nFrequencyId;
END//

-- The scheduler, then its mappings.
CREATE PROCEDURE stp_MUGetMessageSchedulerDetails(p_nSchedulerId INT)
BEGIN
  SELECT * FROM tbl_MessageScheduler WHERE nSchedulerId = p_nSchedulerId;
  SELECT sMapType, sValue FROM tbl_MessageSchedulerMapping WHERE nSchedulerId = p_nSchedulerId ORDER BY sMapType, sValue;
END//

-- 1 when the scheduler was there and is deleted.
CREATE PROCEDURE stp_MUDeleteMessageSchedulerDetails(p_nSchedulerId INT)
BEGIN
  DELETE FROM tbl_MessageSchedulerMapping WHERE nSchedulerId = p_nSchedulerId;
  DELETE FROM tbl_MessageScheduler WHERE nSchedulerId = p_nSchedulerId;
  SELECT ROW_COUNT();
END//

-- p_sAddEdit ADD adds a scheduler, any other value edits p_nSchedulerId; the comma-separated
-- channels, message categories, user categories and users replace its earlier mappings.
CREATE PROCEDURE stp_MUInsertUpdateMessageSchedulerDetails(p_sAddEdit VARCHAR(10), p_nSchedulerId INT, p_sSchedulerName VARCHAR(100),
  p_nSchedulerStatus INT, p_nSchedulerFrequency INT, p_dtStartDateTime DATETIME, p_dtEndDateTime DATETIME, p_sSelectedChannels TEXT,
  p_sSMSVendor VARCHAR(100), p_nMode INT, p_nUserStatusId INT, p_sSubject VARCHAR(200), p_sMessage TEXT, p_sContinuousDayTime VARCHAR(200),
  p_sMsgCatMapped TEXT, p_sUserCatMapped TEXT, p_sUserMapped TEXT, p_sModifiedBy VARCHAR(50), p_bActive BOOLEAN,
  p_nOnlineMsgMode INT, p_nMessageType INT, p_nReportId INT)
BEGIN
  IF p_sAddEdit = 'ADD' THEN
    INSERT INTO tbl_MessageScheduler (sSchedulerName, nSchedulerStatus, nSchedulerFrequency, dtStartDateTime, dtEndDateTime, sSMSVendor,
      nMode, nUserStatusId, sSubject, sMessage, sContinuousDayTime, sModifiedBy, bActive, nOnlineMsgMode, nMessageType, nReportId)
    VALUES (p_sSchedulerName, p_nSchedulerStatus, p_nSchedulerFrequency, p_dtStartDateTime, p_dtEndDateTime, p_sSMSVendor,
      p_nMode, p_nUserStatusId, p_sSubject, p_sMessage, p_sContinuousDayTime, p_sModifiedBy, p_bActive, p_nOnlineMsgMode, p_nMessageType, p_nReportId);
    SET p_nSchedulerId = LAST_INSERT_ID();
  ELSE
    UPDATE tbl_MessageScheduler SET sSchedulerName = p_sSchedulerName, nSchedulerStatus = p_nSchedulerStatus,
      nSchedulerFrequency = p_nSchedulerFrequency, dtStartDateTime = p_dtStartDateTime, dtEndDateTime = p_dtEndDateTime,
      sSMSVendor = p_sSMSVendor, nMode = p_nMode, nUserStatusId = p_nUserStatusId, sSubject = p_sSubject, sMessage = p_sMessage,
      sContinuousDayTime = p_sContinuousDayTime, sModifiedBy = p_sModifiedBy, bActive = p_bActive, nOnlineMsgMode = p_nOnlineMsgMode,
      nMessageType = p_nMessageType, nReportId = p_nReportId
    WHERE nSchedulerId = p_nSchedulerId;
  END IF;
  DELETE FROM tbl_MessageSchedulerMapping WHERE nSchedulerId = p_nSchedulerId;
  INSERT INTO tbl_MessageSchedulerMapping (nSchedulerId, sMapType, sValue)
  SELECT p_nSchedulerId, 'CHANNEL', j.v FROM JSON_TABLE(CONCAT('["', REPLACE(p_sSelectedChannels, ',', '","'), '"]'), '$[*]' COLUMNS (v VARCHAR(50) PATH '$')) j WHERE j.v <> ''
  UNION ALL SELECT p_nSchedulerId, 'MSGCAT', j.v FROM JSON_TABLE(CONCAT('["', REPLACE(p_sMsgCatMapped, ',', '","'), '"]'), '$[*]' COLUMNS (v VARCHAR(50) PATH '$')) j WHERE j.v <> ''
  UNION ALL SELECT p_nSchedulerId, 'USERCAT', j.v FROM JSON_TABLE(CONCAT('["', REPLACE(p_sUserCatMapped, ',', '","'), '"]'), '$[*]' COLUMNS (v VARCHAR(50) PATH '$')) j WHERE j.v <> ''
  UNION ALL SELECT p_nSchedulerId, 'USER', j.v FROM JSON_TABLE(CONCAT('["', REPLACE(p_sUserMapped, ',', '","'), '"]'), '$[*]' COLUMNS (v VARCHAR(50) PATH '$')) j WHERE j.v <> '';
  SELECT 1;
END//

-- 1 when no scheduler has the name.
CREATE PROCEDURE stp_MUCheckScheduleNameAvailability(p_sSchedulerName VARCHAR(100))
BEGIN
  SELECT NOT EXISTS (SELECT 1 FROM tbl_MessageScheduler WHERE sSchedulerName = p_sSchedulerName);
END//

CREATE PROCEDURE stp_MUGetSchedulerUserDetails(p_sSelectedUsers TEXT)
BEGIN
  SELECT * FROM tbl_Users WHERE FIND_IN_SET(sUserId, p_sSelectedUsers) ORDER BY sUserId;
END//

-- The vendor's codes in the cash and derivative segments; p_nMappingStatus 0 all, 1 with a
-- vendor code, 2 without; p_sSymbol a symbol prefix.
CREATE PROCEDURE stp_MUGetTPACodeMapping(p_nMapMarketSegmentId INT, p_nMapDervMktSegmentId INT, p_sVendor VARCHAR(50),
  p_nMappingStatus INT, p_nStatus INT, p_sSymbol VARCHAR(50))
BEGIN
  SELECT * FROM tbl_TPACodeMapping
  WHERE (p_nMapMarketSegmentId = 0 OR nMarketSegmentId IN (p_nMapMarketSegmentId, p_nMapDervMktSegmentId)) AND sVendor = p_sVendor
    AND (p_nMappingStatus = 0 OR (sVendorCode <> '') = (p_nMappingStatus = 1)) AND (p_nStatus = 0 OR nStatus = p_nStatus)
    AND sSymbol LIKE CONCAT(p_sSymbol, '%')
  ORDER BY nMarketSegmentId, sSymbol;
END//

CREATE PROCEDURE stp_MUInsertUpdateTPACodeMapping(p_sSegmentName VARCHAR(50), p_nMarketSegmentId INT, p_sSymbol VARCHAR(50),
  p_nInternalCode INT, p_sVendor VARCHAR(50), p_sVendorCode VARCHAR(50), p_nStatus INT)
BEGIN
  REPLACE INTO tbl_TPACodeMapping (sSegmentName, nMarketSegmentId, sSymbol, nInternalCode, sVendor, sVendorCode, nStatus)
  VALUES (p_sSegmentName, p_nMarketSegmentId, p_sSymbol, p_nInternalCode, p_sVendor, p_sVendorCode, p_nStatus);
END//

-- A new recommendation id without a master id ("17"), else the next one under it ("17-1", "17-2").
CREATE PROCEDURE stp_GetNextRecommendation(p_sMasterId VARCHAR(50))
BEGIN
  IF p_sMasterId IS NULL THEN
    INSERT INTO tbl_RecoId (sMasterId) VALUES (NULL);
    UPDATE tbl_RecoId SET sRecoId = nId WHERE nId = LAST_INSERT_ID();
  ELSE
    INSERT INTO tbl_RecoId (sMasterId, sRecoId)
    SELECT p_sMasterId, CONCAT(p_sMasterId, '-', COUNT(*) + 1) FROM tbl_RecoId WHERE sMasterId = p_sMasterId;
  END IF;
  SELECT sRecoId FROM tbl_RecoId WHERE nId = LAST_INSERT_ID();
END//

-- p_sDateFlag 1 keeps the recommendations of the days from p_sFromDate to p_sToDate.
CREATE PROCEDURE stp_MUGetRecoTracker(p_nMsgCatId INT, p_nMktSegId INT, p_nToken INT, p_sDateFlag VARCHAR(10), p_sFromDate VARCHAR(30),
  p_sToDate VARCHAR(30), p_sSource VARCHAR(50), p_sMappingId VARCHAR(50), p_sStatus VARCHAR(20), p_sRecoTag VARCHAR(50))
BEGIN
  SELECT * FROM tbl_Recommendation
  WHERE (p_nMsgCatId = 0 OR nMsgCatId = p_nMsgCatId) AND (p_nMktSegId = 0 OR nMktSegId = p_nMktSegId) AND (p_nToken = 0 OR nToken = p_nToken)
    AND (p_sDateFlag <> '1' OR DATE(dtRecoDate) BETWEEN p_sFromDate AND p_sToDate) AND (p_sSource = '' OR sSource = p_sSource)
    AND (p_sMappingId = '' OR sMappingId = p_sMappingId) AND (p_sStatus = '' OR sStatus = p_sStatus) AND (p_sRecoTag = '' OR sRecoTag = p_sRecoTag)
  ORDER BY dtRecoDate, sRecoId;
END//

-- For each master id of the comma-separated list, the count and last date of its
-- recommendations of status p_sFilteredBy (all when empty).
CREATE PROCEDURE stp_MUGetRecommendationSummary(p_sMasterRecoIds TEXT, p_sFilteredBy VARCHAR(20))
BEGIN
  SELECT sMasterId, COUNT(*) AS nRecoCount, MAX(dtRecoDate) AS dtLastRecoDate FROM tbl_Recommendation
  WHERE FIND_IN_SET(sMasterId, p_sMasterRecoIds) AND (p_sFilteredBy = '' OR sStatus = p_sFilteredBy)
  GROUP BY sMasterId ORDER BY sMasterId;
END//

CREATE PROCEDURE stp_MUGetRecommendationDetails(p_sMasterRecoIds TEXT)
BEGIN
  SELECT * FROM tbl_Recommendation WHERE FIND_IN_SET(sMasterId, p_sMasterRecoIds) ORDER BY sMasterId, sRecoId;
END//

CREATE PROCEDURE stp_MUISINLookUp(p_sSymbol VARCHAR(50))
BEGIN
  SELECT sSymbol, sISIN, sScripName, nMarketSegmentId FROM tbl_ScripMaster WHERE sSymbol LIKE CONCAT(p_sSymbol, '%') ORDER BY sSymbol;
END//

CREATE PROCEDURE stp_MUGetNewsGroup()
BEGIN
  SELECT nGroupId, sGroupName FROM tbl_NewsGroup ORDER BY nGroupId;
END//

-- p_nStatus -1 gives every status.
CREATE PROCEDURE stp_MUGetReportMaster(p_nReportId INT, p_nStatus INT)
BEGIN
  SELECT * FROM tbl_ReportMaster
  WHERE (p_nReportId = 0 OR nReportId = p_nReportId) AND (p_nStatus = -1 OR nStatus = p_nStatus)
  ORDER BY nReportId;
END//

CREATE PROCEDURE stp_MUSaveReportMaster(p_nReportId INT, p_sReportName VARCHAR(100), p_nOperationTypeId INT, p_nReportFor INT,
  p_nStatus INT, p_sMessage TEXT, p_nDataForLastHrs INT, p_sModifiedBy VARCHAR(50))
BEGIN
  IF p_nReportId = 0 THEN
    INSERT INTO tbl_ReportMaster (sReportName, nOperationTypeId, nReportFor, nStatus, sMessage, nDataForLastHrs, sModifiedBy)
    VALUES (p_sReportName, p_nOperationTypeId, p_nReportFor, p_nStatus, p_sMessage, p_nDataForLastHrs, p_sModifiedBy);
  ELSE
    UPDATE tbl_ReportMaster SET sReportName = p_sReportName, nOperationTypeId = p_nOperationTypeId, nReportFor = p_nReportFor,
      nStatus = p_nStatus, sMessage = p_sMessage, nDataForLastHrs = p_nDataForLastHrs, sModifiedBy = p_sModifiedBy
    WHERE nReportId = p_nReportId;
  END IF;
END//

CREATE PROCEDURE stp_MUGetOperationTypeMaster()
BEGIN
  SELECT nOperationTypeId, sOperationType FROM tbl_OperationTypeMaster ORDER BY nOperationTypeId;
END//

CREATE PROCEDURE stp_MUUpdateSquareOffConfig(p_sSquareOffReal VARCHAR(20), p_sSquareOffInterval VARCHAR(20))
BEGIN
  REPLACE INTO tbl_SquareOffConfig (nConfigId, sSquareOffReal, sSquareOffInterval) VALUES (1, p_sSquareOffReal, p_sSquareOffInterval);
  SELECT 0;
END//

CREATE PROCEDURE stp_MUGetSquareOffConfig()
BEGIN
  SELECT sSquareOffReal, sSquareOffInterval FROM tbl_SquareOffConfig;
END//

CREATE PROCEDURE stp_WAGetFCMTopicsMaster(p_nSyncedFlag INT)
BEGIN
  SELECT sNodePath, sXMLContent FROM tbl_FCMTopicMaster WHERE nSyncedFlag = p_nSyncedFlag ORDER BY sNodePath;
END//

CREATE PROCEDURE stp_WASaveFCMTopicMaster(p_sNodePath VARCHAR(200), p_sXMLContent TEXT, p_nSyncedFlag INT)
BEGIN
  REPLACE INTO tbl_FCMTopicMaster (sNodePath, sXMLContent, nSyncedFlag) VALUES (p_sNodePath, p_sXMLContent, p_nSyncedFlag);
  SELECT sNodePath, sXMLContent FROM tbl_FCMTopicMaster WHERE sNodePath = p_sNodePath;
END//

CREATE PROCEDURE stp_WAAddFCMTopic(p_sTopicName VARCHAR(100), p_sDispName VARCHAR(100), p_nCompulsionFlag INT, p_nDisplayFlag INT,
  p_nDefSubscriptionFlag INT, p_nSyncedFlag INT)
BEGIN
  INSERT INTO tbl_FCMTopics (sTopicName, sDispName, nCompulsionFlag, nDisplayFlag, nDefSubscriptionFlag, nSyncedFlag)
  VALUES (p_sTopicName, p_sDispName, p_nCompulsionFlag, p_nDisplayFlag, p_nDefSubscriptionFlag, p_nSyncedFlag);
  SELECT * FROM tbl_FCMTopics WHERE nTopicNo = LAST_INSERT_ID();
END//

-- The topic master's nodes, then the topics.
CREATE PROCEDURE stp_WAGetFCMTopics()
BEGIN
  SELECT sNodePath AS sTopicName, sXMLContent FROM tbl_FCMTopicMaster ORDER BY sNodePath;
  SELECT * FROM tbl_FCMTopics ORDER BY nTopicNo;
END//

CREATE PROCEDURE stp_WARemoveFCMTopic(p_nTopicNo INT)
BEGIN
  DELETE FROM tbl_FCMTopics WHERE nTopicNo = p_nTopicNo;
  SELECT 0;
END//

DELIMITER ;
