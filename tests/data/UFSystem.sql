-- 用友 system catalog UFSystem for the SQL Server stand-in: account set 001 (演示公司), year 2024.
CREATE TABLE UA_Account (cAcc_ID varchar(3), cAcc_Name nvarchar(80), iSysID int);
INSERT INTO UA_Account VALUES ('001', '演示公司', 1);

-- 用友U8 finds the data catalog here; 用友通 builds the name 'UFDATA_' + code + '_' + year.
CREATE TABLE UA_AccountDatabase (cAcc_ID varchar(3), cDatabase varchar(128), iBeginYear int, iEndYear int);
INSERT INTO UA_AccountDatabase VALUES ('001', 'UFDATA_001_2024', 2024, NULL);

CREATE TABLE UA_Period (cAcc_ID varchar(3), iYear int, iId int, dBegin varchar(10), dEnd varchar(10));
INSERT INTO UA_Period VALUES
    ('001', 2024, 1,  '2024-01-01', '2024-01-31'),
    ('001', 2024, 2,  '2024-02-01', '2024-02-29'),
    ('001', 2024, 3,  '2024-03-01', '2024-03-31'),
    ('001', 2024, 4,  '2024-04-01', '2024-04-30'),
    ('001', 2024, 5,  '2024-05-01', '2024-05-31'),
    ('001', 2024, 6,  '2024-06-01', '2024-06-30'),
    ('001', 2024, 7,  '2024-07-01', '2024-07-31'),
    ('001', 2024, 8,  '2024-08-01', '2024-08-31'),
    ('001', 2024, 9,  '2024-09-01', '2024-09-30'),
    ('001', 2024, 10, '2024-10-01', '2024-10-31'),
    ('001', 2024, 11, '2024-11-01', '2024-11-30'),
    ('001', 2024, 12, '2024-12-01', '2024-12-31');
