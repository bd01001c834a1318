/*
 * Tests the string, number, profile XML, date, format and file helpers of obratiacommon.strproc,
 * and for replacement and file reading also the same-named kprint.strproc.
 */
using System;
using System.Threading.Tasks;
using obratiacommon;
using Xunit;

namespace obratia.Tests.obratiacommon
{
    public class StrprocTests
    {
        [Fact]
        public void DocumentNumberIncrementKeepsPrefixAndWidth()
        {
            // The trailing digits are incremented and keep their width, so SZ0099 becomes SZ0100;
            // an id with no digits comes back unchanged.
            Assert.Equal("AB13", strproc.IncrementBizAzon("AB12"));
            Assert.Equal("SZ0100", strproc.IncrementBizAzon("SZ0099"));
            Assert.Equal("ABC", strproc.IncrementBizAzon("ABC"));
            Assert.Equal("SZ20240002", strproc.IncrementBizAzon("SZ20240001"));
        }

        [Fact]
        public void RoundingAwayFromZeroAndToMultiples()
        {
            // Halves round away from zero, and precision 5 rounds to a multiple of 5: 12.5 / 5 =
            // 2.5, which rounds to 3, giving 15.
            Assert.Equal(3, strproc.RoundToPrecision(2.5, 0));
            Assert.Equal(-3, strproc.RoundToPrecision(-2.5, 0));
            Assert.Equal(15, strproc.RoundToPrecision(12.5, 5));
            Assert.Equal(1.24, strproc.RoundToPrecision(1.2351, 2), 10);
        }

        [Fact]
        public void ProfileParametersRoundTrip()
        {
            string profil = "<profil></profil>";
            strproc.SetIntegerParam(ref profil, "lap", 42);
            Assert.Equal(42, strproc.FindIntegerParam(profil, "lap", 0));
            Assert.Equal("x", strproc.FindStringParam(profil, "nincs", "x"));
            // Text that is not XML gives the default instead of throwing.
            Assert.Equal(7, strproc.FindIntegerParam("not xml", "lap", 7));
        }

        [Fact]
        public void StringPadding()
        {
            Assert.Equal("007", "7".strzero(3));
            Assert.Equal(42, "0042".strzeroreverse());
            // Any non-digit makes strzeroreverse return 0.
            Assert.Equal(0, "12a3".strzeroreverse());
            Assert.Equal("  ab", "ab".jobbra(4));
        }

        [Fact]
        public async Task MindStringCsereEndsWhenTheReplacementHoldsTheSearchText()
        {
            // The replacement contains the search text "\n", so a replace-until-none-left loop
            // could run forever; racing a 5-second delay makes that fail the test instead of
            // hanging it.
            var t = Task.Run(() => "\nb".MindStringCsere("\n", "\r\n") + global::kprint.strproc.MindStringCsere("\nb", "\n", "\r\n"));
            Assert.Same(t, await Task.WhenAny(t, Task.Delay(5000)));
            Assert.Equal("\r\nb\r\nb", await t);
        }

        [Fact]
        public void ContainsAnyAndOnNoTextFindsNoWord()
        {
            Assert.False(((string)null).ContainsAnyAnd("A"));
            Assert.False("".ContainsAnyAnd("A"));
        }

        [Fact]
        public void MonthStartDefaultIsTheFirstOfNextMonth()
        {
            DateTime ma = DateTime.Today;
            // The expected value is computed from today, so it changes with the run date.
            Assert.Equal(new DateTime(ma.Year, ma.Month, 1).AddMonths(1).ToString("yyyy.MM.dd"), strproc.GetMetaDateDefaultErtek(12, "yyyy.MM.dd"));
        }

        [Fact]
        public void ReadByteArrayFromFileLeavesTheFileFree()
        {
            string f = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllBytes(f, new byte[] { 1, 2 });
            Assert.Equal(new byte[] { 1, 2 }, strproc.ReadByteArrayFromFile(f));
            Assert.Equal(new byte[] { 1, 2 }, global::kprint.strproc.ReadByteArrayFromFile(f));
            // Rewriting and deleting the file right after both reads would throw if either method
            // had left it open.
            System.IO.File.WriteAllBytes(f, new byte[] { 3 });
            System.IO.File.Delete(f);
        }

        [Fact]
        public void NumberFormatListPreviewsTheSampleNumber()
        {
            var f = strproc.GetMetaFormatum(1)[0];
            Assert.Equal("{{:#,##0.00;(#,##0.00)}}", f.Key);
            // The value is the sample number 1234567.1234 formatted with the key's pattern under
            // the current culture.
            Assert.Equal(1234567.1234.ToString("#,##0.00;(#,##0.00)"), f.Value);
        }
    }
}
