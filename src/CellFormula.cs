/*
 * Pairs a formula string with three integer offsets, for account, data item and period, and can
 * render all four as one dash-joined string.
 */
namespace Ralratix.AcctAddIn
{
    struct CellFormula
    {
        //Below offsets : Actual index accessible from GetSheet.GetRange + offset
        public int AcctOffset;
        public int DataItemOffset;
        public int PeriodOffset;
        public string Formula;

        public CellFormula(int pAcctOffset, int pDataItemOffset, int pPeriodOffset, string pFormula)
        {
            AcctOffset = pAcctOffset;
            DataItemOffset = pDataItemOffset;
            PeriodOffset = pPeriodOffset;
            Formula = pFormula;
        }

        public override string ToString()
        {
            // Joins the four fields in declared order with dashes, so offsets 2, 0 and 5 with
            // formula "=A1" give "2-0-5-=A1".
            return AcctOffset.ToString() + "-" + DataItemOffset.ToString() + "-" + PeriodOffset.ToString() + "-" + Formula;
        }
    }
}
