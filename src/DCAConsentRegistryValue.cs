namespace KillerNetworkManager_Statistics
{
    /// <summary>
    /// The DWORD "Consent" value under HKLM\SOFTWARE\Intel\SUR\.
    /// </summary>
    public enum DCAConsentRegistryValue
    {
        CONSENT_NO = 0,
        CONSENT_YES = 1
    }
}
