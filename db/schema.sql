-- The Grade Master database: the lists it reads, the grades it keeps, the audit trail it writes,
-- and the four procedures the page calls. Each procedure takes every parameter the page passes;
-- a flag the page does not call does nothing.
CREATE TABLE tbSpecification (
  SpecID INT AUTO_INCREMENT PRIMARY KEY,
  SpecNm VARCHAR(100) NOT NULL,
  SpecDescription VARCHAR(250));

CREATE TABLE tbTestCategory (
  TestCatId INT AUTO_INCREMENT PRIMARY KEY,
  TestCatNm VARCHAR(100) NOT NULL,
  TestCatDescription VARCHAR(250),
  Quantity INT);

CREATE TABLE tbTestTypeMaster (
  TestTypeID INT AUTO_INCREMENT PRIMARY KEY,
  TestCatID INT NOT NULL REFERENCES tbTestCategory (TestCatId),
  TestTypeNm VARCHAR(100) NOT NULL,
  TestTypeDescription VARCHAR(250),
  Observation VARCHAR(250));

CREATE TABLE tbGradeMaster (
  GradeID INT AUTO_INCREMENT PRIMARY KEY,
  SpecID INT NOT NULL REFERENCES tbSpecification (SpecID),
  TestTypeID INT NOT NULL REFERENCES tbTestTypeMaster (TestTypeID),
  GradeCode VARCHAR(50) NOT NULL,
  GradeDescription VARCHAR(250));

-- The grade parameters that frmRVDetails.aspx, a page of the larger program, keeps: a grade that
-- has any is in use and is not deleted.
CREATE TABLE tbGradeParameter (
  GradeParaID INT AUTO_INCREMENT PRIMARY KEY,
  GradeID INT NOT NULL REFERENCES tbGradeMaster (GradeID),
  ParameterNm VARCHAR(100));

CREATE TABLE tbAuditTrail (
  AuditID INT AUTO_INCREMENT PRIMARY KEY,
  UserId INT,
  AuditDate VARCHAR(20),
  ActionCategory INT,
  RecordId INT,
  Operation VARCHAR(150),
  ActionComment INT,
  Status VARCHAR(50));

DELIMITER //
CREATE PROCEDURE sp_tbSpecification(IN flag INT, IN SpecID INT, IN SpecNm VARCHAR(100),
  IN SpecDescription VARCHAR(250), OUT ResultId VARCHAR(150), OUT OutParaID VARCHAR(150),
  OUT OutParaTable VARCHAR(150))
BEGIN
  IF flag = 2 THEN
    SELECT s.SpecID, s.SpecNm FROM tbSpecification s ORDER BY s.SpecNm;
  END IF;
END //

CREATE PROCEDURE sp_tbTestCategory(IN flag INT, IN TestCatId INT, IN TestCatNm VARCHAR(100),
  IN TestCatDescription VARCHAR(250), IN Quantity INT, OUT ResultId VARCHAR(150),
  OUT OutParaID VARCHAR(150), OUT OutParaTable VARCHAR(150))
BEGIN
  IF flag = 2 THEN
    SELECT c.TestCatId, c.TestCatNm FROM tbTestCategory c ORDER BY c.TestCatNm;
  END IF;
END //

CREATE PROCEDURE sp_tbTestTypeMaster(IN flag INT, IN TestTypeId INT, IN TestCatID INT,
  IN TestTypeNm VARCHAR(100), IN TestTypeDescription VARCHAR(250), IN Observation VARCHAR(250),
  OUT ResultId VARCHAR(150), OUT OutParaID VARCHAR(150), OUT OutParaTable VARCHAR(150))
BEGIN
  IF flag IN (2, 12) THEN
    SELECT t.TestTypeID, t.TestCatID, c.TestCatNm, t.TestTypeNm
      FROM tbTestTypeMaster t JOIN tbTestCategory c ON c.TestCatId = t.TestCatID
     WHERE flag = 2 OR t.TestCatID = TestCatID
     ORDER BY c.TestCatNm, t.TestTypeNm;
  END IF;
END //

CREATE PROCEDURE sp_tbGradeMaster(IN flag INT, IN GradeID INT, IN SpecID INT, IN TestTypeID INT,
  IN GradeCode VARCHAR(50), IN GradeDescription VARCHAR(250), OUT ResultId VARCHAR(150),
  OUT OutParaID VARCHAR(150), OUT OutParaTable VARCHAR(150))
BEGIN
  CASE flag
  WHEN 1 THEN
    IF EXISTS (SELECT 1 FROM tbGradeMaster g WHERE g.GradeCode = GradeCode AND g.SpecID = SpecID
               AND g.TestTypeID = TestTypeID) THEN
      SET ResultId = '2';
    ELSE
      INSERT INTO tbGradeMaster (SpecID, TestTypeID, GradeCode, GradeDescription)
        VALUES (SpecID, TestTypeID, GradeCode, GradeDescription);
      SET ResultId = '1', OutParaID = LAST_INSERT_ID(), OutParaTable = 'Insert tbGradeMaster';
    END IF;
  WHEN 4 THEN
    IF EXISTS (SELECT 1 FROM tbGradeParameter p WHERE p.GradeID = GradeID) THEN
      SET ResultId = '1';
    ELSE
      DELETE FROM tbGradeMaster WHERE tbGradeMaster.GradeID = GradeID;
      SET ResultId = '0', OutParaID = GradeID, OutParaTable = 'Delete tbGradeMaster';
    END IF;
  WHEN 5 THEN
    IF EXISTS (SELECT 1 FROM tbGradeMaster g WHERE g.GradeCode = GradeCode AND g.SpecID = SpecID
               AND g.TestTypeID = TestTypeID AND g.GradeID <> GradeID) THEN
      SET ResultId = '2';
    ELSE
      UPDATE tbGradeMaster g SET g.SpecID = SpecID, g.TestTypeID = TestTypeID,
             g.GradeCode = GradeCode, g.GradeDescription = GradeDescription
       WHERE g.GradeID = GradeID;
      SET ResultId = '1', OutParaID = GradeID, OutParaTable = 'Update tbGradeMaster';
    END IF;
  WHEN 15 THEN
    SELECT DISTINCT c.TestCatId, c.TestCatNm
      FROM tbGradeMaster g JOIN tbTestTypeMaster t ON t.TestTypeID = g.TestTypeID
      JOIN tbTestCategory c ON c.TestCatId = t.TestCatID
     WHERE g.GradeCode = GradeCode AND g.SpecID = SpecID ORDER BY c.TestCatNm;
  WHEN 17 THEN
    SELECT g.GradeCode, g.GradeDescription, g.SpecID FROM tbGradeMaster g
     WHERE g.GradeCode = GradeCode ORDER BY g.GradeID LIMIT 1;
  WHEN 18 THEN
    SELECT t.TestTypeID, t.TestCatID, c.TestCatNm, t.TestTypeNm
      FROM tbTestTypeMaster t JOIN tbTestCategory c ON c.TestCatId = t.TestCatID
     WHERE t.TestCatID = TestTypeID
       AND t.TestTypeID NOT IN (SELECT g.TestTypeID FROM tbGradeMaster g WHERE g.GradeCode = GradeCode)
     ORDER BY t.TestTypeNm;
  ELSE
    -- 2 lists every grade, 3 the one of GradeID.
    SELECT g.GradeID, g.SpecID, s.SpecNm, t.TestCatID, c.TestCatNm, g.TestTypeID, t.TestTypeNm,
           g.GradeCode, g.GradeDescription
      FROM tbGradeMaster g JOIN tbSpecification s ON s.SpecID = g.SpecID
      JOIN tbTestTypeMaster t ON t.TestTypeID = g.TestTypeID
      JOIN tbTestCategory c ON c.TestCatId = t.TestCatID
     WHERE flag = 2 OR (flag = 3 AND g.GradeID = GradeID)
     ORDER BY g.GradeID;
  END CASE;
END //
DELIMITER ;
