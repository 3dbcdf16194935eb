namespace Ralratix.AcctAddIn
{
    /// <summary>
    /// The values of ValidationHelper.LicenseStatus.
    /// </summary>
    static class LicenseStatus
    {
        public const int FullAuthorization = 1;
        public const int Trial = 0;
        public const int Expired = -1;
    }
}
