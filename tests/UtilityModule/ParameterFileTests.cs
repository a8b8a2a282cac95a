using System;
using System.Runtime.InteropServices;
using UtilityModule.FileProtocol;
using Xunit;

namespace Tests.UtilityModule
{
    public class ParameterFileTests
    {
        /// <summary>
        /// Sequential layout gives 4 + 2 + 2 = 8 bytes with Position first, so pointers into the
        /// parsed buffer can be cast to this struct.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct AxisParam
        {
            public int Position;
            public short Speed;
            public short Mode;
        }

        /// <summary>
        /// Each known flag is twelve characters including the trailing NUL, and the same write and
        /// read must work under all three.
        /// </summary>
        [Theory]
        [InlineData("GEN_ParamV2\0")]
        [InlineData("Pmac5AxisV2\0")]
        [InlineData("GEN_ParamV5\0")]
        public unsafe void StructAndArrayBlocksAreWrittenAndReadBack(string flag)
        {
            FileProtocolWriter writer = FileProtocolWriter.Init(3, flag);
            writer.AddWithHead(7, new AxisParam { Position = -100000, Speed = 300, Mode = 2 }, 4);
            writer.AddWithHead(9, new ushort[] { 10, 20, 30 }, 1);
            byte[] file = writer.TotalBuf();

            // The header reports the index version given to Init and a total length equal to the
            // whole buffer.
            Assert.True(FileProtocolReader.ParseTotalLen(file, flag, out byte fileVer, out ushort indexVer, out uint totalLen));
            Assert.Equal(3, indexVer);
            Assert.Equal((uint)file.Length, totalLen);

            using (FileProtocolReader reader = FileProtocolReader.Init(3, file, flag))
            {
                Assert.True(reader.Parse());
                Assert.Equal(2u, reader.GetDataCount());
                AxisParam* axis = (AxisParam*)reader.GetDataByType(7);
                Assert.Equal(-100000, axis->Position);
                Assert.Equal(300, axis->Speed);
                Assert.Equal(2, axis->Mode);

                var array = reader.GetDataPointerByType(9);
                Assert.Equal(3u, reader.GetArrayCount(array));
                // Three ushort items take 3 × 2 = 6 bytes.
                Assert.Equal(6, reader.GetBufSize(array));
                Assert.Equal(30, *(ushort*)reader.GetArrayItem(array, 2));
                // Index 3 is one past the last item, so it gives a null pointer instead of reading
                // further.
                Assert.True(reader.GetArrayItem(array, 3) == null);
                // Index 1 is the second block added, the ushort array, and its item 1 is 20.
                Assert.Equal(20, ((ushort*)reader.GetArrayBuf(reader.GetDataPointerByIndex(1)))[1]);
                // Block 0 is the struct, and its first four bytes are Position.
                Assert.Equal(-100000, *(int*)reader.GetDataPtr((ushort)0));
                Assert.Null(reader.GetDataPointerByType(8));
                // The version 4 passed for block 7 is expected back only under the V5 flag; the
                // other flags report 0.
                Assert.Equal(flag == "GEN_ParamV5\0" ? 4 : 0, reader.GetDataVersionByType(7));
            }
        }

        [Fact]
        public void VersionFiveHeaderGivesIndexVersionAndLength()
        {
            FileProtocolWriter writer = FileProtocolWriter.Init(5, "GEN_ParamV5\0");
            writer.AddWithHead(1, 42);
            byte[] file = writer.TotalBuf();
            Assert.True(FileProtocolReader.ParseFileV5(file, out ushort indexVer, out uint totalLen));
            Assert.Equal(5, indexVer);
            Assert.Equal((uint)file.Length, totalLen);
            // A 10-byte buffer without a valid V5 header is refused.
            Assert.False(FileProtocolReader.ParseFileV5(new byte[10], out indexVer, out totalLen));
        }

        [Fact]
        public void WrongFlagVersionOrBrokenBufferIsRefused()
        {
            FileProtocolWriter writer = FileProtocolWriter.Init(1, "GEN_ParamV2\0");
            writer.AddWithHead(7, new int[] { 1, 2 });
            byte[] file = writer.TotalBuf();

            // An unknown flag of the same twelve-character length gives no writer or reader at
            // all.
            Assert.Null(FileProtocolWriter.Init(1, "OTHER_Flag\0\0"));
            Assert.Null(FileProtocolReader.Init(1, file, "OTHER_Flag\0\0"));
            // A known flag or index version that differs from the one the file was written with
            // makes Parse fail.
            Assert.False(FileProtocolReader.Init(1, file, "Pmac5AxisV2\0").Parse());
            Assert.False(FileProtocolReader.Init(2, file, "GEN_ParamV2\0").Parse());

            // Dropping the last byte, or changing the byte ten from the end, also makes Parse
            // fail.
            byte[] truncated = new byte[file.Length - 1];
            Array.Copy(file, truncated, truncated.Length);
            Assert.False(FileProtocolReader.Init(1, truncated, "GEN_ParamV2\0").Parse());

            byte[] broken = (byte[])file.Clone();
            broken[broken.Length - 10] = 0x7F;
            Assert.False(FileProtocolReader.Init(1, broken, "GEN_ParamV2\0").Parse());
            // The untouched buffer still parses, so the refusals above come from the changes
            // alone.
            Assert.True(FileProtocolReader.Init(1, file, "GEN_ParamV2\0").Parse());
        }
    }
}
