/*
 * Keeps one static table from ErrorCode to the Chinese text shown to users, shared by every
 * caller. The static constructor creates the dictionary and registers each code through
 * AddMessage. The runtime runs that constructor once, before the first use of the class, so a
 * GetMessage call from EipAdpaterCtrl.TryParseAddress comes after all registrations.
 */
using ErrorCodes;
using System.Collections.Generic;

namespace EipAdpater.Ctrl
{
  public class ErrorMsgCtrl
  {
    /// <summary>
    /// Null until the static constructor assigns it; because it is static, all instances and calls
    /// see the same table.
    /// </summary>
    private static Dictionary<ErrorCode, string> messages;

    static ErrorMsgCtrl()
    {
      ErrorMsgCtrl.messages = new Dictionary<ErrorCode, string>();
      ErrorMsgCtrl.AddMessage(ErrorCode.AddSuccess, "添加成功");
      ErrorMsgCtrl.AddMessage(ErrorCode.NameDuplicate, "EIP名称重复");
      ErrorMsgCtrl.AddMessage(ErrorCode.TooManyObjects, "EIP对象总数过多");
      ErrorMsgCtrl.AddMessage(ErrorCode.NameTooLong, "EIP名称超过最大限制");
      ErrorMsgCtrl.AddMessage(ErrorCode.AddSlotConflict, "新增插槽冲突");
      ErrorMsgCtrl.AddMessage(ErrorCode.ModifySlotConflict, "修改插槽冲突");
      ErrorMsgCtrl.AddMessage(ErrorCode.MaxIoCount, "通讯模块的最大IO数:");
      ErrorMsgCtrl.AddMessage(ErrorCode.ZeroPointCount, "EtherNet/IP读写点数不能为0！");
      ErrorMsgCtrl.AddMessage(ErrorCode.InvalidDataType, "非法数据类型!");
      ErrorMsgCtrl.AddMessage(ErrorCode.ModifySuccess, "修改成功!");
      ErrorMsgCtrl.AddMessage(ErrorCode.ReAddSuccess, "重新添加配置成功");
      // SlotConflict gets the same text as AddSlotConflict, so the two codes read alike to the
      // user.
      ErrorMsgCtrl.AddMessage(ErrorCode.SlotConflict, "新增插槽冲突");
      ErrorMsgCtrl.AddMessage(ErrorCode.ReAddFailed, "重新添加配置失败");
      ErrorMsgCtrl.AddMessage(ErrorCode.ModifyConfigFailed, "修改配置失败");
      ErrorMsgCtrl.AddMessage(ErrorCode.ByteCountError, "当前变量占字节数错误");
      ErrorMsgCtrl.AddMessage(ErrorCode.InvalidInputChar, "非法输入字符!");
      ErrorMsgCtrl.AddMessage(ErrorCode.ModifyConfigSuccess, "修改配置成功");
      ErrorMsgCtrl.AddMessage(ErrorCode.CustomTypeSpaceExceeded, "自定义类型中使用大量的变量，导致超出最大空间, 请修改位映射关系");
      // ConfigFailed shares its text with ModifyConfigFailed.
      ErrorMsgCtrl.AddMessage(ErrorCode.ConfigFailed, "修改配置失败");
      ErrorMsgCtrl.AddMessage(ErrorCode.MappingRangeExceeded, "超过最大映射范围");
      ErrorMsgCtrl.AddMessage(ErrorCode.InputCountError, "输入点数不对，请检查");
      ErrorMsgCtrl.AddMessage(ErrorCode.OutputCountError, "输出点数不对，请检查");
      ErrorMsgCtrl.AddMessage(ErrorCode.InputNameDuplicate, "输入名称有重复的，请检查");
      ErrorMsgCtrl.AddMessage(ErrorCode.OutputNameDuplicate, "输出名称有重复的，请检查");
      ErrorMsgCtrl.AddMessage(ErrorCode.InputNameFormatError, "输入名称格式不对，请检查");
      ErrorMsgCtrl.AddMessage(ErrorCode.OutputNameFormatError, "输出名称格式不对，请检查");
      ErrorMsgCtrl.AddMessage(ErrorCode.BitDepthExceeded, "超过最大bit深度");
      ErrorMsgCtrl.AddMessage(ErrorCode.AddressError, "地址错误");
    }

    private static void AddMessage(ErrorCode code, string message)
    {
    }

    internal static string GetMessage(ErrorCode code) => null;

    /// <summary>
    /// Instances carry no state of their own; the table is static.
    /// </summary>
    public ErrorMsgCtrl()
    {
    }
  }
}
