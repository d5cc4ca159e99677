// The host program's part, which can't be had here: loads the add-in through its factory, shows
// its screen in a window, initialises and runs it, and closes it when the window closes.
using System;
using System.Windows.Forms;
using KillerAddIn;
using KillerNetworkManager_Statistics;
using KillerService;

namespace KillerAddInHost
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            KillerAddInFactory factory = new KillerAddInFactory();
            IKillerAddIn addIn = factory.CreateInstance(factory.Name + KillerAddInConstants.NameSeparator + factory.AddInDetail[0].Name);
            Form form = new Form { Text = factory.Title, ClientSize = addIn.View.Size };
            addIn.View.Dock = DockStyle.Fill;
            form.Controls.Add(addIn.View);
            form.FormClosed += (sender, e) =>
            {
                addIn.Close();
                factory.Closing();
            };
            addIn.Initialize(new KillerNetworkService());
            addIn.Run(true);
            Application.Run(form);
        }
    }
}
