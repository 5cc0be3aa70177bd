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

DELIMITER ;
