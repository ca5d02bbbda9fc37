using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using Xunit;

namespace ElteLix.Library.Tests
{
    /// <summary>
    /// 003: the two CSV writers, which format the same row differently.
    /// </summary>
    public class CsvWriterTests
    {
        private static readonly DateTime Date = new DateTime(2024, 1, 2, 13, 4, 5);

        private static string Written(Action<MemoryStream> write)
        {
            var stream = new MemoryStream();
            write(stream);
            return new UTF8Encoding(false).GetString(stream.ToArray());
        }

        [Fact]
        public void LibraryWriter_QuotesEveryValue_BoolAsDigit_NullAsEmpty()
        {
            var previous = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                var text = Written(stream =>
                {
                    using (var writer = new CsvWriter(stream, new UTF8Encoding(false)))
                    {
                        writer.Write("say \"hi\"");
                        writer.Write(true);
                        writer.Write(Date);
                        writer.Write(null);
                        writer.WriteNewLine();
                    }
                });

                Assert.Equal("\"say \"\"hi\"\"\",\"1\",\"01/02/2024 13:04:05\",\"\"" + Environment.NewLine, text);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = previous;
            }
        }

        [Fact]
        public void SharedWriter_QuotesOnlyText_WritesBoolAndSortableDate()
        {
            var text = Written(stream =>
            {
                using (var writer = new ElteLix.Shared.Library.CsvWriter(stream, new UTF8Encoding(false)))
                {
                    writer.Write("say \"hi\"");
                    writer.Write(true);
                    writer.Write(Date);
                    writer.WriteNewLine();
                    writer.Write(7);
                }
            });

            Assert.Equal("\"say \"\"hi\"\"\",True,2024-01-02T13:04:05" + Environment.NewLine + "7", text);
        }

        [Fact]
        public void SharedWriter_KeepsAQuoteCharAndAGermanDecimalInOneFieldEach()
        {
            var previous = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var text = Written(stream =>
                {
                    using (var writer = new ElteLix.Shared.Library.CsvWriter(stream, new UTF8Encoding(false)))
                    {
                        writer.Write('"');
                        writer.Write(1.5m);
                    }
                });

                Assert.Equal("\"\"\"\",1.5", text);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = previous;
            }
        }

        [Fact]
        public void SharedWriter_RejectsANullString()
        {
            using (var writer = new ElteLix.Shared.Library.CsvWriter(new MemoryStream()))
                Assert.Throws<ArgumentNullException>(() => writer.Write(null));
        }
    }
}
