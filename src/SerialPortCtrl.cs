/*
 * Reads text lines from a serial port on a background thread, or makes random readings in
 * simulator mode. Each reading is stored with a timestamp as the latest value, which other code
 * can poll through getOrSetLastValue. Each reading other than a failed one is also passed to
 * ExcelCtrl.sendToExcel. startReading creates one shared static instance, and stopReading aborts
 * its thread. s_bIsSimulator must be set before the first startReading, because the constructor
 * checks it to choose between a port and the random source.
 */
using System;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;

namespace PMRBoxAdapter
{
    internal class SerialPortCtrl
    {
        /// <summary>
        /// This flag keeps the read loop running. startReading sets it, but stopReading never
        /// clears it and aborts the thread instead.
        /// </summary>
        private bool m_continue;
        private SerialPort m_serialPort;
        private Thread m_readThread;
        public static bool s_bIsSimulator = false;
        public static Random s_Random;
        /// <summary>
        /// The lock guards m_strLastInfos, which the read thread writes while other threads read
        /// it.
        /// </summary>
        object m_Lock = new object();
        private string m_strLastInfos = "";

        private SerialPortCtrl()
        {
            if (s_bIsSimulator)
            {
                s_Random = new Random();
            }
            else
            {
                try
                {
                    // The port is opened at 9600 baud with 8 data bits, no parity and one stop
                    // bit. With an infinite timeout, ReadLine waits until a full line arrives.
                    m_serialPort = new SerialPort(ConfigurationCtrl.getComPort(), 9600, Parity.None, 8, StopBits.One);
                    m_serialPort.ReadTimeout = SerialPort.InfiniteTimeout;
                    m_serialPort.Open();
                }
                catch (Exception exc)
                {
                    // After a failure, m_serialPort may be null or closed, and startReading then
                    // discards the instance.
                    MessageBox.Show(exc.Message, "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// While startReading runs, this flag makes any overlapping call return at once.
        /// </summary>
        private static bool s_SerialPortCtrlDoCreate = false;
        private static SerialPortCtrl s_SerialPortCtrl = null;


        public static void startReading()
        {
            if (s_SerialPortCtrlDoCreate)
                return;
            // An empty COM port setting means there is no port to open.
            if (!s_bIsSimulator && ConfigurationCtrl.getComPort() == "")
                return;
            s_SerialPortCtrlDoCreate = true;

            if (s_SerialPortCtrl == null)
                s_SerialPortCtrl = new SerialPortCtrl();
            // A port that could not be opened is not kept, so the next call tries again.
            if (!s_bIsSimulator && (s_SerialPortCtrl.m_serialPort == null || !s_SerialPortCtrl.m_serialPort.IsOpen))
            {
                s_SerialPortCtrl = null;
                s_SerialPortCtrlDoCreate = false;
                return;
            }

            s_SerialPortCtrl.m_continue = true;

            // A second start while the thread is running only sets m_continue again.
            if (s_SerialPortCtrl.m_readThread == null)
            {
                s_SerialPortCtrl.m_readThread = new Thread(Read);
                s_SerialPortCtrl.m_readThread.Start();
            }
            s_SerialPortCtrlDoCreate = false;
        }

        public static void stopReading()
        {
            if (s_SerialPortCtrl == null)
                return;

            if (s_SerialPortCtrl.m_readThread != null)
            {
                // The instance and its open port stay in place, so the next startReading reuses
                // the port with a new thread.
                s_SerialPortCtrl.m_readThread.Abort();
                s_SerialPortCtrl.m_readThread = null;
            }
        }

        /// <summary>
        /// A null argument means read: the value read under the lock is returned. A non-null argument
        /// stores the value and returns "".
        /// </summary>
        public static string getOrSetLastValue(string lastValues)
        {
            if (s_SerialPortCtrl == null)
                return "";
            string strTemp = "";
            lock (s_SerialPortCtrl.m_Lock)
            {
                if (lastValues == null)
                    strTemp = s_SerialPortCtrl.m_strLastInfos;
                else
                    s_SerialPortCtrl.m_strLastInfos = lastValues;
            }
            return strTemp;
        }

        private static void Read()
        {
            while (s_SerialPortCtrl.m_continue)
            {
                try
                {
                    string message;
                    if (s_bIsSimulator)
                    {
                        // In the simulator, a value such as 42.137 becomes "42.1", and the
                        // 2-second pause sets the pace.
                        message = (s_Random.NextDouble() * 100).ToString().Substring(0, 4);
                        Thread.Sleep(2000);
                    }
                    else
                    {
                        try
                        {
                            message = s_SerialPortCtrl.m_serialPort.ReadLine();
                        }
                        catch (Exception exc)
                        {
                            Console.WriteLine("SerialPortCtrl: " + exc.Message);
                            // "k.a." marks a failed read. It is stored as the latest value but not
                            // sent to Excel. The pause keeps a failing port from causing a tight
                            // loop.
                            message = "k.a.";
                            Thread.Sleep(2000);
                        }
                    }
                    Console.WriteLine("SerialPortCtrl: " + message);

                    // The stored text is the time, weekday, and day.month.year, then "#" and the
                    // reading.
                    getOrSetLastValue(String.Format("{0:HH:mm:ss dddd, dd.MM.yyyy}", DateTime.Now) + "#" + message);

                    if (message != "k.a.")
                        ExcelCtrl.sendToExcel(message);
                }
                catch (TimeoutException) { }
            }
        }
    }
}
