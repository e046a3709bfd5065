/*
 * Tests for the HelperLibrary helpers: the C define parser, the term parser, byte conversions, the
 * singleton base, the hex file parser, CRC16 and the configuration serializer. Each test builds
 * its own input, mostly a temporary file or an in-memory reader, and checks what the helper
 * returns or changes. SlowSingleton and SampleConfig are small subclasses of Singleton and
 * Configuration that give the singleton and serializer tests something they can watch.
 */
using System;
using System.Collections.Generic;
using System.IO;
using HelperLibrary;
using Xunit;

namespace EvalkitSoftware.Tests
{
    public class HelperLibraryTests
    {
        /// <summary>
        /// Path.GetTempFileName creates the empty file first, so WriteAllText fills an existing
        /// file; nothing deletes it afterwards.
        /// </summary>
        static string TempFile(string content)
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, content);
            return path;
        }

        [Fact]
        public void CDefineParserReadsHexAndDecimalDefinesAndSkipsTheRest()
        {
            // VERSION 1.5 is not an integer and must be skipped, and CMD_C comes after the #if 7
            // block to show that reading goes on past it.
            string file = TempFile("#ifndef X\n#define CMD_A 0x1F\n#define CMD_B 12\n#define VERSION 1.5\n#if 7\n#endif\n#define CMD_C 3\n#endif\n");
            var parser = new CDefineParser();
            Assert.True(parser.OpenFile(file));
            // A second OpenFile on a parser that already has a file open is expected to return
            // false.
            Assert.False(parser.OpenFile(file));
            var defines = new List<StringValuePair>();
            parser.ParseFile(ref defines);
            parser.CloseFile();

            Assert.Equal(new[] { "CMD_A", "CMD_B", "CMD_C" }, defines.ConvertAll(d => d.Name).ToArray());
            // 0x1F is expected to come back as 31, so hex and decimal both turn into plain
            // integers.
            Assert.Equal(new[] { 0x1F, 12, 3 }, defines.ConvertAll(d => d.Value).ToArray());
            Assert.False(new CDefineParser().OpenFile(file + ".missing"));
        }

        [Fact]
        public void ParserReadsEveryTermAcrossLinesCommentsAndSuffixes()
        {
            TextReader reader = new StringReader("a;\nx = 4 /2;\n/* one\n\ntwo */ 0x1Fu 1.5  \n\nb");
            var parser = new Parser(ref reader);
            var terms = new List<string>();
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // With a German culture the decimal separator is a comma, so the expected double 1.5
            // shows that the parser reads numbers independently of the thread culture.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                while (parser.NextTerm())
                {
                    if (parser.IsIdentifier) terms.Add(parser.ParsedIdentifier);
                    else if (parser.IsSpecialChar) terms.Add(parser.ParsedSpecialChar.ToString());
                    else if (parser.IsInteger) terms.Add("int " + parser.ParsedInteger);
                    else if (parser.IsDouble) terms.Add("double " + parser.ParsedDouble.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    else if (parser.IsComment) terms.Add(parser.ParsedComment);
                }
            }
            finally
            {
                // The culture is restored in finally so that a failed assertion does not leave
                // later tests on the thread with de-DE.
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
            // The expected terms show that "4 /2" stays a division, that the comment's line breaks
            // are dropped, and that 0x1Fu gives int 31 followed by a separate identifier "u".
            Assert.Equal(new[] { "a", ";", "x", "=", "int 4", "/", "int 2", ";", "/* onetwo */", "int 31", "u", "double 1.5", "b" }, terms.ToArray());
        }

        [Fact]
        public void ByteConversionsSwapTheBytesOfAWordAndWriteZeroInBinary()
        {
            // The two bytes of the word trade places, so 0x1234 becomes 0x3412.
            Assert.Equal((ushort)0x3412, ByteConversions.SwapEndianess(0x1234));
            // Zero is expected to give "0", not an empty string.
            Assert.Equal("0", ByteConversions.IntToBinary(0));
            Assert.Equal("110", ByteConversions.IntToBinary(6));
        }

        [Fact]
        public void SingletonHandsOutItsInstanceOnlyAfterInit()
        {
            var first = new System.Threading.Thread(() => { var _ = SlowSingleton.Instance; });
            first.Start();
            // Init sets Started before it sleeps for 300 ms, so once the wait returns the first
            // thread is inside Init.
            Assert.True(SlowSingleton.Started.WaitOne(5000));
            // This second Instance call is expected to block until Init finishes, so Ready has to
            // be true here rather than a half-built instance being returned.
            Assert.True(SlowSingleton.Instance.Ready);
            first.Join();
        }

        [Fact]
        public void HexFileParserReadsTheDateLineAndTheBytePairs()
        {
            string file = TempFile("Firmware image 24/05/17\n0000 A5 5A\n0002 01 ff\n");
            var parser = new HexFileParser();
            Assert.True(parser.OpenFile(file));
            var date = new Date();
            var data = new List<byte>();
            parser.parseFile(ref date, ref data);
            parser.CloseFile();

            // The date line "24/05/17" is expected to come back as new Date(17, 5, 24), with the
            // parts in the reverse of their written order.
            Assert.Equal(new Date(17, 5, 24), date);
            Assert.Equal(new byte[] { 0xA5, 0x5A, 0x01, 0xFF }, data.ToArray());
        }

        [Theory]
        [InlineData("Firmware 24/05/17\n0000 A5 5A\n")]
        [InlineData("Firmware image 24/05/17\n0000 A5\n")]
        public void HexFileParserThrowsOnAWrongLine(string content)
        {
            var parser = new HexFileParser();
            parser.OpenFile(TempFile(content));
            var date = new Date();
            var data = new List<byte>();
            Assert.Throws<LoggedException>(() => parser.parseFile(ref date, ref data));
        }

        [Fact]
        public void Crc16PadsTheDataToItsSize()
        {
            var crc = new CRC16();
            crc.Size = 4;
            // A single byte with Size 4 should be padded in place, which the Count check below
            // confirms.
            var data = new List<byte> { 0x01 };
            ushort padded = crc.CalcCRC(data);

            Assert.Equal(4, data.Count);
            // The padded result must equal the CRC of the data with explicit zero bytes and must
            // differ once the last byte changes.
            Assert.Equal(padded, crc.CalcCRC(new List<byte> { 0x01, 0, 0, 0 }));
            Assert.NotEqual(padded, crc.CalcCRC(new List<byte> { 0x01, 0, 0, 1 }));
            crc.Size = 3;
            // A size of 3 is expected to read back as 4.
            Assert.Equal(4u, crc.Size);
        }

        [Fact]
        public void ConfigurationSerializerWritesTheDefaultsWhenTheFileIsMissingAndReadsThemBack()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            Configuration config = new SampleConfig();
            // The file does not exist yet, so GetConfiguration is expected to create it from
            // SetToDefaultValues.
            ConfigurationSerializer.GetConfiguration(ref config, file);
            Assert.True(File.Exists(file));
            Assert.Equal(256, ((SampleConfig)config).BlockLength);

            ((SampleConfig)config).BlockLength = 128;
            ConfigurationSerializer.WriteConfiguration(config, file);
            Configuration reread = new SampleConfig();
            ConfigurationSerializer.GetConfiguration(ref reread, file);
            Assert.Equal(128, ((SampleConfig)reread).BlockLength);
            // Name was never changed, so the default written at creation has to survive the write
            // and read back.
            Assert.Equal("Pgsisi2", ((SampleConfig)reread).Name);
        }
    
    }

    public class SlowSingleton : Singleton<SlowSingleton>
    {
        /// <summary>
        /// Started is static and never reset, so it only marks the first Init in the process.
        /// </summary>
        public static readonly System.Threading.ManualResetEvent Started = new System.Threading.ManualResetEvent(false);
        public bool Ready;

        protected override void Init()
        {
            Started.Set();
            System.Threading.Thread.Sleep(300);
            Ready = true;
        }
    }

    public class SampleConfig : Configuration
    {
        public int BlockLength;
        public string Name;

        public override void SetToDefaultValues()
        {
            BlockLength = 256;
            Name = "Pgsisi2";
        }
    }
}
