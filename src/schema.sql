CREATE DATABASE IF NOT EXISTS polinsured;
CREATE USER IF NOT EXISTS 'polinsured'@'localhost' IDENTIFIED BY 'polinsured';
GRANT ALL ON polinsured.* TO 'polinsured'@'localhost';
USE polinsured;
CREATE TABLE IF NOT EXISTS ServiceLog (
  Id INT AUTO_INCREMENT PRIMARY KEY,
  RequestUri TEXT,
  RequestMessage TEXT,
  ResMessage MEDIUMTEXT
);
DELIMITER //
CREATE OR REPLACE PROCEDURE sp_TPA_InsertServiceLog(RequestUri TEXT, RequestMessage TEXT)
BEGIN
  INSERT INTO ServiceLog (RequestUri, RequestMessage) VALUES (RequestUri, RequestMessage);
  SELECT LAST_INSERT_ID();
END//
CREATE OR REPLACE PROCEDURE SP_UpdateLogs(Id INT, ResMessage MEDIUMTEXT)
BEGIN
  UPDATE ServiceLog l SET l.ResMessage = ResMessage WHERE l.Id = Id;
END//
DELIMITER ;
