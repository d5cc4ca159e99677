/*
 * Exposes the statistics add-in to the host through its factory interface, advertising a single
 * detail named Statistics. CreateInstance takes the last part of the requested name after the
 * host's separator and builds a new add-in only when that part is exactly Statistics. It returns
 * null for an empty or different name. Closing closes the add-in held in the factory's own field,
 * which is a separate object from the instances CreateInstance returns.
 */
using System;
using System.Collections.Generic;
using KillerAddIn;

namespace KillerNetworkManager_Statistics
{
    public class KillerAddInFactory : IKillerAddInFactory
    {
        private KillerStatisticsAddIn _KillerStatisticsAddIn = new KillerStatisticsAddIn();

        public string Name
        {
            get
            {
                return "Name_KillerNetworkManager_Statistics_KillerAddInFactory";
            }
        }

        public string Title
        {
            get
            {
                return "Title_KillerNetworkManager_Statistics.KillerAddInFactory";
            }
        }

        public List<IKillerAddInDetail> AddInDetail
        {
            get
            {
                return new List<IKillerAddInDetail>()
                {
                    new KillerAddInDetail("Statistics", KillerAddInTypes.ADDINS)
                };
            }
        }

        public void Closing()
        {
            if (_KillerStatisticsAddIn != null)
            {
                _KillerStatisticsAddIn.Close();
            }
        }

        public IKillerAddIn CreateInstance(string strName)
        {
            IKillerAddIn ret = null;
            if (strName != "")
            {
                string[] names = strName.Split(KillerAddInConstants.NameSeparator);
                string strNameCheck = names[names.Length - 1];

                if(strNameCheck == "Statistics")
                {
                    ret = new KillerStatisticsAddIn();
                }
            }
            return ret;
        }
    }
}
