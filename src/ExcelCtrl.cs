/*
 * Writes incoming string values one at a time into a visible Excel sheet, filling a configured
 * cell range row by row. The first sendToExcel call creates a single shared instance and loads its
 * range through reset. writeValue starts Excel only when the first value arrives. changeSettings
 * drops the instance, so the next value starts a new instance, a new Excel application and a
 * freshly loaded range.
 */
using System;
using Microsoft.Office.Interop.Excel;
using PMRExceptions;

namespace PMRBoxAdapter
{
    class ExcelCtrl
    {
        /// <summary>
        /// The shared instance is null until the first sendToExcel call, and again after
        /// changeSettings.
        /// </summary>
        private static ExcelCtrl s_ExcelCtrl;

        private Microsoft.Office.Interop.Excel.Application m_xlApp;
        private Microsoft.Office.Interop.Excel.Workbook m_xlWorkBook;
        private Microsoft.Office.Interop.Excel.Worksheet m_xlWorkSheet;

        private int m_LineIndex = 1;
        private int m_ColomnIndex = 1;
        private int m_LineIndexEnd = 1;
        private int m_ColomnIndexEnd = 1;

        private bool m_isResetState = true;

        private object m_misValue = System.Reflection.Missing.Value;
        
        public ExcelCtrl()
        {
        }

        public static bool isResetState()
        {
            // True when no instance exists yet, and after reset until the next value is written.
            return s_ExcelCtrl == null || s_ExcelCtrl.m_isResetState;
        }

        public static void changeSettings()
        {
            s_ExcelCtrl = null;
        }

        public static void reset()
        {
            if( ExcelCtrl.s_ExcelCtrl != null )
            {
                // The _0 getters set columns and the _1 getters set lines, replacing the field
                // defaults of 1.
                ExcelCtrl.s_ExcelCtrl.m_ColomnIndex = ConfigurationCtrl.getCurrentStartCell_0();
                ExcelCtrl.s_ExcelCtrl.m_LineIndex = ConfigurationCtrl.getCurrentStartCell_1();
                ExcelCtrl.s_ExcelCtrl.m_ColomnIndexEnd = ConfigurationCtrl.getCurrentEndCell_0();
                ExcelCtrl.s_ExcelCtrl.m_LineIndexEnd = ConfigurationCtrl.getCurrentEndCell_1();
                s_ExcelCtrl.m_isResetState = true;
            }
        }

        public static void sendToExcel(string value)
        {
            try
            {
                if (s_ExcelCtrl == null)
                {
                    s_ExcelCtrl = new ExcelCtrl();
                    // reset must come after the assignment, because it does nothing while
                    // s_ExcelCtrl is null.
                    reset();
                }
                s_ExcelCtrl.writeValue(value);
            }
            catch (Exception exc)
            {
                // The reading thread must go on: the next value is tried again.
                Console.WriteLine("ExcelCtrl: " + exc.Message);
            }
        }

        private void writeValue(string value)
        {
            if (m_xlApp == null)
            {
                m_xlApp = new Microsoft.Office.Interop.Excel.Application();
                m_xlApp.Visible = true;
                m_xlWorkBook = m_xlApp.Workbooks.Add(m_misValue);
                m_xlWorkSheet = (Worksheet)m_xlWorkBook.Worksheets.get_Item(1);
            }
            if (m_LineIndex > m_LineIndexEnd)
                throw new EndCellReachedException(m_LineIndex, m_ColomnIndex);

            m_xlWorkSheet.Cells[m_LineIndex, m_ColomnIndex] = value;
            m_isResetState = false;

            // After the end column the next value goes to the start column of the next line.
            if (++m_ColomnIndex > m_ColomnIndexEnd)
            {
                m_ColomnIndex = ConfigurationCtrl.getCurrentStartCell_0();
                m_LineIndex++;
            }
        }


    }
}
