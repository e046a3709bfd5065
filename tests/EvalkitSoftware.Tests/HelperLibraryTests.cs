using System;
using System.Collections.Generic;
using System.IO;
using HelperLibrary;
using Xunit;

namespace EvalkitSoftware.Tests
{
    public class HelperLibraryTests
    {
        static string TempFile(string content)
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, content);
            return path;
        }

        [Fact]
        public void CDefineParserReadsHexAndDecimalDefinesAndSkipsTheRest()
        {
            string file = TempFile("#ifndef X\n#define CMD_A 0x1F\n#define CMD_B 12\n#define VERSION 1.5\n#define CMD_C 3\n#endif\n");
            var parser = new CDefineParser();
            Assert.True(parser.OpenFile(file));
            Assert.False(parser.OpenFile(file));
            var defines = new List<StringValuePair>();
            parser.ParseFile(ref defines);
            parser.CloseFile();

            Assert.Equal(new[] { "CMD_A", "CMD_B", "CMD_C" }, defines.ConvertAll(d => d.Name).ToArray());
            Assert.Equal(new[] { 0x1F, 12, 3 }, defines.ConvertAll(d => d.Value).ToArray());
            Assert.False(new CDefineParser().OpenFile(file + ".missing"));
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
            var data = new List<byte> { 0x01 };
            ushort padded = crc.CalcCRC(data);

            Assert.Equal(4, data.Count);
            Assert.Equal(padded, crc.CalcCRC(new List<byte> { 0x01, 0, 0, 0 }));
            Assert.NotEqual(padded, crc.CalcCRC(new List<byte> { 0x01, 0, 0, 1 }));
            crc.Size = 3;
            Assert.Equal(4u, crc.Size);
        }

        [Fact]
        public void ConfigurationSerializerWritesTheDefaultsWhenTheFileIsMissingAndReadsThemBack()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            Configuration config = new SampleConfig();
            ConfigurationSerializer.GetConfiguration(ref config, file);
            Assert.True(File.Exists(file));
            Assert.Equal(256, ((SampleConfig)config).BlockLength);

            ((SampleConfig)config).BlockLength = 128;
            ConfigurationSerializer.WriteConfiguration(config, file);
            Configuration reread = new SampleConfig();
            ConfigurationSerializer.GetConfiguration(ref reread, file);
            Assert.Equal(128, ((SampleConfig)reread).BlockLength);
            Assert.Equal("Pgsisi2", ((SampleConfig)reread).Name);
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
