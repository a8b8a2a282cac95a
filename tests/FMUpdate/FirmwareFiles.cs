using System;
using System.Collections.Generic;
using System.IO;

namespace Tests.FMUpdate
{
    /// <summary>
    /// Builds PLC firmware files in the layouts PLCFile reads, and reads the boot-loader
    /// stand-in's image back.
    /// </summary>
    public static class FirmwareFiles
    {
        public class Section
        {
            public uint MemAddr;
            public uint Descript;
            public byte[] Data;
        }

        public static List<Section> Sections(params (uint mem, uint descript, int length)[] specs)
        {
            var random = new Random(specs.Length);
            var list = new List<Section>();
            foreach (var spec in specs)
            {
                var data = new byte[spec.length];
                random.NextBytes(data);
                list.Add(new Section { MemAddr = spec.mem, Descript = spec.descript, Data = data });
            }
            return list;
        }

        /// <summary>
        /// A version 2 .sys file: FW info and sections stored 16-bit swapped, then the descriptor
        /// (FW info offset, section count, section table, downMode), its offset and the version.
        /// </summary>
        public static string Sys(string dir, List<Section> sections, int downMode)
        {
            var body = new MemoryStream();
            body.Write(new byte[] { 1, 2, 1, 2, 1, 9, 3, 14, 2 }, 0, 9);
            body.SetLength(16);
            body.Position = 16;
            var table = new MemoryStream();
            foreach (Section s in sections)
            {
                Write(table, (uint)body.Position, s.MemAddr, (uint)s.Data.Length, s.Descript);
                body.Write(s.Data, 0, s.Data.Length);
            }
            if (body.Length % 2 == 1) body.WriteByte(0);
            byte[] swapped = body.ToArray();
            for (int i = 0; i < swapped.Length; i += 2)
            {
                byte t = swapped[i]; swapped[i] = swapped[i + 1]; swapped[i + 1] = t;
            }
            var file = new MemoryStream();
            file.Write(swapped, 0, swapped.Length);
            Write(file, 0, (uint)sections.Count);
            table.WriteTo(file);
            Write(file, (uint)downMode, (uint)swapped.Length, 2);
            string path = Path.Combine(dir, "fw.sys");
            File.WriteAllBytes(path, file.ToArray());
            return path;
        }

        /// <summary>
        /// A .fwd package with one version 2 firmware: header, index block (types 0x10F, 0x111,
        /// 0x112, 0x113), FW info, version info, section count, section table, section data.
        /// </summary>
        public static string Fwd(string dir, List<Section> sections)
        {
            var file = new MemoryStream();
            file.Write(new byte[] { 0, 0, 0, 5, 0, 0, 0, 0 }, 0, 8);
            const int index = 16, fwInfo = 56, version = 72, secInfo = 88, table = 100;
            Write(file, index, index + 8 + 32);
            file.Write(new byte[] { 4, 0, 0, 0, 1, 0, 7, 0 }, 0, 8);
            foreach (var entry in new[] { (271, version), (273, secInfo), (274, table), (275, fwInfo) })
            {
                Write(file, (uint)entry.Item1, (uint)entry.Item2);
            }
            Write(file, 0, 3, 0, 2);
            Write(file, 0);
            file.Write(new byte[] { 1, 2, 1, 2, 1, 9, 3, 14, 2, 0, 0, 0 }, 0, 12);
            Write(file, 0, 0, (uint)sections.Count);
            Write(file, 0);
            uint dataStart = (uint)(table + 4 + 16 * sections.Count);
            foreach (Section s in sections)
            {
                Write(file, dataStart, s.MemAddr, (uint)s.Data.Length, s.Descript);
                dataStart += (uint)s.Data.Length;
            }
            foreach (Section s in sections)
                file.Write(s.Data, 0, s.Data.Length);
            string path = Path.Combine(dir, "fw.fwd");
            File.WriteAllBytes(path, file.ToArray());
            return path;
        }

        /// <summary>
        /// The stand-in's image: address → bytes of each contiguous run.
        /// </summary>
        public static Dictionary<uint, byte[]> ReadImage(string path)
        {
            var runs = new Dictionary<uint, byte[]>();
            using (var reader = new BinaryReader(File.OpenRead(path)))
            {
                while (reader.BaseStream.Position < reader.BaseStream.Length)
                {
                    uint address = reader.ReadUInt32();
                    runs[address] = reader.ReadBytes(reader.ReadInt32());
                }
            }
            return runs;
        }

        private static void Write(Stream stream, params uint[] values)
        {
            foreach (uint v in values)
                stream.Write(BitConverter.GetBytes(v), 0, 4);
        }
    }
}
