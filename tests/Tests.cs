/*
 * xUnit tests that drive ExcelCtrl, SerialPortCtrl and LizenzManager through their static methods,
 * with parallel runs turned off. excelCells records which cells were written by capturing the
 * console lines that the Excel Range prints. Each Excel test saves a cell range through
 * ConfigurationCtrl and then calls ExcelCtrl.changeSettings. The licence test backs up registry
 * values and restores them afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.Win32;
using Xunit;

// The classes under test keep static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PMRBoxAdapter.Tests
{
    public class ExcelCtrlTests
    {
        /// <summary>
        /// Runs the action and returns the cells that the Excel stand-in printed, in order.
        /// </summary>
        internal static string[] excelCells(Action action)
        {
            TextWriter console = Console.Out;
            StringWriter writer = new StringWriter();
            Console.SetOut(writer);
            try
            {
                action();
            }
            finally
            {
                // Restores the console even if the action throws, so later output is not captured.
                Console.SetOut(console);
            }
            return Regex.Matches(writer.ToString(), @"Excel: (.*\S)").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
        }

        [Fact]
        public void valuesFillCellsFromStartToEndCell()
        {
            ConfigurationCtrl.setConfiguration("", 2, 3, 3, 4);
            ExcelCtrl.changeSettings();
            string[] cells = excelCells(() =>
            {
                foreach (string value in new[] { "a", "b", "c", "d", "e" })
                    ExcelCtrl.sendToExcel(value);
                Assert.False(ExcelCtrl.isResetState());
                ExcelCtrl.reset();
                Assert.True(ExcelCtrl.isResetState());
                ExcelCtrl.sendToExcel("f");
                ConfigurationCtrl.setConfiguration("", 5, 7, 5, 7);
                ExcelCtrl.changeSettings();
                ExcelCtrl.sendToExcel("g");
            });

            Assert.Equal(new[] { "line 3, column 2 = a", "line 3, column 3 = b", "line 4, column 2 = c",
                "line 4, column 3 = d", "line 3, column 2 = f", "line 7, column 5 = g" }, cells);
        }
    }

    public class SerialPortCtrlTests
    {
        [Fact]
        public void simulatorValuesReachExcelUntilStopped()
        {
            ConfigurationCtrl.setConfiguration("", 2, 3, 2, 10);
            ExcelCtrl.changeSettings();
            string last = null;
            string[] cells = ExcelCtrlTests.excelCells(() =>
            {
                // Without a port nothing is read, and a later start that can read still reads.
                SerialPortCtrl.s_bIsSimulator = false;
                SerialPortCtrl.startReading();
                SerialPortCtrl.s_bIsSimulator = true;
                SerialPortCtrl.startReading();
                try
                {
                    // Waits at most 100 × 100 ms, about 10 seconds, for the first value to end the
                    // reset state.
                    for (int i = 0; i < 100 && ExcelCtrl.isResetState(); i++)
                        Thread.Sleep(100);
                    last = SerialPortCtrl.getOrSetLastValue(null);
                }
                finally
                {
                    SerialPortCtrl.stopReading();
                }
            });

            // The value has a time, weekday and date, then '#' and a value beginning with a digit.
            Assert.Matches(@"^\d\d:\d\d:\d\d \w+, \d\d\.\d\d\.\d{4}#\d", last);
            // Exactly one cell is expected: the start cell, holding the value part of the last
            // value.
            Assert.Equal(new[] { "line 3, column 2 = " + last.Split('#')[1] }, cells);
            SerialPortCtrl.getOrSetLastValue("");
            // After clearing the last value, a wait of 2.5 s that still reads "" shows nothing is
            // stored after stopReading.
            Thread.Sleep(2500);
            Assert.Equal("", SerialPortCtrl.getOrSetLastValue(null));
        }
    }

    public class LizenzManagerTests
    {
        private const string c_strKeyName = @"HKEY_CURRENT_USER\TempValue";

        [Fact]
        public void trialStartsOnFirstStartAndEndsAfter21Days()
        {
            // Backs up both values so the user's own data is put back in the finally block.
            object temp = Registry.GetValue(c_strKeyName, "Temp", null);
            object bin = Registry.GetValue(c_strKeyName, "Bin", null);
            try
            {
                Registry.CurrentUser.DeleteSubKeyTree("TempValue", false);
                // With the key deleted, getTrailCount gives -1 until checkLizense starts the trial
                // at 21 days.
                Assert.Equal(-1, LizenzManager.getTrailCount());
                Assert.Equal(LizenzManager.LicenseState.trail, LizenzManager.checkLizense(true));
                Assert.Equal(21, LizenzManager.getTrailCount());

                // DateTime.ToString uses the current culture. A time 22 days back is past the
                // 21-day trial.
                Registry.SetValue(c_strKeyName, "Temp", DateTime.Now.AddDays(-22).ToString());
                Assert.Equal(LizenzManager.LicenseState.invalid, LizenzManager.checkLizense(true));
                Assert.False(LizenzManager.checkLizenseKey("000000"));
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree("TempValue", false);
                if (temp != null)
                    Registry.SetValue(c_strKeyName, "Temp", temp);
                if (bin != null)
                    Registry.SetValue(c_strKeyName, "Bin", bin);
            }
        }
    }
}
