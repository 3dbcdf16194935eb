using System;

namespace Ralratix.AcctAddIn
{
    /// <summary>
    /// Fetches a batch of figures into AcctDataProvider's cache on a background thread.
    /// </summary>
    class DataMover
    {
        public string[] Accts;
        public string[] DataItems;
        public string Period;
        public string AcctSetCode;
        public string CurrencyCode;

        public void GetBatchData()
        {
            try
            {
                AcctDataProvider.PrepareBatchData(Accts, DataItems, Period, AcctSetCode, CurrencyCode);
            }
            catch (Exception exc)
            {
                XMLTextHelper.WriteLog("DataMover: " + exc.Message);
            }
        }
    }
}
