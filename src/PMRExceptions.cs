using System;

namespace PMRExceptions
{
    /// <summary>
    /// Raised by ExcelCtrl when a value would go past the configured end cell.
    /// </summary>
    public class EndCellReachedException : Exception
    {
        public EndCellReachedException(int line, int column)
            : base(String.Format("Endzelle erreicht, Zeile {0}, Spalte {1} wird nicht beschrieben", line, column))
        {
        }
    }
}
