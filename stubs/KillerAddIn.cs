// Stand-in for the host program's add-in contract (KillerAddIn), which can't be had here:
// only the members that the add-in and the example host call.
using System.Collections.Generic;
using System.Windows.Forms;
using KillerService;

namespace KillerAddIn
{
    public enum KillerAddInTypes
    {
        ADDINS
    }

    public static class KillerAddInConstants
    {
        public const char NameSeparator = '|';
    }

    public interface IKillerAddInDetail
    {
        string Name { get; }
        KillerAddInTypes Type { get; }
    }

    public class KillerAddInDetail : IKillerAddInDetail
    {
        public string Name { get; private set; }
        public KillerAddInTypes Type { get; private set; }

        public KillerAddInDetail(string name, KillerAddInTypes type)
        {
            Name = name;
            Type = type;
        }
    }

    public interface IKillerAddInFactory
    {
        string Name { get; }
        string Title { get; }
        List<IKillerAddInDetail> AddInDetail { get; }
        void Closing();
        IKillerAddIn CreateInstance(string strName);
    }

    public interface IAddInBusinessLogic
    {
        void CleanUp();
        void Initialize(IKillerNetworkService IkillerNetworkService);
        void Run(bool bRun);
    }

    public interface IKillerAddIn
    {
        // The add-in's screen, which the host places in its window.
        Control View { get; }
        void Initialize(IKillerNetworkService IkillerNetworkService);
        void Run(bool bRun);
        void Close();
    }
}
