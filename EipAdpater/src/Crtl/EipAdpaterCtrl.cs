/*
 * Implements ICfgCtrl and ICfgCtrl2 for EipAdpaterData, and maps between a data type name and a
 * one-byte type code with its byte size. TryParseAddress reads the name and, when it rejects one,
 * shows a modal Windows Forms message box with text from ErrorMsgCtrl.GetMessage. TryFormatAddress
 * maps a code and size back to a name, so the four names the parser accepts come back unchanged.
 * Both are static and touch no instance state.
 */
using DataSystem.ModuleConfigData.EipAdpaterConfig;
using EipAdpater.Ctrl;
using EipAdpater.Model;
using Interface.Common;
using Interface.Communication;
using Interface.ConfigModule;
using Support;
using System;
using System.Collections.Generic;
using UtilityModule.CommonConfig;

namespace EipAdpater.Crtl
{
  public class EipAdpaterCtrl : ICfgCtrl ,ICfgCtrl2
  {
    //创建函数委托
    public static UtilityModule.CommonConfig.Func<bool> IsSupport;
    private ushort version;
    public static UtilityModule.CommonConfig.Func<int> GetEIPDevMaxNum;

    public bool CfgDataToSaveData(ICfgData cfgData, out ISaveData saveData)
    {
      saveData = null;
      return true;
    }


    internal EipAdpaterSaveData ConvertToSaveData(EipAdpaterData data)
    {
      return null;
    }

    public bool SaveDataToCfgData(ISaveData saveData, out ICfgData cfgData)
    {
      cfgData = null;
      return true;
    }


    internal EipAdpaterData ConvertToData(EipAdpaterSaveData saveData)
    {
      return null;
    }

    public bool ReadData(IComm comm, out ICfgData cfgData)
    {
      cfgData = null;
      return true;
    }

    public bool WriteData(IComm comm, ICfgData cfgData)=> true;

    public bool ReadData(IComm comm, out ICfgData cfgData, out string errMsg)
    {
      cfgData = null;
      errMsg = string.Empty;
      return true;
    }

    public bool WriteData(IComm comm, ICfgData cfgData, out string errMsg)
    {
      errMsg = string.Empty;
      return true;
    }


    private static byte[] SerializeData(EipAdpaterData data)
    {
      return null;
    }


    private static List<byte> AppendInputData(EipAdpaterData data, List<byte> buffer)
    {
      return null;
    }


    private static List<byte> AppendOutputData(EipAdpaterData data, List<byte> buffer)
    {
      return null;
    }


    private bool TryFillData(byte[] buffer, EipAdpaterData data)
    {
      return true;
    }


    /// <summary>
    /// Trims and upper-cases text before any check, so text must not be null. It then checks kind,
    /// length and name in that order, and the first failure shows its message and returns false.
    /// Example: " dint " becomes "DINT", giving typeCode 194 and size 4.
    /// </summary>
    internal static bool TryParseAddress(string text, int kind, out byte typeCode, out uint size)
    {
      typeCode = 0;
      string str = text.Trim().ToUpper();
      // Kinds 1 and 2 fail whatever the text, and leave size at 255 rather than the 65535 set by
      // the other failures.
      if (kind == 1 || kind == 2)
      {
        size = byte.MaxValue;
        System.Windows.Forms.MessageBox.Show(ErrorMsgCtrl.GetMessage(ErrorCodes.ErrorCode.InvalidDataType));
        return false;
      }
      // Text of 6 or more characters, longer than any type name, is reported as a byte count
      // error; shorter text goes on to the switch.
      if (str.Length >= 6)
      {
        size = ushort.MaxValue;
        typeCode = 0;
        System.Windows.Forms.MessageBox.Show(ErrorMsgCtrl.GetMessage(ErrorCodes.ErrorCode.ByteCountError));
        return false;
      }
      switch (str)
      {
        case "INT":
          typeCode = 193;
          size = 2U;
          return true;
        case "DINT":
          typeCode = 194;
          size = 4U;
          return true;
        case "REAL":
          typeCode = 202;
          size = 4U;
          return true;
        // BOOL shares typeCode 193 with INT and differs only by size 1, which TryFormatAddress
        // uses to tell the two apart.
        case "BOOL":
          typeCode = 193;
          size = 1U;
          return true;
        default:
          size = ushort.MaxValue;
          typeCode = 0;
          System.Windows.Forms.MessageBox.Show(ErrorMsgCtrl.GetMessage(ErrorCodes.ErrorCode.InvalidInputChar));
          return false;
      }
    }


    /// <summary>
    /// Never fails: an unknown code yields "INT". Code 194 gives "DINT" at size 4, "UINT" at size 2
    /// and "INT" otherwise; 193 gives "BOOL" only at size 1; 202 is "REAL" at any size. Example:
    /// (193, 2) gives "INT", matching what TryParseAddress produced.
    /// </summary>
    internal static bool TryFormatAddress(byte typeCode, uint size, out string typeName)
    {
      typeName = "";
      switch (typeCode)
      {
        case 193:
          typeName = size != 1U ? "INT" : "BOOL";
          return true;
        case 194:
          typeName = size != 4U ? (size != 2U ? "INT" : "UINT") : "DINT";
          return true;
        case 202:
          typeName = "REAL";
          return true;
        default:
          typeName = "INT";
          return true;
      }
    }


    internal bool TryDeserialize(byte[] buffer, out EipAdpaterData data)
    {
      data = null;
      return true;
    }


    internal static byte[] UIntToBytes(uint value)
    {
      return null;
    }


    internal static uint BytesToUInt(byte[] bytes)
    {
      return 0;
    }


    internal static byte[] ExtractBytes(byte[] source, int offset, int length)
    {
      return null;
    }

    public bool CompareObject(EipAdpaterData oldData, EipAdpaterData newData)
    {
      return true;
    }
  }
}
