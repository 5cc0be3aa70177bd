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

DELIMITER ;
