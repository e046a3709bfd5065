/*
 * Tests for MemoryModule: how a MemoryLine splits a word into its blocks, row parity over several
 * lines, writing and looking up blocks by name, saving and loading a memory layout, and finding
 * stored restore points again through a MemoryRestoreRecord. SampleMemory supplies the shared
 * layout: one line at address 3 with a 4-bit HIGH block followed by a signed 12-bit LOW block.
 */
using System;
using System.IO;
using MemoryModule;
using Xunit;

namespace EvalkitSoftware.Tests
{
    public class MemoryModuleTests
    {
        internal static Memory SampleMemory()
        {
            var mem = new Memory();
            var line = new MemoryLine { Address = 3 };
            line.MemLine.Add(new MemoryBlock("HIGH", 4));
            line.MemLine.Add(new MemoryBlock("LOW", 12) { Signed = true });
            mem.MemoryContent.Add(line);
            return mem;
        }

        [Fact]
        public void MemoryLinePlacesTheFirstBlockMostSignificantAndSignExtends()
        {
            var line = SampleMemory().MemoryContent[0];
            // 0xAFFE gives HIGH the top four bits, 0xA, and LOW 0xFFE; read as a signed 12-bit
            // value that is 4094 - 4096 = -2.
            line.SetLine(0xAFFE);
            Assert.Equal(0xA, line.MemLine[0].Value);
            Assert.Equal(-2, line.MemLine[1].Value);
            // GetLine puts the blocks back together, so it returns the original word even though
            // LOW holds a negative value.
            Assert.Equal(0xAFFEu, line.GetLine());
        }

        [Fact]
        public void SetLineEndsForABlockWithoutLength()
        {
            var line = new MemoryLine();
            line.MemLine.Add(new MemoryBlock("EMPTY", 0));
            line.MemLine.Add(new MemoryBlock("ALL", 16));
            // The call runs on a task with a 5 second limit, so a SetLine that never gets past the
            // zero-length block fails the test instead of hanging it.
            Assert.True(System.Threading.Tasks.Task.Run(() => line.SetLine(0x1234)).Wait(5000));
            Assert.Equal(0x1234, line.MemLine[1].Value);
        }

        [Fact]
        public void RowParityLeavesTheColumnParityLineItsData()
        {
            var mem = new Memory();
            for (uint address = 0; address < 3; address++)
            {
                var line = new MemoryLine { Address = address };
                line.MemLine.Add(new MemoryBlock("DATA" + address, 16));
                mem.MemoryContent.Add(line);
                // The lines hold 0x1230, 0x1240 and 0x1250.
                mem.SetMemoryLine(address, 0x1230u + address * 0x10);
            }
            var parity = new MemoryParityCalc(MemoryParityCalc.ParityCalc.RowParity);
            parity.CalcParity(ref mem);

            Assert.Equal(0x1230u, mem.GetMemoryLine(0) & 0xFFFE);
            Assert.Equal(0x1240u, mem.GetMemoryLine(1) & 0xFFFE);
            Assert.True(parity.CheckParity(mem));
        }

        [Fact]
        public void MemoryFindsWritesSavesAndLoadsBlocks()
        {
            var mem = SampleMemory();
            Assert.True(mem.CheckMemoryConfig());
            Assert.True(mem.WriteValue("HIGH", 5));
            Assert.False(mem.WriteValue("NONE", 5));
            Assert.Null(mem.FindBlock("NONE"));
            // HIGH covers the top four bits of the line at address 3, so a value of 5 shows up as
            // 0x5000.
            Assert.Equal(0x5000u, mem.GetMemoryLine(3));

            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            mem.SaveMemoryConfig(file);
            var loaded = Memory.LoadMemoryConfig(file);
            // The loaded memory must compare equal to the saved one and keep the block values as
            // well as the layout.
            Assert.Equal(mem, loaded);
            Assert.Equal(5, loaded.FindBlock("HIGH").Value);
            Assert.ThrowsAny<Exception>(() => Memory.LoadMemoryConfig(file + ".missing"));
        }

        [Fact]
        public void MemoryRestoreRecordFindsAStoredMemoryByHashAndContent()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(dir);
            var mem = SampleMemory();
            var points = new MemoryRestorePoints { CurrentMemoryConfig = new RestorePoint(mem, "first") };
            points.StoreRestorePoints(dir + "points.xml");

            var record = new MemoryRestoreRecord();
            record.CreateMemoryRecordEntry("points.xml", mem);
            string found;
            // A fresh SampleMemory with the same content is expected to match the entry recorded
            // for mem.
            Assert.True(record.FindMemoryRecord(SampleMemory(), out found, dir));
            Assert.Equal("points.xml", found);

            var other = SampleMemory();
            other.WriteValue("LOW", 1);
            // Changing a single block value is enough to miss the record.
            Assert.False(record.FindMemoryRecord(other, out found, dir));

            File.Delete(dir + "points.xml");
            Assert.False(record.FindMemoryRecord(mem, out found, dir));
            // Once the stored file is gone, the lookup fails and the entry is expected to be
            // removed from the record.
            Assert.Empty(record.MemoryRestoreColl);
        }
    }
}
