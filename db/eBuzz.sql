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

DELIMITER ;
