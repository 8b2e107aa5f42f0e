// Stand-in for Excel's interop assembly: Excel is a host program that does not run here.
// It keeps the cells that it is given and prints each one as it is set, so that a person sees
// where each value lands. Only the members that ExcelCtrl calls, in the shapes of the real API.
using System;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        public bool Visible { get; set; }
        public Workbooks Workbooks { get; } = new Workbooks();
    }

    public class Workbooks
    {
        public Workbook Add(object Template)
        {
            return new Workbook();
        }
    }

    public class Workbook
    {
        public Sheets Worksheets { get; } = new Sheets();
    }

    public class Sheets
    {
        private readonly List<Worksheet> m_Sheets = new List<Worksheet> { new Worksheet() };

        public object get_Item(object Index)
        {
            return m_Sheets[(int)Index - 1];
        }
    }

    public class Worksheet
    {
        public Range Cells { get; } = new Range();
    }

    public class Range
    {
        private readonly Dictionary<Tuple<int, int>, object> m_Cells = new Dictionary<Tuple<int, int>, object>();

        public object this[object RowIndex, object ColumnIndex]
        {
            set
            {
                m_Cells[Tuple.Create((int)RowIndex, (int)ColumnIndex)] = value;
                Console.WriteLine("Excel: line {0}, column {1} = {2}", RowIndex, ColumnIndex, value);
            }
        }
    }
}
