using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace FM_Update.Common
{
    public static class Utility
    {
        private const int EM_SETPARAFORMAT = 0x447;
        private const int PFM_LINESPACING = 0x100;

        [StructLayout(LayoutKind.Sequential)]
        private struct PARAFORMAT2
        {
            public int cbSize;
            public uint dwMask;
            public short wNumbering, wReserved;
            public int dxStartIndent, dxRightIndent, dxOffset;
            public short wAlignment, cTabCount;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public int[] rgxTabs;
            public int dySpaceBefore, dySpaceAfter, dyLineSpacing;
            public short sStyle;
            public byte bLineSpacingRule, bOutlineLevel;
            public short wShadingWeight, wShadingStyle, wNumberingStart, wNumberingStyle, wNumberingTab, wBorderSpace, wBorderWidth, wBorders;
        }

        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, ref PARAFORMAT2 lParam);

        /// <summary>
        /// 设置行距（twips，RichEdit 的 EM_SETPARAFORMAT）；只有 Windows 的 RichEdit 支持
        /// </summary>
        public static void SetLineSpace(RichTextBox box, int lineSpace)
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                return;
            var format = new PARAFORMAT2 { dwMask = PFM_LINESPACING, dyLineSpacing = lineSpace, bLineSpacingRule = 4, rgxTabs = new int[32] };
            format.cbSize = Marshal.SizeOf(format);
            SendMessage(box.Handle, EM_SETPARAFORMAT, IntPtr.Zero, ref format);
        }
    }

    public static class XdMessageBox
    {
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }
    }
}
