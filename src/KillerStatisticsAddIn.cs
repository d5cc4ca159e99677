/*
 * Wraps the screen and a new data helper in one business-logic object, built in the constructor.
 * Initialize, Run and Close from the host are forwarded to that object, and the screen itself is
 * the control the host places in its window.
 */
using System.Windows.Forms;
using KillerAddIn;
using KillerService;

namespace KillerNetworkManager_Statistics
{
    /// <summary>
    /// The add-in the factory creates: the screen, the data helper and the business logic over both.
    /// </summary>
    public class KillerStatisticsAddIn : IKillerAddIn
    {
        private KillerStatisticsAddIn_UX _KillerStatisticsAddIn_UX = new KillerStatisticsAddIn_UX();
        private KillerStatisticsAddInBusinessLogic _KillerStatisticsAddInBusinessLogic;

        public KillerStatisticsAddIn()
        {
            // The business logic receives both halves; the add-in keeps no reference of its own to
            // the helper.
            _KillerStatisticsAddInBusinessLogic = new KillerStatisticsAddInBusinessLogic(_KillerStatisticsAddIn_UX, new KillerStatisticsAddIn_DataSourceHelper());
        }

        public Control View
        {
            get
            {
                return _KillerStatisticsAddIn_UX;
            }
        }

        public void Initialize(IKillerNetworkService IkillerNetworkService)
        {
            _KillerStatisticsAddInBusinessLogic.Initialize(IkillerNetworkService);
        }

        public void Run(bool bRun)
        {
            _KillerStatisticsAddInBusinessLogic.Run(bRun);
        }

        public void Close()
        {
            // Close maps to CleanUp; the tests expect it to leave AnalyticsHelper.analytics null.
            _KillerStatisticsAddInBusinessLogic.CleanUp();
        }
    }
}
