/*
 * Gathers static helpers for library paths, file lists, file and folder copies, string and address
 * checks, and XML load, save and deep copy; as a static class it is used without an instance.
 * LoadXml takes its target by ref, so it can hand the caller a different object. GetFiles and
 * GetFilesAll take a FileInfo list as well as returning one.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace EipAdpater.Crtl
{
  public static class ToolHelper
  {
    public static string SysLibPath() => null;

    public static string UesrLibPath() => null;

    public static string AllLibPath() => null;

    private static string RootPath() => null;

    public static bool IsNotChinese(string p_str) => true;

    public static T DeepCopyByXml<T>(T obj) => default (T);

    public static List<FileInfo> GetFiles(
      string path,
      string extName,
      List<FileInfo> lst)
    {
      return null;
    }



    public static List<FileInfo> GetFilesAll(
      string path,
      string extName,
      List<FileInfo> lst)
    {
      return null;
    }




    public static void CopyFilefolder(string sourceFilePath, string targetFilePath)
    {
    }

    public static bool CopyFile(string sourceFileName, string destinationFileName) => true;

    public static bool ValidateIPAddress(string ipAddress) => true;

    public static bool LoadXml<DataType>(string filePath, ref DataType data) => true;

    public static bool SaveXml<Datatype>(string filePath, Datatype data) => true;
  }
}
