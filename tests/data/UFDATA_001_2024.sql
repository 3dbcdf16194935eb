-- 用友 account set 001 (演示公司), data catalog UFDATA_001_2024, for the SQL Server stand-in.
-- Year 2024, periods 1-3. MB/ME are amounts in the direction cBeginD_C/cEndD_C (借, 贷, 平 when zero).
-- Figures a test can check: tests/data/README.md.

-- bProperty 1 debit, 0 credit; b* flags mark the sub-ledger classes an account keeps.
CREATE TABLE Code (
    iYear int, cCode varchar(40), cCode_Name nvarchar(80), iGrade int, bEnd bit, bProperty bit,
    bPerson bit, bCus bit, bSup bit, bDept bit, bItem bit, cAss_Item varchar(10)
);
INSERT INTO Code VALUES
    (2024, '1001',     '库存现金',     1, 1, 1, 0, 0, 0, 0, 0, NULL),
    (2024, '1002',     '银行存款',     1, 0, 1, 0, 0, 0, 0, 0, NULL),
    (2024, '100201',   '工商银行',     2, 0, 1, 0, 0, 0, 0, 0, NULL),
    (2024, '10020101', '基本户',       3, 1, 1, 0, 0, 0, 0, 0, NULL),
    (2024, '10020102', '一般户',       3, 1, 1, 0, 0, 0, 0, 0, NULL),
    (2024, '1122',     '应收账款',     1, 1, 1, 0, 1, 0, 1, 0, NULL),
    (2024, '2202',     '应付账款',     1, 1, 0, 0, 0, 0, 0, 0, NULL),
    (2024, '4001',     '实收资本',     1, 1, 0, 0, 0, 0, 0, 0, NULL),
    (2024, '6001',     '主营业务收入', 1, 1, 0, 0, 0, 0, 0, 0, NULL),
    (2024, '6602',     '管理费用',     1, 1, 1, 0, 0, 0, 1, 1, '00');

CREATE TABLE GL_accsum (
    iYear int, cCode varchar(40), cExch_Name nvarchar(20), iPeriod int,
    cBeginD_C nvarchar(2), MB decimal(19,2), MD decimal(19,2), MC decimal(19,2),
    cEndD_C nvarchar(2), ME decimal(19,2),
    MB_F decimal(19,2) DEFAULT 0, MD_F decimal(19,2) DEFAULT 0, MC_F decimal(19,2) DEFAULT 0, ME_F decimal(19,2) DEFAULT 0
);
INSERT INTO GL_accsum (iYear, cCode, iPeriod, cBeginD_C, MB, MD, MC, cEndD_C, ME) VALUES
    (2024, '1001',     1, '借',   5000,  2000,  1000, '借',   6000),
    (2024, '1001',     2, '借',   6000,     0,   500, '借',   5500),
    (2024, '1001',     3, '借',   5500,  1500, 800.5, '借', 6199.5),
    (2024, '1002',     1, '借', 120000,  8000,  4000, '借', 124000),
    (2024, '1002',     2, '借', 124000,  5000,  3000, '借', 126000),
    (2024, '1002',     3, '借', 126000, 15000,  6500, '借', 134500),
    (2024, '100201',   1, '借', 120000,  8000,  4000, '借', 124000),
    (2024, '100201',   2, '借', 124000,  5000,  3000, '借', 126000),
    (2024, '100201',   3, '借', 126000, 15000,  6500, '借', 134500),
    (2024, '10020101', 1, '借', 100000,  8000,  4000, '借', 104000),
    (2024, '10020101', 2, '借', 104000,  5000,     0, '借', 109000),
    (2024, '10020101', 3, '借', 109000, 12000,  6500, '借', 114500),
    (2024, '10020102', 1, '借',  20000,     0,     0, '借',  20000),
    (2024, '10020102', 2, '借',  20000,     0,  3000, '借',  17000),
    (2024, '10020102', 3, '借',  17000,  3000,     0, '借',  20000),
    (2024, '1122',     1, '借',  30000, 10000,  8000, '借',  32000),
    (2024, '1122',     2, '借',  32000,  4000,  5000, '借',  31000),
    (2024, '1122',     3, '借',  31000, 11000, 15000, '借',  27000),
    (2024, '2202',     1, '贷',  15000,  2000,     0, '贷',  13000),
    (2024, '2202',     2, '贷',  13000,  3000,  4000, '贷',  14000),
    (2024, '2202',     3, '贷',  14000,  5000,  2500, '贷',  11500),
    (2024, '4001',     1, '贷', 140000,     0,     0, '贷', 140000),
    (2024, '4001',     2, '贷', 140000,     0,     0, '贷', 140000),
    (2024, '4001',     3, '贷', 140000,     0,     0, '贷', 140000),
    (2024, '6001',     1, '平',      0,     0, 10000, '贷',  10000),
    (2024, '6001',     2, '贷',  10000,     0,  4000, '贷',  14000),
    (2024, '6001',     3, '贷',  14000,     0, 11000, '贷',  25000),
    (2024, '6602',     1, '平',      0,  1000,     0, '借',   1000),
    (2024, '6602',     2, '借',   1000,  4500,     0, '借',   5500),
    (2024, '6602',     3, '借',   5500, 3300.5,    0, '借', 8800.5);

CREATE TABLE GL_accass (
    iYear int, cCode varchar(40), cExch_Name nvarchar(20), iPeriod int,
    cPerson_ID varchar(20), cCus_ID varchar(20), cSup_ID varchar(20), cDept_ID varchar(12),
    cItem_ID varchar(20), cItem_Class varchar(10),
    cBeginD_C nvarchar(2), MB decimal(19,2), MD decimal(19,2), MC decimal(19,2),
    cEndD_C nvarchar(2), ME decimal(19,2),
    MB_F decimal(19,2) DEFAULT 0, MD_F decimal(19,2) DEFAULT 0, MC_F decimal(19,2) DEFAULT 0, ME_F decimal(19,2) DEFAULT 0
);
INSERT INTO GL_accass (iYear, cCode, iPeriod, cCus_ID, cDept_ID, cItem_ID, cItem_Class,
    cBeginD_C, MB, MD, MC, cEndD_C, ME) VALUES
    (2024, '1122', 1, '001', '0101', NULL, NULL, '借', 18000, 10000,  8000, '借', 20000),
    (2024, '1122', 2, '001', '0101', NULL, NULL, '借', 20000,     0,  5000, '借', 15000),
    (2024, '1122', 3, '001', '0101', NULL, NULL, '借', 15000,  6000, 12000, '借',  9000),
    (2024, '1122', 1, '002', '02',   NULL, NULL, '借', 12000,     0,     0, '借', 12000),
    (2024, '1122', 2, '002', '02',   NULL, NULL, '借', 12000,  4000,     0, '借', 16000),
    (2024, '1122', 3, '002', '02',   NULL, NULL, '借', 16000,  5000,  3000, '借', 18000),
    (2024, '6602', 1, NULL,  '0101', '01', '00', '平',     0,   600,     0, '借',   600),
    (2024, '6602', 2, NULL,  '0101', '01', '00', '借',   600,   500,     0, '借',  1100),
    (2024, '6602', 3, NULL,  '0101', '01', '00', '借',  1100, 800.5,     0, '借', 1900.5),
    (2024, '6602', 1, NULL,  '02',   '02', '00', '平',     0,   400,     0, '借',   400),
    (2024, '6602', 2, NULL,  '02',   '02', '00', '借',   400,  4000,     0, '借',  4400),
    (2024, '6602', 3, NULL,  '02',   '02', '00', '借',  4400,  2500,     0, '借',  6900);

-- iBook 1 posted: voucher 15 (in GL_accsum); voucher 16 is not posted.
CREATE TABLE GL_accvouch (
    iYear int, iPeriod int, ino_id int, inid int, iBook int, cCode varchar(40), cExch_Name nvarchar(20),
    MD decimal(19,2), MC decimal(19,2), MD_F decimal(19,2) DEFAULT 0, MC_F decimal(19,2) DEFAULT 0,
    cPerson_ID varchar(20), cCus_ID varchar(20), cSup_ID varchar(20), cDept_ID varchar(12),
    cItem_ID varchar(20), cItem_Class varchar(10), cDigest nvarchar(120), dbill_date varchar(10)
);
INSERT INTO GL_accvouch (iYear, iPeriod, ino_id, inid, iBook, cCode, MD, MC, cCus_ID, cDept_ID, cDigest, dbill_date) VALUES
    (2024, 3, 15, 1, 1, '1001',     1500,    0, NULL,  NULL,   '提现',         '2024-03-20'),
    (2024, 3, 15, 2, 1, '10020101',    0, 1500, NULL,  NULL,   '提现',         '2024-03-20'),
    (2024, 3, 16, 1, 0, '1001',      500,    0, NULL,  NULL,   '销售收现',     '2024-03-31'),
    (2024, 3, 16, 2, 0, '1122',     2000,    0, '001', '0101', '销售给甲公司', '2024-03-31'),
    (2024, 3, 16, 3, 0, '6001',        0, 2500, NULL,  NULL,   '销售收入',     '2024-03-31');

CREATE TABLE Person (cPersonCode varchar(20), cPersonName nvarchar(40), cDepCode varchar(12));
INSERT INTO Person VALUES ('001', '张三', '0101');

CREATE TABLE Customer (cCusCode varchar(20), cCusName nvarchar(98), cCusAbbName nvarchar(60));
INSERT INTO Customer VALUES ('001', '甲公司', '甲'), ('002', '乙公司', '乙');

CREATE TABLE Vendor (cVenCode varchar(20), cVenName nvarchar(98));
INSERT INTO Vendor VALUES ('001', '丙供应商');

CREATE TABLE Department (cDepCode varchar(12), cDepName nvarchar(40), iDepGrade int, bDepEnd bit);
INSERT INTO Department VALUES ('01', '销售部', 1, 0), ('0101', '销售一部', 2, 1), ('02', '管理部', 1, 1);

-- Class 98 (cash-flow items) is left out of the builder's class lists.
CREATE TABLE FItem (cItem_Class varchar(10), cItem_Name nvarchar(40));
INSERT INTO FItem VALUES ('00', '研发项目'), ('98', '现金流量项目');

CREATE TABLE FItemSS00 (cItemCode varchar(20), cItemName nvarchar(60));
INSERT INTO FItemSS00 VALUES ('01', '新产品研发'), ('02', '工艺改进');

CREATE TABLE ForeignCurrency (cExch_Name nvarchar(20), cExch_Code varchar(8));
INSERT INTO ForeignCurrency VALUES ('美元', 'USD');
