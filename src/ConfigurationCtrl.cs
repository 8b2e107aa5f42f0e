namespace PMRBoxAdapter
{
    /// <summary>
    /// Keeps the serial port and the Excel cells in the user settings. Cells count from 1 as in
    /// Excel: _0 is the column and _1 the line.
    /// </summary>
    internal class ConfigurationCtrl
    {
        public static string getComPort()
        {
            return Properties.Settings.Default.ComPort;
        }

        public static int getCurrentStartCell_0()
        {
            return Properties.Settings.Default.StartCell_0;
        }

        public static int getCurrentStartCell_1()
        {
            return Properties.Settings.Default.StartCell_1;
        }

        public static int getCurrentEndCell_0()
        {
            return Properties.Settings.Default.EndCell_0;
        }

        public static int getCurrentEndCell_1()
        {
            return Properties.Settings.Default.EndCell_1;
        }

        public static void setConfiguration(string comPort, int startCell_0, int startCell_1, int endCell_0, int endCell_1)
        {
            Properties.Settings.Default.ComPort = comPort;
            Properties.Settings.Default.StartCell_0 = startCell_0;
            Properties.Settings.Default.StartCell_1 = startCell_1;
            Properties.Settings.Default.EndCell_0 = endCell_0;
            Properties.Settings.Default.EndCell_1 = endCell_1;
            Properties.Settings.Default.Save();
        }
    }
}
