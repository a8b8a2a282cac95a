/*
 * Static helpers for file, folder, process and INI work. Several build on each other:
 * IsEmptyDirectory relies on the throwing one-argument GetFileNames, isDirHasFileOccupied feeds
 * the null-returning overload into IsFileOccupied, and CopyOldToNew maps version folder names
 * through GetVersionName and compares paths with SamePath. FlushFileBuffers, checkFileInProcess
 * and writeLogFile work from Application.StartupPath, running sync.exe or handle.exe there or
 * writing to its Logs subfolder. INIHelper routes every write and delete through CheckPath, so the
 * INI file must already exist. No helper keeps state between calls, and many turn exceptions into
 * false, null or an empty string.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Peltaro.Util
{
    public static class FileHelper
    {
        /// <summary>
        /// Value _lopen returns when the open fails; IsFileOccupied compares the returned handle
        /// against it.
        /// </summary>
        public readonly static IntPtr HFILE_ERROR = new IntPtr(-1);
        /// <summary>
        /// Legacy kernel32 open call; its mode argument is an OR of the OF_ flags below, and
        /// IsFileOccupied is its only caller here.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        public static extern IntPtr _lopen(string lpPathName, int iReadWrite);
        //Open style
        public const int OF_READWRITE = 2;
        /// <summary>
        /// Combined with OF_READWRITE the mode is 0x42: read-write access without denying sharing
        /// to others, so the open is refused when another holder's share mode excludes it or the
        /// file cannot be opened at all.
        /// </summary>
        public const int OF_SHARE_DENY_NONE = 0x40;
        /// <summary>
        /// Releases the handle _lopen returns; IsFileOccupied calls it right after the open test.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        public static extern bool CloseHandle(IntPtr hObject);

        /// <summary>
        /// 判断文件夹是否存在
        /// </summary>
        /// <param name="directoryPath">文件夹路径</param>
        /// <returns></returns>
        public static bool IsExistDirectory(string directoryPath)
        {
            return Directory.Exists(directoryPath);
        }

        /// <summary>
        /// 在指定的目录下创建文件夹
        /// </summary>
        /// <param name="path">正确的目录字符串 如：C:\Test</param>
        public static void CreateDirectory(string path, bool isHiden)
        {
            // An existing folder is left as it is, so isHiden only takes effect on a folder this
            // call creates.
            if (!IsExistDirectory(path))
            {
                Directory.CreateDirectory(path);

                if (isHiden)
                {
                    File.SetAttributes(path, FileAttributes.Hidden);
                }
            }
        }


        /// <summary>
        /// 设置一个文件夹可见
        /// </summary>
        /// <param name="directoryPath">文件夹路径</param>
        /// <returns></returns>
        public static void SetDirVisiable(string directoryPath)
        {
            // Normal replaces every attribute, so this clears Hidden, ReadOnly and System
            // together.
            File.SetAttributes(directoryPath, FileAttributes.Normal);
        }

        /// <summary>
        /// 设置指定的文件为不可见
        /// </summary>
        /// <param name="filePath">文件路径，如 C:\\Test\Test.txt</param>
        public static void SetFileVisiable(string filePath)
        {
            // Replaces all attributes with Hidden alone, which also clears ReadOnly.
            File.SetAttributes(filePath, FileAttributes.Hidden);
        }

        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="path">文件路径</param>
        public static bool delFile(string path)
        {
            try
            {
                // A missing file still returns true; false only means File.Delete threw, as it
                // does for a read-only or locked file.
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 获取某路径下所有的文件名
        /// </summary>
        /// <param name="directoryPath">文件夹路径</param>
        /// <returns>文件名集合(绝对路径)</returns>
        public static string[] GetFileNames(string directoryPath)
        {
            // A missing folder throws FileNotFoundException; IsEmptyDirectory counts on this throw
            // to report such a folder as empty.
            if (!IsExistDirectory(directoryPath))
                throw new FileNotFoundException();

            return Directory.GetFiles(directoryPath);
        }

        /// <summary>
        /// 获取某路径下所有的文件夹名
        /// </summary>
        /// <param name="directoryPath">文件夹路径</param>
        /// <returns>文件夹名集合(绝对路径)</returns>
        public static string[] GetDirectories(string directoryPath)
        {
            if (!IsExistDirectory(directoryPath))
                throw new FileNotFoundException();

            return Directory.GetDirectories(directoryPath);
        }

        /// <summary>
        /// 获取某路径下所有的文件名
        /// </summary>
        /// <param name="directoryPath">文件夹路径</param>
        /// <returns>文件名集合(绝对路径)</returns>
        public static string[] GetFileNames(string directoryPath, string searchPattern, bool isSearchChild)
        {
            // Unlike the one-argument overload, this one returns null for a missing folder or any
            // enumeration error, so callers must test for null.
            if (!IsExistDirectory(directoryPath))
                return null;

            try
            {
                if (isSearchChild)
                    return Directory.GetFiles(directoryPath, searchPattern, SearchOption.AllDirectories);
                else
                    return Directory.GetFiles(directoryPath, searchPattern, SearchOption.TopDirectoryOnly);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 判断目录是否有存在的文件
        /// </summary>
        /// <param name="directoryPath">文件夹路径</param>
        /// <param name="searchPattern">搜索模式</param>
        /// <param name="isSearchChild">是否搜索子目录</param>
        /// <returns></returns>
        public static bool Contains(string directoryPath, string searchPattern, bool isSearchChild = false)
        {
            // Errors are re-thrown as a plain Exception that carries only the original message.
            try
            {
                string[] files = GetFileNames(directoryPath, searchPattern, isSearchChild);
                // GetFileNames returns null for a missing folder, which holds no file.
                if (files == null || files.Length == 0) return false;
                else return true;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 判断文件夹是否为空
        /// </summary>
        /// <param name="directoryPath">文件夹路径</param>
        /// <returns></returns>
        public static bool IsEmptyDirectory(string directoryPath)
        {
            // A folder with no files and no subfolders returns true; a missing folder also returns
            // true, because GetFileNames throws and the catch answers true.
            try
            {
                //判断是否存在文件
                string[] fileNames = GetFileNames(directoryPath);
                if (fileNames.Length != 0)
                {
                    return false;
                }
                //判断是否存在文件夹
                string[] directoryNames = GetDirectories(directoryPath);
                if (directoryNames.Length != 0)
                {
                    return false;
                }

                return true;
            }
            catch
            {
                return true;
            }
        }

        /// <summary>
        /// 复制指定文件夹
        /// </summary>
        /// <param name="varFromDirectory">被复制文件夹路径</param>
        /// <param name="varToDirectory">复制目标文件夹路径</param>
        public static void CopyFolder(string varFromDirectory, string varToDirectory)
        {
            // The target is created before the source check, so a missing source still leaves an
            // empty target folder and the call returns without error.
            Directory.CreateDirectory(varToDirectory);

            if (!Directory.Exists(varFromDirectory)) return;

            // Subfolders are copied depth-first before this level's files.
            string[] directories = Directory.GetDirectories(varFromDirectory);
            if (directories.Length > 0)
            {
                foreach (string d in directories)
                {
                    // Substring from the last backslash keeps the leading separator: subfolder
                    // C:\a\sub is appended as \sub, so varToDirectory is joined without adding
                    // another separator.
                    CopyFolder(d, varToDirectory + d.Substring(d.LastIndexOf("\\")));
                }
            }

            string[] files = Directory.GetFiles(varFromDirectory);
            if (files.Length > 0)
            {
                foreach (string s in files)
                {
                    // Existing target files are overwritten.
                    File.Copy(s, varToDirectory + s.Substring(s.LastIndexOf("\\")), true);
                }
            }
        }

        //判断文件是否已经存在
        public static bool IsExistFile(string filePath)
        {
            return File.Exists(filePath);
        }

        public static bool IsExistFileEx(string filePath)
        {
            string location = Assembly.GetExecutingAssembly().CodeBase;
            location = location.Replace("/bin/Learun.Util.DLL", "").Replace("file:///", "");
            return File.Exists(location + filePath);
        }

        /// <summary> 
        /// 判断文件是否存在 
        /// </summary> 
        /// <param name="FilePath">源文件</param> 
        /// <returns></returns> 
        public static bool ExistsFile(string FilePath)
        {
            try
            {
                return System.IO.File.Exists(FilePath);
            }
            catch
            {
                return false;
            }
        }

        /// <summary> 
        /// 创建文件 
        /// </summary> 
        /// <param name="FilePath">文件路径</param> 
        public static bool CreateFile(string FilePath)
        {
            try
            {
                // FileMode.Create truncates an existing file to zero length, so this also empties
                // a file that is already there; the stream is closed at once so no handle stays
                // open.
                FileStream fs = new FileStream(FilePath, FileMode.Create);
                fs.Close();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 删除目标文件夹（及其子文件夹）中与源文件夹同名的文件
        /// </summary>
        /// <param name="varFromDirectory">源文件夹路径</param>
        /// <param name="varToDirectory">目标文件夹路径</param>
        public static void DeleteFolderFiles(string varFromDirectory, string varToDirectory)
        {
            // As in CopyFolder, the target tree is created while it is walked, so target
            // subfolders that did not exist are made empty instead of skipped.
            Directory.CreateDirectory(varToDirectory);

            if (!Directory.Exists(varFromDirectory)) return;

            string[] directories = Directory.GetDirectories(varFromDirectory);
            if (directories.Length > 0)
            {
                foreach (string d in directories)
                {
                    DeleteFolderFiles(d, varToDirectory + d.Substring(d.LastIndexOf("\\")));
                }
            }

            String[] files = Directory.GetFiles(varFromDirectory);
            if (files.Length > 0)
            {
                foreach (string s in files)
                {
                    // Deletes the target file with the same name as each source file; a target
                    // folder without that file is passed over, since File.Delete does not throw
                    // for a missing file in an existing folder.
                    File.Delete(varToDirectory + s.Substring(s.LastIndexOf("\\")));
                }
            }
        }

        /// <summary>
        /// 获取指定文件的文件名
        /// </summary>
        /// <param name="filePath">文件详细路径</param>
        /// <returns></returns>
        public static string GetFileName(string filePath)
        {
            try
            {
                //得到指定的文件名信息
                FileInfo fileInfo = new FileInfo(filePath);
                // Returns only the last path segment; the FileInfo constructor throws on a null or
                // invalid path, and then an empty string comes back.
                return fileInfo.Name;
            }
            catch
            {
                return "";
            }
        }

        /// <summary> 
        /// 取文件行数
        /// </summary> 
        /// <param name="filePath">文件路径，必须使用绝对路径</param> 
        /// <returns></returns> 
        public static int GetLineCount(string filePath)
        {
            // Reads the whole file into memory; a file with no text gives 0.
            return File.ReadAllLines(filePath).Length;
        }

        /// <summary>
        /// 获取指定文件大小
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static int GetFileSize(string filePath)
        {
            FileInfo info = new FileInfo(filePath);
            return (int)info.Length;
        }

        /// <summary>
        /// 从指定目录下获取所有文件夹名
        /// </summary>
        /// <param name="directoryPath">文件夹路径</param>
        /// <param name="isSearchChild">是否搜索子目录</param>
        /// <returns></returns>
        public static string[] GetDirectories(string directoryPath, string searchPattern, bool isSearchChild)
        {
            // No existence check here: a missing folder makes Directory.GetDirectories throw, and
            // the catch returns null.
            try
            {
                if (isSearchChild)
                    return Directory.GetDirectories(directoryPath, searchPattern, SearchOption.AllDirectories);
                else
                    return Directory.GetDirectories(directoryPath, searchPattern, SearchOption.TopDirectoryOnly);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 向指定文件中写入指定内容
        /// </summary>
        /// <param name="filePath">文件详细路径</param>
        /// <param name="text">写入的内容</param>
        public static void WriteText(string filePath, string text, Encoding encoding)
        {
            // Replaces any existing content of the file.
            File.WriteAllText(filePath, text, encoding);
        }

        /// <summary>
        /// 读取指定文件的内容
        /// </summary>
        /// <param name="filePath">文件详细路径</param>
        public static string ReadText(string filePath)
        {
            if (File.Exists(filePath))
            {
                StringBuilder sb = new StringBuilder();
                try
                {
                    // The reader uses UTF-8 by default and switches when it finds a byte-order
                    // mark.
                    using (StreamReader sr = new StreamReader(filePath))
                    {
                        string text = string.Empty;
                        // Lines are re-joined with CRLF whatever the file used, so a file holding
                        // a, LF, b comes back as a, CRLF, b.
                        while ((text = sr.ReadLine()) != null)
                        {
                            sb.Append(text);
                            sb.Append("\r\n");
                        }
                        string outPut = sb.ToString();
                        // Drops the CRLF added after the last line; for an empty file LastIndexOf
                        // gives -1, Substring throws, and the catch returns an empty string.
                        return outPut.Substring(0, outPut.LastIndexOf("\r\n"));
                    }
                }
                catch
                {
                    return string.Empty;
                }
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 将文本追加到文件的末尾
        /// </summary>
        /// <param name="filePath">文件详细路径</param>
        /// <param name="content">文本</param>
        public static void AppendText(string filePath, string content)
        {
            // Creates the file when absent and writes with UTF-8 without a byte-order mark.
            File.AppendAllText(filePath, content);
        }

        /// <summary>
        /// 复制文件
        /// </summary>
        /// <param name="sourceFilePath">源文件路径</param>
        /// <param name="destFilePath">目标文件路径</param>
        public static bool Copy(string sourceFilePath, string destFilePath)
        {
            try
            {
                // Overwrites an existing target; false covers a missing source, a missing target
                // folder and access errors.
                File.Copy(sourceFilePath, destFilePath, true);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 剪切文件
        /// </summary>
        /// <param name="sourceFilePath">源文件路径</param>
        /// <param name="destFilePath">目标文件路径</param>
        public static bool Move(string sourceFilePath, string destFilePath)
        {
            try
            {
                // File.Move does not overwrite, so an existing target makes this return false.
                File.Move(sourceFilePath, destFilePath);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 获取指定文件的名称(不包含文件扩展名)
        /// </summary>
        /// <param name="filePath">文件详细路径</param>
        public static string GetFileNameNoExtension(string filePath)
        {
            // Cuts at the first dot of the name, so report.v2.txt gives report, where
            // Path.GetFileNameWithoutExtension would give report.v2.
            return new FileInfo(filePath).Name.Split('.')[0];
        }

        /// <summary>
        /// 获取文件扩展名
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static string GetExtension(string filePath)
        {
            FileInfo f = new FileInfo(filePath);
            // Extension includes the leading dot, such as .txt, and is empty when the name has
            // none.
            return f.Extension;
        }

        /// <summary>
        /// 获取文件的友好大小
        /// </summary>
        /// <param name="size">文件大小（单位字节）</param>
        /// <returns></returns>
        public static string ToFileSize(long size)
        {
            string floderSize = "";
            double kb = 1024, mb = 1024 * 1024, gb = 1024 * 1024 * 1024;
            // Thresholds are binary: 1536 gives 1.50 KB and 3145728 gives 3.00 MB, while sizes
            // under 1024 also get two decimals, as in 500.00 字节.
            if (size < kb)
                floderSize = size.ToString("F2") + " 字节";
            else if (size >= kb && size < mb)
                floderSize = (size / kb).ToString("F2") + " KB";
            else if (size >= mb && size < gb)
                floderSize = (size / kb / kb).ToString("F2") + " MB";
            else if (size >= gb)
                floderSize = (size / kb / kb / kb).ToString("F2") + " GB";
            return floderSize;
        }

        /// <summary>
        /// 清除空目录，包含该目录下的所有子目录
        /// </summary>
        /// <param name="sDirectoryPath">目录路径</param>
        public static void KillEmptyDirectory(string sDirectoryPath)
        {
            //得到该目录下所有文件夹名
            string[] directories = Directory.GetDirectories(sDirectoryPath);

            // Only subfolders are deleted, never sDirectoryPath itself, and a folder holding a
            // file anywhere below it survives along with every folder above it.
            foreach (string nextDirectory in directories)
            {
                //当前文件夹没有任何子目录
                if (Directory.GetDirectories(nextDirectory).Length == 0)
                {
                    //当前文件夹没有任何文件
                    if (Directory.GetFiles(nextDirectory).Length == 0)
                    {
                        // Non-recursive Directory.Delete succeeds only on an empty folder, which
                        // the two checks above have just confirmed.
                        Directory.Delete(nextDirectory);
                    }
                }
                else
                {
                    KillEmptyDirectory(nextDirectory);

                    //上代码执行完之后，当前文件夹可能变成了空文件夹，再次检查当前文件夹
                    if (Directory.GetDirectories(nextDirectory).Length == 0 && (Directory.GetFiles(nextDirectory)).Length == 0)
                    {
                        Directory.Delete(nextDirectory);
                    }
                }
            }
        }

        /// <summary>
        /// 获取文件的MD5值
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static string GetMD5HashFromFile(string filePath)
        {
            try
            {
                // The file is opened for reading with read sharing only, so a file another process
                // holds open for writing cannot be opened and the method returns null.
                FileStream file = new FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);

                System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();

                byte[] retVal = md5.ComputeHash(file);

                file.Close();

                System.Text.StringBuilder sb = new System.Text.StringBuilder();

                // Each of the 16 hash bytes becomes two lowercase hex digits, giving a
                // 32-character string.
                for (int i = 0; i < retVal.Length; i++)
                {
                    sb.Append(retVal[i].ToString("x2"));
                }
                return sb.ToString();
            }
            catch
            {
                // Any failure, including a missing file, returns null rather than throwing.
                return null;
            }
        }

        /// <summary>
        /// 判断父目录是否存在，不存在则创建
        /// </summary>
        /// <param name="directoryPath"></param>
        public static void judgeDirectoryIsExist(string directoryPath)
        {
            // Creates the parent of directoryPath, not directoryPath itself: C:\a\b\f.txt makes
            // C:\a\b. A root path has no parent, so Parent is null and the call throws.
            string parentDirectory = new System.IO.DirectoryInfo(directoryPath).Parent.FullName;
            if (!System.IO.Directory.Exists(parentDirectory))
            {
                System.IO.Directory.CreateDirectory(parentDirectory);
            }
        }

        /// <summary>
        /// 获取父目录
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string getParentDirectory(string path)
        {
            // Returns the full parent path; as in judgeDirectoryIsExist, a root path throws
            // because Parent is null.
            return new System.IO.DirectoryInfo(path).Parent.FullName;
        }

        /// <summary>
        /// 彻底删除一个文件夹(包括文件夹下的文件)
        /// </summary>
        /// <param name="dirPath"></param>
        public static bool delReadonlyDir(string dirPath)
        {
            bool ret = false;
            try
            {
                // A missing folder returns false, while delDirectoryFiles returns true for one.
                if (System.IO.Directory.Exists(dirPath))
                {
                    // Each entry is either a file or a subfolder; subfolders recurse so their
                    // read-only files are cleared too, and the final Directory.Delete decides the
                    // outcome.
                    foreach (string f in System.IO.Directory.GetFileSystemEntries(dirPath))
                    {
                        if (System.IO.File.Exists(f))
                        {
                            System.IO.FileInfo fi = new System.IO.FileInfo(f);
                            // File.Delete throws on a read-only file, so the flag is cleared
                            // first.
                            if (fi.IsReadOnly)
                                fi.IsReadOnly = false;
                            System.IO.File.Delete(f);
                        }
                        else
                            delReadonlyDir(f);
                    }
                    // The recursive delete removes what remains, including the emptied subfolders;
                    // any exception here or above turns into false.
                    System.IO.Directory.Delete(dirPath, true);
                    ret = true;
                }
                else
                {
                    ret = false;
                }
            }
            catch
            {
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// 删除指定的文件夹
        /// </summary>
        /// <param name="dirPath"></param>
        public static bool delDirectoryFiles(string dirPath)
        {
            try
            {
                if (Directory.Exists(dirPath))
                {
                    // Recursive delete throws on a read-only file inside the tree; delReadonlyDir
                    // clears those flags first.
                    Directory.Delete(dirPath, true);
                }
                // A folder that is already absent counts as success.
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 拷贝文件夹，跳过删除列表中的文件
        /// </summary>
        /// <param name="sourcePath"></param>
        /// <param name="savePath"></param>
        public static bool CopyFile(string sourcePath, string savePath, List<string> delList, string sVersion, string tVersion)
        {
            // A missing source returns true with nothing copied.
            if (Directory.Exists(sourcePath))
            {
                try
                {
                    DirectoryInfo source = new DirectoryInfo(sourcePath);
                    // GetFileSystemInfos lists the files and folders of this level only; deeper
                    // levels are reached by recursion.
                    FileSystemInfo[] fileArray = source.GetFileSystemInfos();
                    for (int i = 0; i < fileArray.Length; i++)
                    {
                        FileSystemInfo file = fileArray[i];
                        // dir is used only for subfolders; files are joined with a plain backslash
                        // below.
                        String dir = Path.Combine(savePath, file.Name);
                        // delList entries must equal sourcePath, a backslash and the file name
                        // exactly, with case and separators included, because this check uses
                        // plain Equals rather than SamePath.
                        if (file is FileInfo)
                        {
                            //在删除列表中的文件不拷贝
                            if (!delList.Exists(t => { string checkName = sourcePath + "\\" + file.Name; return t.Equals(checkName); }))
                            {
                                String sourceFile = sourcePath + "\\" + file.Name;
                                String targetFile = savePath + "\\" + file.Name;
                                // Existing target files are overwritten.
                                File.Copy(sourceFile, targetFile, true);
                            }
                        }
                        else
                        {
                            if (!Directory.Exists(dir))
                            {
                                Directory.CreateDirectory(dir);
                            }
                            // A subfolder is created in the target even when every file inside it
                            // is skipped. A failure in a nested call fails this level too.
                            if (!CopyFile(file.FullName, dir, delList, sVersion, tVersion))
                            {
                                return false;
                            }
                        }
                    }
                }
                catch
                {
                    // Any exception returns false; files copied before it stay in the target.
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 统计字符串中'.'的个数
        /// </summary>
        /// <param name="versionName"></param>
        /// <returns></returns>
        private static int CalcCharCount(string versionName)
        {
            int count = 0;
            foreach (var c in versionName)
            {
                if (c.Equals('.'))
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// 得到文件表面的版本名称
        /// </summary>
        /// <param name="versionName"></param>
        /// <returns></returns>
        public static string GetVersionName(string versionName)
        {
            string objName = string.Empty;
            // A name without a space must contain an underscore, or tempArray[1] throws; a name
            // that has a space is returned as it is.
            if (versionName.IndexOf(' ') == -1)
            {
                string[] tempArray = versionName.Split('_');
                //判断是否是小版本
                if (CalcCharCount(versionName) == 3)
                {
                    int index = tempArray[1].LastIndexOf('.');
                    objName = tempArray[1].Substring(0, index) + " " + tempArray[0] + tempArray[1].Substring(index);
                }
                else
                {
                    // Any other dot count swaps the first two parts, so A_1.2 gives 1.2 A; parts
                    // after a second underscore are dropped.
                    objName = tempArray[1] + " " + tempArray[0];
                }
            }
            else
            {
                objName = versionName;
            }
            return objName;
        }

        /// <summary>
        /// 从旧版本中拷贝文件到新版本
        /// </summary>
        /// <param name="sourcePath"></param>
        /// <param name="savePath"></param>
        /// <param name="delList"></param>
        /// <param name="sVersion"></param>
        /// <param name="tVersion"></param>
        /// <param name="strList"></param>
        /// <returns></returns>
        public static bool CopyOldToNew(string sourcePath, string savePath, List<string> delList, string sVersion, string tVersion, List<string> strList, List<string> svrFiles)
        {
            try
            {
                int index = sourcePath.LastIndexOf(sVersion);
                string newSourcePath = sourcePath.Substring(0, index) + GetVersionName(sVersion).Replace(" ", "_") + sourcePath.Substring(index + sVersion.Length);
                string[] sourceSubDir = Directory.GetDirectories(newSourcePath);
                string[] sourceFiles = Directory.GetFiles(newSourcePath);

                //删除的文件夹有可能在发布新版本中作为新的目录添加，所以需要跳过不被复制
                for (int i = 0; i < sourceFiles.Length; i++)
                {
                    // Files whose unconverted path, sourcePath plus the file name, appears in
                    // delList are skipped.
                    if (!delList.Exists(t =>
                    {
                        string checkName = sourcePath + "\\" + Path.GetFileName(sourceFiles[i]);
                        return SamePath(t, checkName);
                    }))
                    {
                        // Also skipped are files that match an strList entry after the entry's
                        // last tVersion is replaced by sVersion, which maps target-version paths
                        // back onto the source version.
                        if (!strList.Exists(t =>
                        {
                            int tempIndex = t.LastIndexOf(tVersion);
                            string newTempName = t.Substring(0, tempIndex) + sVersion + t.Substring(tempIndex + tVersion.Length);
                            string checkName = sourcePath + "\\" + Path.GetFileName(sourceFiles[i]);
                            return SamePath(newTempName, checkName);
                        }))
                        {
                            int index1 = sourcePath.LastIndexOf(sVersion);
                            //需要补的文件路径
                            string sourceFile = sourcePath.Substring(0, index1) + GetVersionName(sVersion).Replace(" ", "_") + sourcePath.Substring(index1 + sVersion.Length) + "\\" + Path.GetFileName(sourceFiles[i]);
                            //需要补的文件的相对路径
                            string sourceFilePath = sourceFiles[i].Substring(sourceFiles[i].LastIndexOf(GetVersionName(sVersion).Replace(" ", "_")) + sVersion.Length).ToLower();
                            //旧版本存在需要补充的文件
                            if (svrFiles.Exists(t => SamePath(t, sourceFilePath)))
                            {
                                //需要添加的路径
                                int index2 = savePath.LastIndexOf(tVersion);
                                // The target folder gets the same conversion with tVersion and is
                                // created when missing, before the overwriting copy.
                                string newSavePath = savePath.Substring(0, index2) + GetVersionName(tVersion).Replace(" ", "_") + savePath.Substring(index2 + tVersion.Length);
                                //目标文件路径
                                string targetFile = newSavePath + "\\" + Path.GetFileName(sourceFiles[i]);
                                if (!Directory.Exists(newSavePath))
                                {
                                    Directory.CreateDirectory(newSavePath);
                                }
                                File.Copy(sourceFile, targetFile, true);
                            }
                        }
                    }
                }

                foreach (var subDir in sourceSubDir)
                {
                    // Recursion passes the unconverted paths, and each level converts them again.
                    // A failure in a subfolder is passed upward.
                    if (!CopyOldToNew(sourcePath + "\\" + Path.GetFileName(subDir), savePath + "\\" + Path.GetFileName(subDir), delList, sVersion, tVersion, strList, svrFiles))
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception)
            {
                // Any exception, such as a missing folder, ends with false; files already copied
                // stay where they are.
                return false;
            }
        }


        /// <summary>
        /// Paths compared case-insensitively, either separator standing for the other (Mono keeps
        /// the separators a path was built with).
        /// </summary>
        private static bool SamePath(string a, string b)
        {
            // C:\A\x.DLL and c:/a/x.dll compare equal; ToLower uses the current culture.
            return a.Replace('\\', '/').ToLower().Equals(b.Replace('\\', '/').ToLower());
        }

        /// <summary>
        /// 判断文件是否被其他进程占用
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static bool IsFileOccupied(string filePath)
        {
            //判断文件是否已被打开
            IntPtr vHandle = _lopen(filePath, OF_READWRITE | OF_SHARE_DENY_NONE);
            CloseHandle(vHandle);
            // Any failed open counts as occupied, including a missing file or denied access, not
            // only a lock held by another process.
            if (vHandle == HFILE_ERROR)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Searches all subfolders with *.* and returns the bare name of the first file
        /// IsFileOccupied reports, or null when there is none.
        /// </summary>
        public static string isDirHasFileOccupied(string dirPath)
        {
            //首先判断文件夹中存不存在被占用的文件
            string[] dirTmps = GetFileNames(dirPath, "*.*", true);
            // GetFileNames returns null for a missing folder, which holds no locked file.
            foreach (string file in dirTmps ?? new string[0])
            {
                if (IsFileOccupied(file))
                {
                    return Path.GetFileName(file);
                }
            }
            return null;
        }

        /// <summary>
        /// 解决X-DesignerPro因更新升级而修改了文件只读权限导致升级失败的问题
        /// </summary>
        /// <param name="dirPath"></param>
        /// <param name="callBackProgram"></param>
        /// <returns></returns>
        public static string isXDPProOccupied(string dirPath, string callBackProgram)
        {
            // callBackProgram is given without extension; .exe is appended here.
            string file = dirPath + "\\" + callBackProgram + ".exe";
            // Resetting the attributes to Normal clears read-only before the open test, so that
            // flag cannot make the open fail; this line throws when the file is missing.
            File.SetAttributes(file, FileAttributes.Normal);
            if (IsFileOccupied(file))
            {
                return (callBackProgram + ".exe");
            }
            return null;
        }

        public static void createBatFile(string batPath, string content)
        {
            // The existing file is deleted first because Windows refuses to open a hidden file
            // with FileMode.Create, which StreamWriter uses, and this method leaves the file
            // hidden.
            if (File.Exists(batPath))
            {
                File.Delete(batPath);
            }
            //写批处理
            using (StreamWriter wLog = new StreamWriter(batPath))
            {
                // WriteLine adds a line break after content, and the writer uses UTF-8 without a
                // byte-order mark.
                wLog.WriteLine(content);
            }
            File.SetAttributes(batPath, FileAttributes.Hidden);
        }

        /// <summary>
        /// 得到文件的盘符
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static string GetPathVolume(string filePath)
        {
            // Takes the text before the first colon, so D:\App gives D; a path with no colon makes
            // IndexOf return -1 and Substring throw.
            string volume = filePath.Substring(0, filePath.IndexOf(':'));
            // A leading colon yields an empty string, which comes back as an empty string.
            if (string.IsNullOrEmpty(volume))
            {
                return "";
            }
            return volume;
        }

        /// <summary>
        /// 将未能及时写回磁盘的数据写回，防止断电导致文件升级丢失
        /// </summary>
        /// <returns></returns>
        public static bool FlushFileBuffers()
        {
            bool bRe = false;
            try
            {
                // The startup folder's drive letter becomes sync.exe's only argument: startup
                // D:\App gives a space followed by D.
                string volume = GetPathVolume(Application.StartupPath);
                // Without sync.exe beside the program, the method returns false and nothing runs.
                if (!ExistsFile(Application.StartupPath + "\\sync.exe"))
                {
                    return false;
                }
                string strArguments = string.Format(" {0}", volume);
                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.FileName = "sync.exe";
                startInfo.Arguments = strArguments;
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                startInfo.WorkingDirectory = Application.StartupPath;
                startInfo.UseShellExecute = false;
                startInfo.CreateNoWindow = true;
                Process p = new Process();
                p.StartInfo = startInfo;
                p.Start();
                // WaitForExit without a timeout blocks until sync.exe ends, so HasExited is then
                // true and the result is true; the exit code is not read.
                p.WaitForExit();
                if (p.HasExited)
                {
                    bRe = true;
                }
                p.Close();
            }
            catch (Exception ex)
            {
                // Exceptions from starting the process reach the caller, unlike in many helpers
                // here.
                throw ex;
            }
            return bRe;
        }

        /// <summary>
        /// 将信息写入log日志中
        /// </summary>
        /// <param name="logFileName">log日志的文件的名称</param>
        /// <param name="logInfor">log日志中的内容</param>
        public static void writeLogFile(string logFileName, string logInfor)
        {
            // Every failure in this method is swallowed, so logging never throws to the caller.
            try
            {
                // Logs go to a Logs subfolder of the startup folder, which is created on first
                // use.
                string logPath = Application.StartupPath + "\\Logs" + "\\";
                if (!Directory.Exists(logPath))
                {
                    Directory.CreateDirectory(logPath);
                }
                string LogFile = logPath + logFileName;
                if (File.Exists(LogFile))
                {
                    //2M
                    double fSize = new FileInfo(LogFile).Length * 1.0 / 1024 / 1024;
                    // A log longer than 2 MB, that is more than 2097152 bytes, is deleted, so the
                    // next entry starts a fresh file.
                    if (fSize > 2)
                    {
                        File.Delete(LogFile);
                    }
                }

                //创建或打开一个Log日志的文件
                FileStream fsOut = new FileStream(LogFile, System.IO.FileMode.Append);
                StreamWriter sw = new StreamWriter(fsOut);
                // Each entry is one line: local time as yyyy-MM-dd HH:mm:ss, a colon and two
                // spaces, then the text.
                sw.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + ":  " + logInfor);
                sw.Flush();
                sw.Close();
                fsOut.Close();
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// 检测进程是否存在
        /// </summary>
        /// <param name="processName"></param>
        /// <returns></returns>
        public static bool CheckProcess(string processName)
        {
            try
            {
                Process[] ps = Process.GetProcesses();
                foreach (Process p in ps)
                {
                    // Matching is a case-sensitive substring test after .exe is removed, so
                    // app.exe matches a process named myapp as well as app.
                    if (p.ProcessName.Contains(processName.Replace(".exe", "")))
                    {
                        return true;
                    }
                }
            }
            catch (Exception)
            {
                // An exception while scanning returns false, the same answer as finding no match.
                return false;
            }
            return false;
        }

        /// <summary>
        /// 结束进程
        /// </summary>
        /// <param name="processName"></param>
        /// <returns></returns>
        public static bool KillProcess(string processName)
        {
            try
            {
                Process[] ps = Process.GetProcesses();
                foreach (Process p in ps)
                {
                    if (p.ProcessName.Contains(processName.Replace(".exe", "")))
                    {
                        // Only the first matching process is killed.
                        p.Kill();
                        break;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            // Returns true also when no process matched; false only when listing or killing threw,
            // as for denied access.
            return true;
        }

        /// <summary>
        /// 得到进程对应的磁盘路径
        /// </summary>
        /// <param name="processName"></param>
        /// <returns></returns>
        public static string GetProcessPath(string processName)
        {
            try
            {
                Process[] ps = Process.GetProcesses();
                foreach (Process p in ps)
                {
                    if (p.ProcessName.Contains(processName.Replace(".exe", "")))
                    {
                        // MainModule can throw for some processes, such as ones access is denied
                        // to; that exception ends the whole search with an empty string.
                        return p.MainModule.FileName;
                    }
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
            return string.Empty;
        }

        /// <summary>
        /// 判断文件是否被占用，如果被占用将占用的进程找出来
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="processList"></param>
        /// <returns></returns>
        public static bool checkFileInProcess(string fileName, ref List<string> processList)
        {

            try
            {
                Process p = new Process();
                p.StartInfo.FileName = "handle.exe";
                // The file name is quoted so a path with spaces stays one argument.
                p.StartInfo.Arguments = "\"" + fileName + "\"" + " /accepteula";
                p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                p.StartInfo.WorkingDirectory = Application.StartupPath;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.CreateNoWindow = true;
                p.StartInfo.RedirectStandardOutput = true;
                p.Start();
                // Output is read before waiting for the exit, so a full pipe cannot block the child.
                string result = p.StandardOutput.ReadToEnd();
                p.WaitForExit();

                //寻找占用指定文件的进程ID
                string patternPid = @"(?<=\s+pid:\s+)\b(\d+)\b(?=\s+)";
                // The pattern takes the digits that follow pid: and whitespace and are followed by
                // whitespace, so a line such as app.exe pid: 1234 type: File yields 1234.
                foreach (Match findPidUsingFile in Regex.Matches(result, patternPid))
                {
                    // A PID whose process has already exited makes GetProcessById throw, which
                    // returns false for the whole call.
                    int pId = int.Parse(findPidUsingFile.Value);
                    // Process.ToString gives the type name followed by the process name in
                    // parentheses, so splitting on both parentheses leaves three parts with the
                    // name in the middle; explorer and empty names are not reported.
                    string[] tempArray = Process.GetProcessById(pId).ToString().Split('(', ')');
                    if (tempArray.Length == 3 && !tempArray[1].Equals("explorer") && !tempArray[1].Equals(""))
                    {
                        // Entries are appended as name(PID=n) to the caller's list, which this
                        // method does not clear.
                        processList.Add(tempArray[1] + "(PID=" + pId.ToString() + ")");
                    }
                }
                // true means handle.exe ran and its output was parsed, even when no process was
                // found.
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
    /// <summary>
    /// Wraps the kernel32 profile-string calls: reads work on any path, while every write or delete
    /// first requires the INI file to exist.
    /// </summary>
    public static class INIHelper
    {
        [System.Runtime.InteropServices.DllImport("kernel32")]
        private static extern int GetPrivateProfileString(
           string lpAppName,
           string lpKeyName,
           string lpDefault,
           StringBuilder lpReturnedString,
           int nSize,
           string lpFileName);

        [System.Runtime.InteropServices.DllImport("kernel32")]
        private static extern int WritePrivateProfileString(
              string lpApplicationName,
              string lpKeyName,
              string lpString,
              string lpFileName);

        /// <summary>
        /// 读取INI文件内容
        /// </summary>
        /// <param name="section">节点名称</param>
        /// <param name="key">键名</param>
        /// <param name="def">缺省值</param>
        /// <param name="filePath">文件路径</param>
        /// <returns></returns>
        public static string Read(string section, string key, string def, string filePath)
        {
            // The 1024-character buffer caps the value, so longer values come back truncated; a
            // missing key or file yields def.
            StringBuilder sb = new StringBuilder(1024);
            GetPrivateProfileString(section, key, def, sb, 1024, filePath);
            return sb.ToString();
        }

        /// <summary>
        /// 写入INI文件内容
        /// </summary>
        /// <param name="section">节点名称</param>
        /// <param name="key">键名</param>
        /// <param name="value">键值</param>
        /// <param name="filePath">文件路径</param>
        /// <returns></returns>
        public static int Write(string section, string key, string value, string filePath)
        {
            // CheckPath makes writes fail on a file that does not exist yet, so the INI file has
            // to be created beforehand, for example with FileHelper.CreateFile.
            CheckPath(filePath);

            // Returns nonzero on success and zero on failure, as the Win32 call does.
            return WritePrivateProfileString(section, key, value, filePath);
        }

        /// <summary>
        /// 删除指定Section下的所有键值
        /// </summary>
        /// <param name="section">节点名称</param>
        public static int DeleteSection(string section, string filePath)
        {
            // A null key makes WritePrivateProfileString remove the whole section.
            return Write(section, null, null, filePath);
        }

        /// <summary>
        /// 删除指定Section下的指定键
        /// </summary>
        /// <param name="section">节点名称</param>
        /// <param name="key">键名</param>
        public static int DeleteKey(string section, string key, string filePath)
        {
            // A null value removes just that key and leaves the rest of the section.
            return Write(section, key, null, filePath);
        }

        /// <summary>  
        /// 检查文件存在性  
        /// </summary>  
        /// <param name="filePath">文件路径</param>  
        private static void CheckPath(string filePath)
        {
            // Throws ArgumentNullException both for an empty path and for a path whose file is
            // missing.
            if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
            {
                throw new ArgumentNullException("filePath");
            }
        }
    }
}
