/*
 * Connects the statistics view to its data source helper and to the activity-log database. Consent
 * is read from the registry once, in the constructor, so this instance does not see later registry
 * changes. Run must come before any data refresh: it opens the database, passes the consent value
 * to the view and the helper, rebuilds the helper's data, hands the helper to the view and redraws
 * it. CleanUp closes the database again.
 */
using System;
using KillerAddIn;
using KillerService;

namespace KillerNetworkManager_Statistics
{
    public class KillerStatisticsAddInBusinessLogic : IAddInBusinessLogic
    {
        private bool _bRunning;

        // Defined at Initialize only
        private IKillerNetworkService _IKillerNetworkService;

        // chained to IKillerStatisticsAddIn_UX as its a child of view
        private IKillerStatisticsAddIn_UX _IKillerStatisticsAddIn_UX;
        // Defined at constructor
        private IKillerStatisticsAddIn_DataSourceHelper _IKillerStatisticsAddIn_CollectionHelper;
        /// <summary>
        /// Set once by the constructor and reused on every Run call.
        /// </summary>
        private DCAConsentRegistryValue _consentVal;

        internal KillerStatisticsAddInBusinessLogic(IKillerStatisticsAddIn_UX IKillerStatisticsAddIn_UX, IKillerStatisticsAddIn_DataSourceHelper IKillerStatisticsAddIn_CollectionHelper)
        {
            _IKillerStatisticsAddIn_CollectionHelper = IKillerStatisticsAddIn_CollectionHelper;
            _IKillerStatisticsAddIn_UX = IKillerStatisticsAddIn_UX;
            _consentVal = GetConsentRegistry();
        }

        public void CleanUp()
        {
            AnalyticsHelper.Cleanup(); // Closes the Database connection
        }

        public void Initialize(IKillerNetworkService IkillerNetworkService)
        {
            _IKillerNetworkService = IkillerNetworkService;
        }

        public void Run(bool bRun)
        {
            _bRunning = bRun;

            // The database is opened before the helper's Update because the helper stops reading
            // when no database object exists.
            AnalyticsHelper.Init(); // Opens the Database connection

            if (_IKillerStatisticsAddIn_UX != null)
            {
                _IKillerStatisticsAddIn_UX.SetConsentUI(_consentVal);
                // For CONSENT_YES this raises the helper's display limit. SetConsent also rebuilds
                // the data itself, and the explicit Update below then rebuilds it again.
                _IKillerStatisticsAddIn_CollectionHelper.SetConsent(_consentVal);
                _IKillerStatisticsAddIn_CollectionHelper.Update();

                _IKillerStatisticsAddIn_UX.SetCollectionHelper(_IKillerStatisticsAddIn_CollectionHelper);
                _IKillerStatisticsAddIn_UX.UpdateStatUI();
            }
        }

        /// <summary>
        /// Searches up to three levels under the key for any "Consent" value equal to CONSENT_YES;
        /// a value that is not a DWORD counts as CONSENT_NO, and any exception leaves CONSENT_NO.
        /// </summary>
        private DCAConsentRegistryValue GetConsentRegistry()
        {
            DCAConsentRegistryValue consent = DCAConsentRegistryValue.CONSENT_NO;

            int tempregval = 0;
            try
            {
                // If this key is absent, OpenSubKey returns null and the next call throws; the
                // catch then leaves CONSENT_NO.
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Intel\SUR\");
                string[] subKeyNames = key.GetSubKeyNames();
                foreach (string subKeyName in subKeyNames)
                {
                    // The single key variable is reused, so the previous key is closed before the
                    // next path is opened; its subkey names were already copied into the array.
                    key.Close();
                    key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Intel\SUR\" + subKeyName);
                    // GetValue returns the given default when the value is missing.
                    tempregval = Microsoft.Win32.Registry.GetValue(key.Name, "Consent", DCAConsentRegistryValue.CONSENT_NO) as int? ?? (int)DCAConsentRegistryValue.CONSENT_NO;
                    if (tempregval == (int)DCAConsentRegistryValue.CONSENT_YES)
                    {
                        consent = DCAConsentRegistryValue.CONSENT_YES;
                        // At the first level this break ends the whole search.
                        break;
                    }

                    string[] subKeyNamesSubLevel = key.GetSubKeyNames();
                    foreach (string subKeyNameSubLevel in subKeyNamesSubLevel)
                    {
                        key.Close();
                        key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Intel\SUR\" + subKeyName + @"\" + subKeyNameSubLevel);
                        tempregval = Microsoft.Win32.Registry.GetValue(key.Name, "Consent", DCAConsentRegistryValue.CONSENT_NO) as int? ?? (int)DCAConsentRegistryValue.CONSENT_NO;
                        if (tempregval == (int)DCAConsentRegistryValue.CONSENT_YES)
                        {
                            consent = DCAConsentRegistryValue.CONSENT_YES;
                            // At deeper levels a break leaves only the innermost loop, so the
                            // outer loops keep searching. Consent is never set back to CONSENT_NO,
                            // so the result stays CONSENT_YES.
                            break;
                        }
                        string[] subKeyNamesSubLevel3 = key.GetSubKeyNames();
                        foreach (string subKeyNameSubLevel3 in subKeyNamesSubLevel3)
                        {
                            key.Close();
                            key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Intel\SUR\" + subKeyName + @"\" + subKeyNameSubLevel + @"\" + subKeyNameSubLevel3);
                            tempregval = Microsoft.Win32.Registry.GetValue(key.Name, "Consent", DCAConsentRegistryValue.CONSENT_NO) as int? ?? (int)DCAConsentRegistryValue.CONSENT_NO;
                            if (tempregval == (int)DCAConsentRegistryValue.CONSENT_YES)
                            {
                                consent = DCAConsentRegistryValue.CONSENT_YES;
                                break;
                            }
                        }
                    }
                }
                // Closes whichever key was opened last.
                key.Close();
            }
            catch (Exception)
            {
            }
            return consent;
        }
    }
}
