/*
 * Writes a header row and one data row with csvcreate, then compares the saved file character for
 * character with the expected semicolon-separated text.
 */
using System.IO;
using Xunit;

namespace obratia.Tests.obratia
{
    public class CsvcreateTests
    {
        [Fact]
        public void CellsAreWrittenByColumnAndQuotedWhereCsvNeedsIt()
        {
            csvcreate csv = new csvcreate();
            csv.filename = Path.Combine(Path.GetTempPath(), "csvcreate_teszt.csv");
            csv.Cellamodi(1, "Kód", csvCellState.texString);
            csv.Cellamodi(3, "Név; megjegyzés", csvCellState.texString);
            csv.Write(true);
            csv.clearrow();
            csv.Cellamodi(1, "0012", csvCellState.numString);
            csv.Cellamodi(2, "1 234,50", csvCellState.texFloat);
            csv.Cellamodi(3, "a \"b\"", csvCellState.texString | csvCellState.startgroup);
            csv.Write(false);
            csv.Save();
            // Columns are numbered from 1, so setting 1 and 3 leaves an empty middle cell (;;). A
            // value with a semicolon is quoted, the numString is written as ="0012" to keep its
            // leading zeros, the texFloat stays as given, and inner quotes are doubled. Lines end
            // with CRLF, and there is an empty line before the row marked startgroup.
            Assert.Equal("Kód;;\"Név; megjegyzés\"\r\n\r\n=\"0012\";1 234,50;\"a \"\"b\"\"\"\r\n", File.ReadAllText(csv.filename));
        }
    }
}
