using System;
using System.IO;
using System.Linq;
using Xunit;

namespace obratia.Tests.plugins
{
    // 008's class is a WPF control that Mono cannot load, so its "Napi forgalom" list is followed
    // through the csvcreate calls it makes: two header rows, a row per day with its row total,
    // then the column totals under them.
    public class JovedekiListaTests
    {
        [Fact]
        public void DailyTurnoverRowsKeepTheirTotalsFormulaAndTheColumnTotalsFollow()
        {
            csvcreate csv = new csvcreate();
            csv.filename = Path.Combine(Path.GetTempPath(), "napi" + Guid.NewGuid().ToString("N") + ".csv");
            string[] csops = { "Bor", "Sör" };
            decimal[][] napiertekek = { new[] { 10m, 3m }, new[] { 0m, 4m } };

            short oszi = 1;
            csv.Cellamodi(oszi++, "Napi forgalom", csvCellState.tsubmissionformat);
            csv.Write(true);
            csv.Cellamodi(oszi++, "Lapszám:", csvCellState.tsubmissionformat);
            foreach (string i in csops) csv.Cellamodi(oszi++, i, csvCellState.tsubmissionformat);
            csv.Cellamodi(oszi++, "Összesen", csvCellState.tsubmissionformat);
            csv.Write(true);
            Int32 sor = 3;
            for (int i = 1; i <= napiertekek.Length; i++)
            {
                oszi = 1;
                csv.Cellamodi(oszi++, new DateTime(2024, 2, i).ToString("yyyy.MM.dd"), csvCellState.tsubmissionformat);
                foreach (decimal ertekf in napiertekek[i - 1]) csv.Cellamodi(oszi++, ertekf);
                csv.writesumformula(sor, oszi, "SUM(B" + sor.ToString() + ":L" + sor.ToString() + ")");
                csv.Write(true);
                sor++;
            }
            oszi = 2;
            foreach (string j in csops)
            {
                char c = Convert.ToChar(64 + oszi);
                csv.writesumformula(sor, oszi++, "SUM(" + c.ToString() + "3:" + c.ToString() + (sor - 1).ToString() + ")");
            }
            char er = Convert.ToChar(64 + oszi);
            csv.writesumformula(sor, oszi++, "SUM(" + er.ToString() + "3:" + er.ToString() + (sor - 1).ToString() + ")");
            csv.Save();

            string[] sorok = File.ReadAllLines(csv.filename);
            File.Delete(csv.filename);
            Assert.Equal(5, sorok.Length);
            Assert.Equal("2024.02.01;10;3;=SUM(B3:L3)", string.Join(";", sorok[2].Split(';').Take(4)));
            Assert.Equal("2024.02.02;0;4;=SUM(B4:L4)", string.Join(";", sorok[3].Split(';').Take(4)));
            Assert.Equal(";=SUM(B3:B4);=SUM(C3:C4);=SUM(D3:D4)", sorok[4]);
        }
    }
}
