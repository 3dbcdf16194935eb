-- 金蝶K3 account set 001 (演示公司), data catalog AIS_DEMO, for the SQL Server stand-in.
-- Year 2024, periods 1-3. Balances are debit-positive (credit balances negative), as K3 keeps them.
-- Figures a test can check: tests/data/README.md.

CREATE TABLE T_Account (
    FAccountID int, FNumber varchar(40), FName nvarchar(80), FFullName nvarchar(255),
    FLevel int, FDetail int, FParentID int, FDC int, FDetailID int
);
-- FDC 1 debit, -1 credit; FDetailID 10 = the 客户 x 部门 template below.
INSERT INTO T_Account VALUES
    (1,  '1001',       '库存现金',     '库存现金',               1, 1, 0, 1,  0),
    (2,  '1002',       '银行存款',     '银行存款',               1, 0, 0, 1,  0),
    (3,  '1002.01',    '工商银行',     '银行存款_工商银行',      2, 0, 2, 1,  0),
    (4,  '1002.01.01', '基本户',       '银行存款_工商银行_基本户', 3, 1, 3, 1,  0),
    (5,  '1002.01.02', '一般户',       '银行存款_工商银行_一般户', 3, 1, 3, 1,  0),
    (6,  '1122',       '应收账款',     '应收账款',               1, 1, 0, 1,  10),
    (7,  '2202',       '应付账款',     '应付账款',               1, 1, 0, -1, 0),
    (8,  '4001',       '实收资本',     '实收资本',               1, 1, 0, -1, 0),
    (9,  '6001',       '主营业务收入', '主营业务收入',           1, 1, 0, -1, 0),
    (10, '6602',       '管理费用',     '管理费用',               1, 1, 0, 1,  0);

CREATE TABLE T_ItemClass (FItemClassID int, FNumber varchar(20), FName nvarchar(80));
INSERT INTO T_ItemClass VALUES (1, '001', '客户'), (2, '002', '部门');

CREATE TABLE T_Item (
    FItemID int, FItemClassID int, FNumber varchar(40), FName nvarchar(80), FFullName nvarchar(255),
    FParentID int, FLevel int, FDetail int
);
INSERT INTO T_Item VALUES
    (101, 1, '01',     '华东区', '华东区',        0,   1, 0),
    (102, 1, '01.001', '甲公司', '华东区_甲公司', 101, 2, 1),
    (103, 1, '01.002', '乙公司', '华东区_乙公司', 101, 2, 1),
    (201, 2, '01',     '销售部', '销售部',        0,   1, 1),
    (202, 2, '02',     '管理部', '管理部',        0,   1, 1);

-- F<FItemClassID> holds the item of that class; -1 in an account's template row.
CREATE TABLE T_ItemDetail (FDetailID int, FDetailCount int, F1 int, F2 int);
INSERT INTO T_ItemDetail VALUES (1, 2, 102, 201), (2, 2, 103, 202), (10, 2, -1, -1);

CREATE TABLE T_ItemDetailV (FDetailID int, FItemClassID int, FItemID int);
INSERT INTO T_ItemDetailV VALUES (1, 1, 102), (1, 2, 201), (2, 1, 103), (2, 2, 202), (10, 1, -1), (10, 2, -1);

-- FCurrencyID 0 ('*') holds the totals in base currency; its name '*' shows as 本位币.
CREATE TABLE T_Currency (FCurrencyID int, FNumber varchar(10), FName nvarchar(40));
INSERT INTO T_Currency VALUES (0, '*', '*'), (1, 'RMB', '人民币'), (2, 'USD', '美元');

CREATE TABLE T_Balance (
    FYear int, FPeriod int, FAccountID int, FDetailID int, FCurrencyID int,
    FBeginBalance decimal(19,2), FDebit decimal(19,2), FCredit decimal(19,2),
    FYtdDebit decimal(19,2), FYtdCredit decimal(19,2), FEndBalance decimal(19,2),
    FBeginBalanceFor decimal(19,2), FDebitFor decimal(19,2), FCreditFor decimal(19,2),
    FYtdDebitFor decimal(19,2), FYtdCreditFor decimal(19,2), FEndBalanceFor decimal(19,2)
);
-- RMB rows: year, period, account, detail, currency, begin, debit, credit, ytd debit, ytd credit, end.
INSERT INTO T_Balance (FYear, FPeriod, FAccountID, FDetailID, FCurrencyID,
    FBeginBalance, FDebit, FCredit, FYtdDebit, FYtdCredit, FEndBalance) VALUES
    (2024, 1, 1, 0, 1,    5000,  2000,  1000,  2000,  1000,    6000),
    (2024, 2, 1, 0, 1,    6000,     0,   500,  2000,  1500,    5500),
    (2024, 3, 1, 0, 1,    5500,  1500, 800.5,  3500, 2300.5, 6199.5),
    (2024, 1, 2, 0, 1,  120000,  8000,  4000,  8000,  4000,  124000),
    (2024, 2, 2, 0, 1,  124000,  5000,  3000, 13000,  7000,  126000),
    (2024, 3, 2, 0, 1,  126000, 15000,  6500, 28000, 13500,  134500),
    (2024, 1, 3, 0, 1,  120000,  8000,  4000,  8000,  4000,  124000),
    (2024, 2, 3, 0, 1,  124000,  5000,  3000, 13000,  7000,  126000),
    (2024, 3, 3, 0, 1,  126000, 15000,  6500, 28000, 13500,  134500),
    (2024, 1, 4, 0, 1,  100000,  8000,  4000,  8000,  4000,  104000),
    (2024, 2, 4, 0, 1,  104000,  5000,     0, 13000,  4000,  109000),
    (2024, 3, 4, 0, 1,  109000, 12000,  6500, 25000, 10500,  114500),
    (2024, 1, 5, 0, 1,   20000,     0,     0,     0,     0,   20000),
    (2024, 2, 5, 0, 1,   20000,     0,  3000,     0,  3000,   17000),
    (2024, 3, 5, 0, 1,   17000,  3000,     0,  3000,  3000,   20000),
    (2024, 1, 6, 0, 1,   30000, 10000,  8000, 10000,  8000,   32000),
    (2024, 2, 6, 0, 1,   32000,  4000,  5000, 14000, 13000,   31000),
    (2024, 3, 6, 0, 1,   31000, 11000, 15000, 25000, 28000,   27000),
    (2024, 1, 6, 1, 1,   18000, 10000,  8000, 10000,  8000,   20000),
    (2024, 2, 6, 1, 1,   20000,     0,  5000, 10000, 13000,   15000),
    (2024, 3, 6, 1, 1,   15000,  6000, 12000, 16000, 25000,    9000),
    (2024, 1, 6, 2, 1,   12000,     0,     0,     0,     0,   12000),
    (2024, 2, 6, 2, 1,   12000,  4000,     0,  4000,     0,   16000),
    (2024, 3, 6, 2, 1,   16000,  5000,  3000,  9000,  3000,   18000),
    (2024, 1, 7, 0, 1,  -15000,  2000,     0,  2000,     0,  -13000),
    (2024, 2, 7, 0, 1,  -13000,  3000,  4000,  5000,  4000,  -14000),
    (2024, 3, 7, 0, 1,  -14000,  5000,  2500, 10000,  6500,  -11500),
    (2024, 1, 8, 0, 1, -140000,     0,     0,     0,     0, -140000),
    (2024, 2, 8, 0, 1, -140000,     0,     0,     0,     0, -140000),
    (2024, 3, 8, 0, 1, -140000,     0,     0,     0,     0, -140000),
    (2024, 1, 9, 0, 1,       0,     0, 10000,     0, 10000,  -10000),
    (2024, 2, 9, 0, 1,  -10000,     0,  4000,     0, 14000,  -14000),
    (2024, 3, 9, 0, 1,  -14000,     0, 11000,     0, 25000,  -25000),
    (2024, 1, 10, 0, 1,      0,  1000,     0,  1000,     0,    1000),
    (2024, 2, 10, 0, 1,   1000,  4500,     0,  5500,     0,    5500),
    (2024, 3, 10, 0, 1,   5500, 3300.5,    0, 8800.5,    0,  8800.5);

CREATE TABLE T_ProfitAndLoss (
    FYear int, FPeriod int, FAccountID int, FDetailID int, FCurrencyID int,
    FAmount decimal(19,2), FYtdAmount decimal(19,2), FAmountFor decimal(19,2), FYtdAmountFor decimal(19,2)
);
INSERT INTO T_ProfitAndLoss (FYear, FPeriod, FAccountID, FDetailID, FCurrencyID, FAmount, FYtdAmount) VALUES
    (2024, 1, 9, 0, 1, -10000, -10000),
    (2024, 2, 9, 0, 1,  -4000, -14000),
    (2024, 3, 9, 0, 1, -11000, -25000),
    (2024, 1, 10, 0, 1,  1000,   1000),
    (2024, 2, 10, 0, 1,  4500,   5500),
    (2024, 3, 10, 0, 1, 3300.5, 8800.5);

-- All figures are in RMB: original-currency columns equal the base ones, and '*' (id 0) repeats id 1.
UPDATE T_Balance SET FBeginBalanceFor = FBeginBalance, FDebitFor = FDebit, FCreditFor = FCredit,
    FYtdDebitFor = FYtdDebit, FYtdCreditFor = FYtdCredit, FEndBalanceFor = FEndBalance;
UPDATE T_ProfitAndLoss SET FAmountFor = FAmount, FYtdAmountFor = FYtdAmount;
INSERT INTO T_Balance SELECT FYear, FPeriod, FAccountID, FDetailID, 0,
    FBeginBalance, FDebit, FCredit, FYtdDebit, FYtdCredit, FEndBalance,
    FBeginBalanceFor, FDebitFor, FCreditFor, FYtdDebitFor, FYtdCreditFor, FEndBalanceFor
    FROM T_Balance WHERE FCurrencyID = 1;
INSERT INTO T_ProfitAndLoss SELECT FYear, FPeriod, FAccountID, FDetailID, 0,
    FAmount, FYtdAmount, FAmountFor, FYtdAmountFor
    FROM T_ProfitAndLoss WHERE FCurrencyID = 1;

-- Voucher 15 is posted (its lines are in T_Balance); voucher 16 is not.
CREATE TABLE T_Voucher (FVoucherID int, FYear int, FPeriod int, FDate varchar(10), FNumber int, FPosted int);
INSERT INTO T_Voucher VALUES (1, 2024, 3, '2024-03-20', 15, 1), (2, 2024, 3, '2024-03-31', 16, 0);

-- FDC 1 debit, 0 credit.
CREATE TABLE T_VoucherEntry (
    FVoucherID int, FEntryID int, FAccountID int, FDetailID int, FCurrencyID int,
    FDC int, FAmount decimal(19,2), FAmountFor decimal(19,2), FExplanation nvarchar(255)
);
INSERT INTO T_VoucherEntry VALUES
    (1, 0, 1, 0, 1, 1, 1500, 1500, '提现'),
    (1, 1, 4, 0, 1, 0, 1500, 1500, '提现'),
    (2, 0, 1, 0, 1, 1,  500,  500, '销售收现'),
    (2, 1, 6, 1, 1, 1, 2000, 2000, '销售给甲公司'),
    (2, 2, 9, 0, 1, 0, 2500, 2500, '销售收入');
