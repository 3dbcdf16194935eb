-- 金蝶K3 account-set catalog for the SQL Server stand-in (catalog KDCatalog).
CREATE TABLE t_ad_kdAccount_gl (
    FAcctID int,
    FAcctNumber varchar(30),
    FAcctName nvarchar(80),
    FDBName varchar(128),
    FDBType varchar(20)
);

INSERT INTO t_ad_kdAccount_gl VALUES (1, '001', '演示公司', 'AIS_DEMO', 'SQLSERVER');
