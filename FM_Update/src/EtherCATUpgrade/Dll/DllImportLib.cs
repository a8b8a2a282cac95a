using System;
using System.Runtime.InteropServices;

namespace FM_Update.EtherCATUpgrade.Dll
{
    /// <summary>
    /// 调用 EtherCAT 主站库（基于 SOEM）：打开网卡扫描从站，按站号用 FoE 批量写固件
    /// </summary>
    public static class DllImportLib
    {
        private const string Lib = "SOEMLib";

        /// <summary>
        /// 打开网卡（NetworkInterface.Id）并扫描从站，返回从站个数，失败为负
        /// </summary>
        [DllImport(Lib, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SOEM_InitAdapterAndScanSalve(string adapter);

        /// <summary>
        /// 把文件写到 stations 所指的 count 个站，password 为 FoE 密码；成功为 0
        /// </summary>
        [DllImport(Lib, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int ECT_FoeWriteBatchUp(string file, uint password, IntPtr stations, ushort count);

        /// <summary>
        /// 批量写的进度 0..100
        /// </summary>
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)]
        public static extern int ECT_FoeWriteProcess();

        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)]
        public static extern void ECT_Close();

        /// <summary>
        /// 取出库的打印信息（GB2312），写入 2048 字节的缓冲区；没有新信息时为空串
        /// </summary>
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)]
        public static extern void ECT_GetPrintInfo(IntPtr buffer);
    }
}
