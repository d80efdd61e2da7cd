// Stand-in for the Wi-Fi setup utility (not in the repo) that the installer's InstallPrinterAction
// starts as "<TARGETDIR>\AiO\Center\WiFiConfigUtility.exe ACTOR=1 ConnectType=<type>". It asks the
// user to connect the printer and leaves the answer for the installer in the shared memory the
// installer created (ProcessCommunication.MemoryMappedID): Connect gives a configured printer,
// Cancel a cancel by button, closing the window a cancel for another reason.
using System;
using System.Windows.Forms;
using Evdelix.Utilities;

static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        string connectType = "";
        foreach (string arg in args)
        {
            if (arg.StartsWith("ConnectType=", StringComparison.OrdinalIgnoreCase))
            {
                connectType = arg.Substring("ConnectType=".Length);
            }
        }

        WirelessConfigResult result = new WirelessConfigResult { Cancelled = true, Reason = ConfigReason.None };
        Form form = new Form { Text = "Wireless Printer Setup", ClientSize = new System.Drawing.Size(360, 110), StartPosition = FormStartPosition.CenterScreen };
        Label label = new Label { Text = "Connect the " + connectType + " printer to the wireless network.", Left = 12, Top = 12, Width = 336, Height = 40 };
        Button connect = new Button { Text = "Connect", Left = 180, Top = 70, Width = 80 };
        Button cancel = new Button { Text = "Cancel", Left = 268, Top = 70, Width = 80 };
        connect.Click += (s, e) => { result.Cancelled = false; form.Close(); };
        cancel.Click += (s, e) => { result.Reason = ConfigReason.CancelButtonClicked; form.Close(); };
        form.Controls.AddRange(new Control[] { label, connect, cancel });
        Application.Run(form);

        ProcessCommunication.WriteToMemoryMappedFile(ProcessCommunication.MemoryMappedID, result);
    }
}
