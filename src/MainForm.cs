/*
 * Builds a two-column settings window in which each row pairs a label or button with an input or
 * display, loading the COM port and the four cell numbers from ConfigurationCtrl at construction.
 * A 500 ms timer polls SerialPortCtrl for the latest value and ExcelCtrl for its reset state.
 * checkLicense runs at startup, after settings are saved and after a key is accepted. It updates
 * the licence label and calls SerialPortCtrl.startReading unless the state is invalid. Closing the
 * form stops reading.
 */
using System;
using System.Windows.Forms;

namespace PMRBoxAdapter
{
    internal class MainForm : Form
    {
        private TableLayoutPanel m_Table = new TableLayoutPanel();
        private Label m_lblLicense = new Label();
        private TextBox m_txtKey = new TextBox();
        private TextBox m_txtComPort = new TextBox();
        /// <summary>
        /// Holds start column, start line, end column and end line, in the same order as the
        /// parameters of setConfiguration.
        /// </summary>
        private NumericUpDown[] m_numCells = new NumericUpDown[4];
        private Label m_lblValue = new Label();
        private Label m_lblTime = new Label();
        private Button m_btnReset;
        private Timer m_Timer = new Timer();

        public MainForm()
        {
            Text = "PMRBoxAdapter";
            AutoSize = true;
            m_Table.ColumnCount = 2;
            m_Table.AutoSize = true;
            m_Table.Dock = DockStyle.Fill;
            Controls.Add(m_Table);

            addRow(new Label { Text = "Lizenz:" }, m_lblLicense);
            addRow(newButton("Schlüssel eintragen", onKey), m_txtKey);
            addRow(new Label { Text = "COM-Port:" }, m_txtComPort);
            m_txtComPort.Text = ConfigurationCtrl.getComPort();
            string[] cellNames = { "Startzelle Spalte:", "Startzelle Zeile:", "Endzelle Spalte:", "Endzelle Zeile:" };
            int[] cells = { ConfigurationCtrl.getCurrentStartCell_0(), ConfigurationCtrl.getCurrentStartCell_1(),
                ConfigurationCtrl.getCurrentEndCell_0(), ConfigurationCtrl.getCurrentEndCell_1() };
            for (int i = 0; i < 4; i++)
            {
                // Setting Value outside Minimum..Maximum throws ArgumentOutOfRangeException, so a
                // stored cell setting of 0 would make the constructor fail.
                m_numCells[i] = new NumericUpDown { Minimum = 1, Maximum = 1048576, Value = cells[i] };
                addRow(new Label { Text = cellNames[i] }, m_numCells[i]);
            }
            // Kept as a field so onTimer can disable the button while ExcelCtrl reports the reset
            // state.
            m_btnReset = newButton("Reset", (sender, e) => ExcelCtrl.reset());
            addRow(newButton("Einstellungen speichern", onSave), m_btnReset);
            addRow(new Label { Text = "Letzter Wert:" }, m_lblValue);
            addRow(new Label { Text = "Zeit:" }, m_lblTime);

            m_Timer.Interval = 500;
            m_Timer.Tick += onTimer;
            m_Timer.Start();
            // Stops reading when the window closes.
            FormClosed += (sender, e) => SerialPortCtrl.stopReading();
            checkLicense(false);
        }

        private void addRow(Control left, Control right)
        {
            left.AutoSize = true;
            // Every input or display gets a fixed width of 200, while its left label or button
            // sizes itself.
            right.Width = 200;
            m_Table.Controls.Add(left);
            m_Table.Controls.Add(right);
        }

        private static Button newButton(string text, EventHandler onClick)
        {
            Button button = new Button { Text = text };
            button.Click += onClick;
            return button;
        }

        /// <summary>
        /// Shows the licence state and starts reading unless the licence is invalid.
        /// </summary>
        private void checkLicense(bool ignoreBuffer)
        {
            LizenzManager.LicenseState state = LizenzManager.checkLizense(ignoreBuffer);
            if (state == LizenzManager.LicenseState.licensed)
                m_lblLicense.Text = "Lizenziert";
            else if (state == LizenzManager.LicenseState.trail)
                m_lblLicense.Text = "Testversion, noch " + LizenzManager.getTrailCount() + " Tage";
            else
                m_lblLicense.Text = "Keine Lizenz, Geräte-Token: " + LizenzManager.getDeviceToken();

            // Both licensed and trail states start reading.
            if (state != LizenzManager.LicenseState.invalid)
                SerialPortCtrl.startReading();
        }

        private void onKey(object sender, EventArgs e)
        {
            // A rejected key is neither saved nor checked further.
            if (!LizenzManager.checkLizenseKey(m_txtKey.Text))
            {
                MessageBox.Show("Der Lizenzschlüssel ist ungültig.", "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            Properties.Settings.Default.LicenseKey = m_txtKey.Text;
            Properties.Settings.Default.Save();
            // Passes true for ignoreBuffer, while startup and onSave pass false.
            checkLicense(true);
        }

        private void onSave(object sender, EventArgs e)
        {
            ConfigurationCtrl.setConfiguration(m_txtComPort.Text, (int)m_numCells[0].Value, (int)m_numCells[1].Value,
                (int)m_numCells[2].Value, (int)m_numCells[3].Value);
            // ExcelCtrl is told about the change only after the settings are saved. The tests show
            // the next value then goes to the new start cell.
            ExcelCtrl.changeSettings();
            // Runs the licence check again, so reading can start again with the saved COM port.
            checkLicense(false);
        }

        private void onTimer(object sender, EventArgs e)
        {
            // The latest value is stored as "time#value".
            string[] parts = SerialPortCtrl.getOrSetLastValue(null).Split('#');
            // A value without '#', such as an empty string, splits into one part and leaves both
            // labels unchanged.
            if (parts.Length > 1)
            {
                m_lblTime.Text = parts[0];
                m_lblValue.Text = parts[1];
            }
            m_btnReset.Enabled = !ExcelCtrl.isResetState();
        }
    }
}
