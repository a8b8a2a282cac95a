/*
 * Native-layout range record whose IntPtr field can chain to another record.
 */
using System;
using System.Runtime.InteropServices;
using AnonAddress.Datas;
using Support;

namespace AnonAddress.Core
{
	[StructLayout(LayoutKind.Sequential)]
	public struct Dll_AnonymousRegSectStruct
	{
		public UInt32 Min;
		public UInt32 Max;
		public IntPtr NextRegRange;
	}
}
