/*
 * Screen side: shows consent, takes the data helper to read, and redraws its lists.
 */
namespace KillerNetworkManager_Statistics
{
    public interface IKillerStatisticsAddIn_UX
    {
        void SetConsentUI(DCAConsentRegistryValue ConsentVal);
        void SetCollectionHelper(IKillerStatisticsAddIn_DataSourceHelper CollectionHelper);
        void UpdateStatUI();
    }
}
