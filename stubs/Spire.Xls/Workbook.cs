// Stand-in for Spire.Xls (not served): Workbook, Worksheet and CellRange with the members the
// program and its plug-ins call, reading .xls/.xlsx files through NPOI. Rows and columns are
// 1-based as in Spire.
using System;
using System.Collections.Generic;
using System.IO;
using NPOI.SS.UserModel;

namespace Spire.Xls
{
    public class Workbook : IDisposable
    {
        private IWorkbook book;
        private readonly List<Worksheet> sheets = new List<Worksheet>();

        public IList<Worksheet> Worksheets { get { return sheets; } }

        public void LoadFromFile(string fileName)
        {
            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                book = WorkbookFactory.Create(fs);
            }
            sheets.Clear();
            for (int i = 0; i < book.NumberOfSheets; i++) sheets.Add(new Worksheet(book.GetSheetAt(i)));
        }

        public void Dispose()
        {
            if (book != null) book.Close();
            book = null;
            sheets.Clear();
        }
    }

    public class Worksheet
    {
        private readonly ISheet sheet;

        internal Worksheet(ISheet sheet)
        {
            this.sheet = sheet;
        }

        /// <summary>Number of the last used row, 0 for an empty sheet.</summary>
        public int LastRow
        {
            get { return sheet.PhysicalNumberOfRows == 0 ? 0 : sheet.LastRowNum + 1; }
        }

        /// <summary>Number of the last used column over all rows.</summary>
        public int LastColumn
        {
            get
            {
                int last = 0;
                foreach (IRow row in sheet) last = Math.Max(last, row.LastCellNum);
                return last;
            }
        }

        public CellRanges Range { get { return new CellRanges(sheet); } }
    }

    public class CellRanges
    {
        private readonly ISheet sheet;

        internal CellRanges(ISheet sheet)
        {
            this.sheet = sheet;
        }

        public CellRange this[int row, int column]
        {
            get
            {
                IRow r = sheet.GetRow(row - 1);
                return new CellRange(r == null ? null : r.GetCell(column - 1));
            }
        }
    }

    public class CellRange
    {
        private readonly ICell cell;

        internal CellRange(ICell cell)
        {
            this.cell = cell;
        }

        private CellType Kind
        {
            get { return cell.CellType == CellType.Formula ? cell.CachedFormulaResultType : cell.CellType; }
        }

        /// <summary>The cell as typed: a date, a number, text or a bool; null when empty.</summary>
        public object Value2
        {
            get
            {
                if (cell == null) return null;
                switch (Kind)
                {
                    case CellType.Numeric:
                        if (DateUtil.IsCellDateFormatted(cell)) return cell.DateCellValue;
                        return cell.NumericCellValue;
                    case CellType.String: return cell.StringCellValue;
                    case CellType.Boolean: return cell.BooleanCellValue;
                    default: return null;
                }
            }
        }

        /// <summary>The cell as text in the current culture; empty for an empty cell.</summary>
        public string Value
        {
            get
            {
                object v = Value2;
                return v == null ? string.Empty : Convert.ToString(v);
            }
        }

        /// <summary>The number in the cell; a text cell throws.</summary>
        public double NumberValue
        {
            get { return cell == null ? 0 : cell.NumericCellValue; }
        }
    }
}
