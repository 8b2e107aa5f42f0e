using System;
using System.Windows.Forms;

namespace PMRBoxAdapter
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            // "-simulator" makes random values instead of reading the PMR box.
            SerialPortCtrl.s_bIsSimulator = Array.IndexOf(args, "-simulator") >= 0;
            Application.EnableVisualStyles();
            Application.Run(new MainForm());
        }
    }
}
