/*
 * Loads a PLC firmware file into one shared byte buffer, recognizes it by its three-letter suffix
 * (sys, fwd, bin or MLO), and parses the section tables of sys and fwd images so the update flow
 * can send them frame by frame. ParsePLCFile, ParsePLCFiles or GetSysFileSecs must run first. Each
 * one replaces m_buffer with the file's bytes, and the private FileTypeIs* checks both parse the
 * buffer and, for sys and MLO, rewrite its byte order in place. GetActualDownloadSecInfo then
 * picks which sections to send for the chosen download mode. GetDataFram or GetBinDataFram cut the
 * already-loaded buffer into frames, so frames always come from the last file loaded.
 */
using FM_Update.Common;
using FM_Update.Data;
using FM_Update.Data.PLC;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace FM_Update.UpdateProgress.PLCUpdate
{
    /// <summary>
    /// All members are static, so the class acts as one parser holding a single current file;
    /// loading a second file replaces the data that any pending frame reads use.
    /// </summary>
    class PLCFile
    {
        /// <summary>
        /// Largest frame GetDataFram returns for sys and fwd sections; the last frame of a section
        /// is shorter.
        /// </summary>
        internal const int PackLen = 1024;
        /// <summary>
        /// Fixed frame size of GetBinDataFram; its last frame keeps this size and is zero-padded.
        /// </summary>
        internal const int BinFilePackLen = 256;
        private const byte _toolVersion = 2;//Bit7 : 标识正式版(0 正式版 1 测试版) Bit4:工具版本(0 NJIP280EX提供的  1 用户ToolBoxCOM提供的) Bit0~3:版本号,0为一代,1为二代,2依此类推
        /// <summary>
        /// FileTypeIsFwd rejects any fwd file whose byte 3 differs from this value.
        /// </summary>
        private const byte _fileToolVersion = 5; //标识Fwd 文件生成工具版本（0x01:模块修改后提供的 0x02:BIN文件生成工具 0x04:工具箱自动生成 大于0x80需要联想判断）
        /// <summary>
        /// Must equal the ushort at offset 22 of a fwd file; it is also the step between the index
        /// Types of consecutive firmwares in GetOffsets.
        /// </summary>
        private const byte _dataBlockCount = 7;//标识一个固件一共有多少数据块
        /// <summary>
        /// Must equal the ushort at offset 16 of a fwd file.
        /// </summary>
        private const byte _indexType = 4;//标识索引数据块,Type字段为0x0004
        /// <summary>
        /// Each index entry holds a ushort Type in its first two bytes and a uint offset in bytes 4
        /// to 7; bytes 2 and 3 are not read.
        /// </summary>
        private const int entrySize = 8; // 每个索引项的大小为8字节
        /// <summary>
        /// Whole contents of the file most recently loaded by ParsePLCFile, ParsePLCFiles or
        /// GetSysFileSecs; sys and MLO parsing change its byte order in place, and every frame read
        /// copies from it.
        /// </summary>
        private static byte[] m_buffer;
        /// <summary>
        /// When non-null, Expert mode for version 2 files keeps exactly the sections whose
        /// SecDescript appears in this list; when null, Expert mode behaves like User.
        /// </summary>
        internal static List<int> ExpertModeDownloadLst;
        /// <summary>
        /// 解析单个固件
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="fileVersion"></param>
        /// <param name="fwInfo"></param>
        /// <param name="secInfo"></param>
        /// <returns></returns>
        internal static UpdateErr ParsePLCFile(string filename, E_CommMode commMode, out int fileVersion, out PLCFWInfo fwInfo, out object secInfo, out E_FileType fileType)
        {
            // Takes the last three characters as the suffix; the later comparisons are
            // case-sensitive, so "SYS" or "mlo" are not recognized, and names of three characters
            // or fewer give an empty suffix.
            string _suffix = filename.Length > 3 ? filename.Remove(0, filename.Length - 3) : "";

            // Replacing the shared buffer here means any frames still to be read from a previously
            // loaded file now come from this one.
            m_buffer = File.ReadAllBytes(filename);
            fwInfo = new PLCFWInfo();
            secInfo = new List<SecInfo_Basic>();
            fileType = E_FileType.None;
            fileVersion = 0;

            int downMode = 0;
            // The sys check runs first; a false result falls through to the bin and MLO checks,
            // which both fail for a "sys" suffix.
            if (FileTypeIsSys(_suffix, out fileVersion, out fwInfo, out secInfo, out downMode))
            {
                // Version 1 files carry no download-mode mask, so only one hard-coded PLC type,
                // model and series combination is refused, and only over Ch1_232.
                if (fileVersion == 1)
                {
                    if (fwInfo.PLCType == 3 && fwInfo.PLCModel == 1 && fwInfo.PLCSeries == 14)
                    {
                        if(commMode==E_CommMode.Ch1_232)
                        {
                            return UpdateErr.UnsupportedComm;
                        }
                    }
                }
                else
                {
                    // Every version other than 1 uses the mask read after the section table, one
                    // bit per comm mode indexed by the enum value: a mask of 0b0101 allows modes 0
                    // and 2, so mode 1 gives (5 >> 1) & 1 = 0 and is refused.
                    if (((downMode >> (int)commMode) & 0x01) != 0x01)
                    {
                        //该程序文件不支持该下载模式
                        return UpdateErr.UnsupportedComm;
                    }
                }
                // Sys files reach this point only after the comm-mode check has passed.
                fileType = E_FileType.Sys;
                return UpdateErr.Success;
            }

            // Bin files get no parsing; GetBinDataFram later sends the raw buffer whole.
            if (FileTypeIsBin(_suffix))
            {
                fileType = E_FileType.Bin;
                return UpdateErr.Success;

            }

            // MLO files are reported as Bin as well, but FileTypeIsMLO has already reversed every
            // 4-byte word of their buffer.
            if (FileTypeIsMLO(_suffix))
            {
                fileType = E_FileType.Bin;
                return UpdateErr.Success;

            }

            // Any other suffix, or a sys file that fails to parse, ends here.
            return UpdateErr.UnSupportFileType;

        }

        /// <summary>
        /// 解析fwd文件（多个固件数据）
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="fileVersion"></param>
        /// <param name="fwInfo"></param>
        /// <param name="secInfo"></param>
        /// <returns></returns>
        internal static UpdateErr ParsePLCFiles(string filename, E_CommMode commMode, out List<int> fileVersions, out List<PLCFWInfo> fwInfos, out List<List<object>> secInfos, out E_FileType fileType)
        {

            // Uses the same suffix rule as ParsePLCFile; only "fwd" is accepted here.
            string _suffix = filename.Length > 3 ? filename.Remove(0, filename.Length - 3) : "";

            m_buffer = File.ReadAllBytes(filename);
            fileType = E_FileType.None;

            List<int> downMode;
            // On success the three output lists are parallel, with one entry per firmware in the
            // package in index order; on false they may be partly filled and should not be used.
            if (FileTypeIsFwd(_suffix, out fileVersions, out fwInfos, out secInfos, out downMode))
            {
                fileType = E_FileType.Fwd;
                return UpdateErr.Success;
            }

            return UpdateErr.UnSupportFileType;

        }


        /// <summary>
        /// Returns the section table of a sys or fwd file without checking the comm mode; for sys,
        /// the outputs come straight from FileTypeIsSys.
        /// </summary>
        internal static UpdateErr GetSysFileSecs(string filename, out int fileVersion, out object secInfo)
        {
            string _suffix = filename.Length > 3 ? filename.Remove(0, filename.Length - 3) : "";

            m_buffer = File.ReadAllBytes(filename);
            PLCFWInfo fwInfo = new PLCFWInfo();
            secInfo = new List<SecInfo_Basic>();
            fileVersion = 0;

            int downMode = 0;

            List<PLCFWInfo> _fwInfos = new List<PLCFWInfo>();
            List<List<object>> _secInfos = new List<List<object>>();
            List<int> fileVersions = new List<int>();
            List<int> downModeS = new List<int>();

            // Because of short-circuiting, FileTypeIsFwd runs only when the sys check fails; each
            // check tests its own suffix first, so at most one of them parses the buffer.
            if (!FileTypeIsSys(_suffix, out fileVersion, out fwInfo, out secInfo, out downMode)
                && !FileTypeIsFwd(_suffix, out fileVersions, out _fwInfos, out _secInfos, out downModeS))
            {
                return UpdateErr.UnSupportFileType;
            }

            // fwd：所有固件的段一起列出
            if (_suffix == "fwd" && fileVersions.Count > 0)
            {
                // The version of the first firmware picks the element type, so every firmware's
                // sections must box that same type for the cast; two firmwares with 3 and 2
                // sections give 5 entries in package order.
                fileVersion = fileVersions[0];
                secInfo = fileVersion == 1 ? (object)_secInfos.SelectMany(l => l).Cast<SecInfo_Basic>().ToList() : _secInfos.SelectMany(l => l).Cast<SecInfo_V2>().ToList();
            }
            return UpdateErr.Success;
        }

        /// <summary>
        /// 获取待下载的扇区数据（非原始固件里所有的扇区）
        /// </summary>
        /// <param name="fileVersion"></param>
        /// <param name="mode"></param>
        /// <param name="secinfo"></param>
        /// <returns></returns>
        internal static List<SecInfo_Basic> GetActualDownloadSecInfo(int fileVersion, E_DownloadMode mode, object secinfo)
        {
            // The Factory version 1 branch replaces this with the caller's own list.
            List<SecInfo_Basic> ActualDownloadSecInfo = new List<SecInfo_Basic>();
            switch (mode)
            {
                //有效信息段(产头矫正扇区 ~用户扇区)
                //产头矫正扇区 Bit5
                //系统扇区 Bit1
                //用户扇区 Bit15
                case E_DownloadMode.Factory:

                    // Factory mode sends every section; for version 1 the result is the very list
                    // passed in, not a copy, so changes to it affect the caller's list.
                    if (fileVersion == 1)
                    {
                        ActualDownloadSecInfo = secinfo as List<SecInfo_Basic>;
                    }
                    else if (fileVersion == 2)
                    {
                        // Version 2 entries are converted to SecInfo_Basic, which drops
                        // SecDescript.
                        List<SecInfo_V2> secInfos = secinfo as List<SecInfo_V2>;
                        foreach (SecInfo_V2 _secinfo in secInfos)
                        {
                            ActualDownloadSecInfo.Add(new SecInfo_Basic()
                            { FileAddr = _secinfo.FileAddr, MemAddr = _secinfo.MemAddr, SecLen = _secinfo.SecLen });
                        }
                    }

                    break;
                //用户模式下载有效扇区信息(系统扇区 ~ 用户扇区)
                //系统扇区 Bit1
                //用户扇区 Bit15
                case E_DownloadMode.User:
                    //下载所有扇区 BIN文件
                    if (fileVersion == 1)
                    {
                        List<SecInfo_Basic> secinfo_tmp = secinfo as List<SecInfo_Basic>;
                        // Version 1 User mode takes the last two sections of the table, so the
                        // table needs at least two entries; with 5 sections, GetRange(3, 2)
                        // returns entries 3 and 4.
                        ActualDownloadSecInfo.AddRange(secinfo_tmp.GetRange(secinfo_tmp.Count - 2, 2));
                    }
                    else if (fileVersion == 2)
                    {
                        List<SecInfo_V2> secInfos = secinfo as List<SecInfo_V2>;
                        foreach (SecInfo_V2 _secinfo in secInfos)
                        {
                            // Sections described as 0 or 3 are left out in User mode; every other
                            // descriptor value is sent.
                            if (_secinfo.SecDescript == 0 || _secinfo.SecDescript == 3)
                            {
                                continue;
                            }
                            ActualDownloadSecInfo.Add(new SecInfo_Basic()
                            { FileAddr = _secinfo.FileAddr, MemAddr = _secinfo.MemAddr, SecLen = _secinfo.SecLen });
                        }
                    }
                    break;
                //专家模式下载有效扇区信息(专家界面选择的扇区信息 扇区 ~ 用户扇区)
                //系统扇区 Bit1
                //用户扇区 Bit15
                //专家界面选择的扇区
                case E_DownloadMode.Expert:
                    //固件里用户扇区的段号具体是几要看固件里扇区的分布。
                    if (fileVersion == 1)
                    {
                        List<SecInfo_Basic> secinfo_tmp = secinfo as List<SecInfo_Basic>;
                        // Version 1 has no descriptors, so Expert mode falls back to the same
                        // last-two-sections rule as User.
                        ActualDownloadSecInfo.AddRange(secinfo_tmp.GetRange(secinfo_tmp.Count - 2, 2));
                    }
                    else if (fileVersion == 2)
                    {
                        // With no expert selection, the User filter is applied.
                        if (ExpertModeDownloadLst == null)
                        {
                            List<SecInfo_V2> secInfos = secinfo as List<SecInfo_V2>;
                            foreach (SecInfo_V2 _secinfo in secInfos)
                            {
                                if (_secinfo.SecDescript == 0 || _secinfo.SecDescript == 3)
                                {
                                    continue;
                                }
                                ActualDownloadSecInfo.Add(new SecInfo_Basic()
                                { FileAddr = _secinfo.FileAddr, MemAddr = _secinfo.MemAddr, SecLen = _secinfo.SecLen });
                            }
                        }
                        else
                        {
                            List<SecInfo_V2> secInfos = secinfo as List<SecInfo_V2>;
                            foreach (SecInfo_V2 sec in secInfos)
                            {
                                // With a selection, only listed descriptor values are sent,
                                // including 0 or 3 if they are listed; the int in the list is
                                // compared with the uint descriptor by value.
                                if (ExpertModeDownloadLst.Exists((secVal) => { return secVal == sec.SecDescript; }))
                                {
                                    ActualDownloadSecInfo.Add(new SecInfo_Basic()
                                    { FileAddr = sec.FileAddr, MemAddr = sec.MemAddr, SecLen = sec.SecLen });
                                }
                            }
                        }
                    }
                    break;
            }
            // Versions other than 1 and 2, or an unhandled mode, give an empty list.
            return ActualDownloadSecInfo;
        }
        /// <summary>
        /// 提取文件数据帧
        /// </summary>
        /// <param name="fileAddr">起始地址</param>
        /// <param name="secEndAddr">secEndAddr=fileAddr+seclen</param>
        /// <param name="packBuf"></param>
        /// <returns></returns>
        internal static bool GetDataFram(uint fileAddr, uint secEndAddr, out byte[] packBuf)
        {
            // This empty full-size buffer is what the caller gets when the method returns false.
            packBuf = new byte[PackLen];
            // Returns false once fileAddr reaches secEndAddr; fileAddr is not advanced here, so
            // the caller steps it by the returned length.
            if (fileAddr < secEndAddr)
            {
                // 段末的最后一帧只取到段结束
                packBuf = new byte[Math.Min(PackLen, secEndAddr - fileAddr)];
                // For a section from 0x1000 to 0x1500, the first call copies 1024 bytes; at 0x1400
                // only 0x100 = 256 bytes remain, so the second frame is 256 bytes long; at 0x1500
                // the method returns false.
                Array.Copy(m_buffer, (Int64)fileAddr, packBuf, 0, packBuf.Length);
                return true;
            }
            return false;
        }
        /// <summary>
        /// 获取BIN格式文件的数据帧
        /// </summary>
        /// <param name="addr"></param>
        /// <param name="packBuf"></param>
        /// <returns></returns>
        internal static bool GetBinDataFram(ref uint addr, out byte[] packBuf)
        {
            packBuf = new byte[BinFilePackLen];
            // Counts the bytes still unsent after addr; unlike GetDataFram, this method advances
            // addr itself through the ref parameter.
            uint leftLength = (uint)(m_buffer.Length - addr);
            if (leftLength > BinFilePackLen)//总文件长度-已发送大于256字节
            {
                Array.Copy(m_buffer, addr, packBuf, 0, BinFilePackLen);
                addr += BinFilePackLen;
                return true;
            }
            else if (leftLength > 0)//最后一次发送剩余字节
            {
                // The final frame stays BinFilePackLen long, zero-padded after the remaining
                // bytes: for a 600-byte file, addr goes 0, 256, 512, then 88 bytes are copied to
                // reach 600, and the next call returns false. A remainder of exactly 256 also
                // takes this branch.
                Array.Copy(m_buffer, addr, packBuf, 0, leftLength);
                addr += leftLength;
                return true;
            }
            return false;
        }

        /// <summary>
        /// 返回BIN格式文件的总长度
        /// </summary>
        /// <returns></returns>
        internal static uint GetBinDataTotalLen()
        {
            // Returns the length of the current shared buffer, so it matches the file last loaded;
            // the MLO word swap does not change the length.
            return (uint)m_buffer.Length;
        }

        /// <summary>
        /// PLC固件：X.sys-X.bin-X.MLO文件里包含的信息,.sys-
        /// 网口固件含一种保存到网口FLASH（应用程序扇区）;
        /// 232固件含两种 一种保存到网口FLASH（应用程序扇区）、
        /// 一种保存到232FLASH（系统程序扇区）
        /// </summary>
        /// <param name="suffix"></param>
        /// <param name="fwInfo"></param>
        /// <param name="secInfo"></param>
        /// <param name="fwData"></param>
        /// <returns></returns>
        private static unsafe bool FileTypeIsSys(string suffix, out int fileVersion, out PLCFWInfo fwInfo, out object secInfo, out int downMode)
        {
            // Outputs get defaults first, so every early false still leaves them assigned.
            fwInfo = new PLCFWInfo();
            secInfo = new List<SecInfo_Basic>();
            fileVersion = 0;
            downMode = 0;

            if (suffix != "sys")
            {
                return false;
            }

            // The last 4 bytes of a sys file hold its format version; values above 2 are rejected,
            // and 2 switches secInfo to a SecInfo_V2 list.
            fileVersion = BitConverter.ToInt32(m_buffer, m_buffer.Length - 4);
            if (fileVersion > 2)
                return false;
            if (fileVersion == 2)
            {
                secInfo = new List<SecInfo_V2>();
            }

            //高低位换位
            int tmpVerFindOffset = BitConverter.ToInt32(m_buffer, m_buffer.Length - 8);
            // The 4 bytes before the version give the table position. Every byte pair before it is
            // swapped in place, so the firmware data later copied by GetDataFram is in swapped
            // order, while the table starting there is read unswapped; the buffer must therefore
            // be freshly read before each parse.
            HighLowSwap(m_buffer, tmpVerFindOffset);

            // The table's first int is the offset of the PLCFWInfo block; FWInfoFits checks that
            // the whole struct lies inside the buffer before the pointer read.
            int offset = BitConverter.ToInt32(m_buffer, tmpVerFindOffset);// 版本信息地址
            if (!FWInfoFits(m_buffer, offset))
            {
                return false;
            }

            // The struct is copied straight from the bytes, so its field layout must match the
            // file's byte layout.
            fixed (byte* fwDataPtr = &(m_buffer[offset]))
            {
                fwInfo = *((PLCFWInfo*)(fwDataPtr));//XP服务器升级中，返回值是类的方式得到，但是多次传参易出错
            }

            // The table's second int is the section count, truncated to a byte, so at most 255
            // sections are read.
            byte secCount = (byte)BitConverter.ToInt32(m_buffer, tmpVerFindOffset + 4);
            if (fileVersion == 1)
            {
                // Version 1 entries are 12 bytes each (file address, memory address, length),
                // starting 8 bytes into the table.
                byte[] m_temp = new byte[secCount * 12];       //升级描述信息
                Array.Copy(m_buffer, tmpVerFindOffset + 8, m_temp, 0, secCount * 12);
                for (int i = 0; i < secCount; i++)
                {
                    SecInfo_Basic _secInfo = new SecInfo_Basic();
                    _secInfo.FileAddr = BitConverter.ToUInt32(m_temp, i * 12);
                    _secInfo.MemAddr = BitConverter.ToUInt32(m_temp, 4 + i * 12);
                    _secInfo.SecLen = BitConverter.ToUInt32(m_temp, 8 + i * 12); // 第几个扇区的长度
                    (secInfo as List<SecInfo_Basic>).Add(_secInfo);//value type Boxing 减少复制
                }
            }
            else if (fileVersion == 2)
            {
                // Version 2 entries are 16 bytes each, adding SecDescript; the int right after the
                // last entry is the comm-mode mask that ParsePLCFile checks, so with 3 sections it
                // sits at table + 8 + 48.
                byte[] m_temp = new byte[secCount * 16];       //升级描述信息
                Array.Copy(m_buffer, tmpVerFindOffset + 8, m_temp, 0, secCount * 16);
                downMode = BitConverter.ToInt32(m_buffer, tmpVerFindOffset + 8 + secCount * 16);
                for (int i = 0; i < secCount; i++)
                {
                    SecInfo_V2 _secInfo = new SecInfo_V2();
                    _secInfo.FileAddr = BitConverter.ToUInt32(m_temp, i * 16);
                    _secInfo.MemAddr = BitConverter.ToUInt32(m_temp, 4 + i * 16);
                    _secInfo.SecLen = BitConverter.ToUInt32(m_temp, 8 + i * 16); // 第几个扇区的长度
                    _secInfo.SecDescript = BitConverter.ToUInt32(m_temp, 12 + i * 16);
                    (secInfo as List<SecInfo_V2>).Add(_secInfo);
                }
            }
            #region 信息打印
            // Logging runs only when Appconfig.LogMode is 1 and does not affect the result.
            if (Appconfig.LogMode == 1)
            {
                StringBuilder log_message_builder = new StringBuilder();
                log_message_builder.AppendLine();
                log_message_builder.AppendLine("固件版本：" + fileVersion);
                log_message_builder.AppendLine("版本信息地址：0x" + offset.ToString("x8"));
                log_message_builder.AppendLine("ModelLowestVerNo:" + fwInfo.ModelLowestVerNo.ToString("x2"));
                log_message_builder.AppendLine("ModelHighestVerNo:" + fwInfo.ModelHighestVerNo.ToString("x2"));
                log_message_builder.AppendLine("SeriesLowestVerNo:" + fwInfo.SeriesLowestVerNo.ToString("x2"));
                log_message_builder.AppendLine("SeriesHighestVerNo:" + fwInfo.SeriesHighestVerNo.ToString("x2"));
                log_message_builder.AppendLine("PLCLowestVerNo:" + fwInfo.PLCLowestVerNo.ToString("x2"));
                log_message_builder.AppendLine("PLCHighestVerNo:" + fwInfo.PLCHighestVerNo.ToString("x2"));
                log_message_builder.AppendLine("PLCType:" + fwInfo.PLCType.ToString("x2"));
                log_message_builder.AppendLine("PLCSeries:" + fwInfo.PLCSeries.ToString("x2"));
                log_message_builder.AppendLine("PLCModel:" + fwInfo.PLCModel.ToString("x2"));
                if (fileVersion == 1)
                {
                    List<SecInfo_Basic> _secInfo = secInfo as List<SecInfo_Basic>;
                    for (int i = 0; i < _secInfo.Count; i++)
                    {
                        log_message_builder.AppendLine(string.Format("第{0}段描述信息,FileAddr:0x{1}", i, _secInfo[i].FileAddr.ToString("x8")));
                        log_message_builder.AppendLine(string.Format("第{0}段描述信息,MemAddr:0x{1}", i, _secInfo[i].MemAddr.ToString("x8")));
                        log_message_builder.AppendLine(string.Format("第{0}段描述信息,SecLen:0x{1}", i, _secInfo[i].SecLen.ToString("x8")));
                    }
                }
                else
                {
                    List<SecInfo_V2> _secInfo = secInfo as List<SecInfo_V2>;
                    for (int i = 0; i < _secInfo.Count; i++)
                    {
                        log_message_builder.AppendLine(string.Format("第{0}段描述信息,FileAddr:0x{1}", i, _secInfo[i].FileAddr.ToString("x8")));
                        log_message_builder.AppendLine(string.Format("第{0}段描述信息,MemAddr:0x{1}", i, _secInfo[i].MemAddr.ToString("x8")));
                        log_message_builder.AppendLine(string.Format("第{0}段描述信息,SecLen:0x{1}", i, _secInfo[i].SecLen.ToString("x8")));
                        log_message_builder.AppendLine(string.Format("第{0}段描述信息,SecDescript:0x{1}", i, _secInfo[i].SecDescript.ToString("x8")));
                    }
                }
                Log.WriteUILog(log_message_builder.ToString());
            }
            #endregion
            return true;
        }

        // 根据Type在索引数据块静态表中查找对应的偏移地址
        private static int FindOffsetByType(byte[] byteArray, ushort targetType)
        {
            // Scans whole 8-byte entries in order; a trailing partial entry is ignored, and the
            // first matching Type wins.
            for (int i = 0; i <= byteArray.Length - entrySize; i += entrySize)
            {
                ushort itemType = BitConverter.ToUInt16(byteArray, i);
                if (itemType == targetType)
                {
                    int offset = (int)BitConverter.ToUInt32(byteArray, i + 4);
                    return offset;
                }
            }
            // Because 0 signals absence, an entry whose real offset is 0 cannot be told apart from
            // a missing Type.
            return 0; // 如果找不到对应的Type，返回0表示未找到
        }
        /// <summary>
        /// 根据基本型表位置查找几个固件的在文件内的偏移量
        /// 传入不同的_baseType 和要查找的文件数量即可查到对应数据的偏移位置集合
        /// </summary>
        /// <param name="indexArray">数组指针</param>
        /// <param name="fileCount">文件个数（不同的固件个数，这个是变化的）</param>
        /// <param name="baseType">需要寻找的那一个固件集的基本类型（比如FWinfo的基本类型）</param>
        /// <returns></returns>
        private static List<int> GetOffsets(byte[] indexArray, int fileCount, ushort baseType, int dataBlockCount)
        {
            List<int> offsets = new List<int>();//存储偏移地址的list
            for (int i = 0; i < fileCount; i++)
            {
                // Firmware i's Type is baseType plus i times the block count: with baseType 275
                // and 7 blocks, three firmwares look up 275, 282 and 289.
                ushort type = (ushort)(baseType + i * dataBlockCount);
                int offset = FindOffsetByType(indexArray, type);
                // One missing Type makes the whole lookup null, which makes FileTypeIsFwd reject
                // the package.
                if (offset == 0)
                {
                    return null;
                }
                offsets.Add(offset);
            }
            return offsets;
        }
        /// <summary>
        /// 返回几个FW信息项的固件版本
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset">FW信息固件项的偏移量</param>
        /// <returns></returns>
        private static unsafe bool FWInfoFits(byte[] buffer, int offset)
        {
            // The sum is done in long so that an offset near int.MaxValue cannot wrap and pass the
            // check; negative offsets fail.
            return offset >= 0 && (long)offset + sizeof(PLCFWInfo) <= buffer.Length;
        }

        /// <summary>
        /// Copies the PLCFWInfo that starts 4 bytes after offset; the caller checks the bounds with
        /// FWInfoFits(offset + 4) first.
        /// </summary>
        private static unsafe PLCFWInfo GetPLCFWInfos(byte[] buffer, int offset)
        {
            //XP服务器升级中，返回值是类的方式得到，但是多次传参易出错;

            fixed (byte* fwInfoPtr = &(buffer[offset + 4]))
            {
                PLCFWInfo fwInfo = *((PLCFWInfo*)(fwInfoPtr));
                return fwInfo;
            }
        }
        /// <summary>
        /// 返回几个固件信息项的扇区数
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="fileCount"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        private static List<int> GetSecNums(byte[] buffer, List<int> offsets)
        {
            List<int> secNums = new List<int>();
            foreach (int offset in offsets)
            {
                // The section count is the int 8 bytes into each descriptor block; it is not
                // range-checked here.
                int secNum = BitConverter.ToInt32(buffer, offset + 8);
                secNums.Add(secNum);
            }
            return secNums;
        }

        /// <summary>
        /// Reads secNum section entries from the shared buffer starting at offset, 12 or 16 bytes
        /// each by version, boxes them, and appends them as one new list, so secInfo gains exactly
        /// one entry per call, an empty one for other versions.
        /// </summary>
        private static void GetSecInfos(int fileVersion, int secNum, int offset, List<List<object>> secInfo)
        {
            List<object> secInfos = new List<object>();
            if (fileVersion == 1)
            {
                for (int j = 0; j < secNum; j++)
                {
                    SecInfo_Basic _secInfo = new SecInfo_Basic()
                    {
                        FileAddr = BitConverter.ToUInt32(PLCFile.m_buffer, offset + j * 12),
                        MemAddr = BitConverter.ToUInt32(PLCFile.m_buffer, offset + 4 + j * 12),
                        SecLen = BitConverter.ToUInt32(PLCFile.m_buffer, offset + 8 + j * 12)
                    };
                    secInfos.Add(_secInfo);
                }
            }
            else if (fileVersion == 2)
            {
                for (int j = 0; j < secNum; j++)
                {
                    SecInfo_V2 _secInfo = new SecInfo_V2()
                    {
                        FileAddr = BitConverter.ToUInt32(PLCFile.m_buffer, offset + j * 16),
                        MemAddr = BitConverter.ToUInt32(PLCFile.m_buffer, offset + 4 + j * 16),
                        SecLen = BitConverter.ToUInt32(PLCFile.m_buffer, offset + 8 + j * 16), // 第几个扇区的长度
                        SecDescript = BitConverter.ToUInt32(PLCFile.m_buffer, offset + 12 + j * 16)
                    };
                    secInfos.Add(_secInfo);
                }
            }
            secInfo.Add(secInfos);
        }

        /// <summary>
        /// Fwd:多个sys文件，在程序文件里的集合
        /// </summary>
        /// <param name="suffix"></param>
        /// <param name="fileVersion"></param>
        /// <param name="fwInfo"></param>
        /// <param name="secInfo"></param>
        /// <returns></returns>
        private static bool FileTypeIsFwd(string suffix, out List<int> fileVersion, out List<PLCFWInfo> fwInfo, out List<List<object>> secInfo, out List<int> downMode)
        {
            // Outputs start empty, so any false return leaves non-null lists, possibly partly
            // filled.
            fwInfo = new List<PLCFWInfo>();
            secInfo = new List<List<object>>();
            fileVersion = new List<int>();
            downMode = new List<int>();
            List<int> FwInfoOffsets;

            if (suffix != "fwd")
            {
                return false;
            }
            //索引项
            int _toolVersion = m_buffer[3]; //文件生成工具版本
            int indexSize = BitConverter.ToUInt16(m_buffer, 22);//Size标识数据块大小 BitE
            int indexType = BitConverter.ToUInt16(m_buffer, 16);//Type Bit6~Bit13标识数据块类型 索引数据块静态表，Type字段为0x0004
            // A package is accepted only if byte 3 equals _fileToolVersion, the ushort at 22
            // equals _dataBlockCount and the ushort at 16 equals _indexType; the local
            // _toolVersion hides the class constant of the same name.
            if (_fileToolVersion != _toolVersion || _dataBlockCount != indexSize || indexType != _indexType)
            {
                return false;
            }
            int _indexOffset = BitConverter.ToInt32(m_buffer, 8); //从	0x08开始的第一个索引数据块(索引数据块)的Offset字段的文件地址偏移
            int _indexNextOffset = BitConverter.ToInt32(m_buffer, 12);//从	0x0C开始的第二个索引数据块(备份数据块)的Offset字段的文件地址偏移
            // Index entries run from 8 bytes past the first block's offset up to the next block's
            // offset: with offsets 0x40 and 0x90, 0x90 - 0x40 - 8 = 72 bytes, or nine 8-byte
            // entries.
            int _indexLen = _indexNextOffset - _indexOffset - entrySize;

            byte[] indexArray = new byte[_indexLen];
            Array.Copy(m_buffer, _indexOffset + entrySize, indexArray, 0, _indexLen);//只管索引项的数据

            // The number of firmwares is a ushort at offset 20; it drives every later loop, and a
            // count of 0 gives an accepted package with empty lists.
            int fileCount = BitConverter.ToUInt16(m_buffer, 20);//Count 一个固件包中一共有几个固件


            // 1 Offset：FW信息数据块(数组类型)的文件地址偏移 0x0113
            //Type字段为0x0113,每个FW信息固件项总长度为indexSize，_fileCount(1~几)
            FwInfoOffsets = GetOffsets(indexArray, fileCount, 275, indexSize);

            //2 Offset:版本信息数据块(数组类型)的文件地址偏移 0x010F
            //Type字段为0x010F,每个版本信息固件项总长度为indexSize，_fileCount(1~几)
            List<int> versionOffsets = GetOffsets(indexArray, fileCount, 271, indexSize);

            //3 Offset:升级描述信息数据块（段描述）
            //Type字段为0x0111，每个段描述信息固件项长度为indexSize，_fileCount(1~几)
            List<int> secInfoOffsets = GetOffsets(indexArray, fileCount, 273, indexSize);

            //4 Offset:扇区数据块(应用程序，数组类型)的文件地址偏移(根据段描述信息中扇区长度获取扇区数，来确认文件地址偏移 0x0112
            List<int> sectionOffsets = GetOffsets(indexArray, fileCount, 274, indexSize);

            // The four lookups pass indexSize, already checked to equal 7, as the Type step; if
            // any firmware lacks one of the four blocks, the package is rejected.
            if (FwInfoOffsets == null || versionOffsets == null || secInfoOffsets == null || sectionOffsets == null)
            {
                return false;
            }

            //获取FW信息PLC基本型(只有一个数据没有和版本信息一样串行起来，分开解析)
            foreach (int offset in FwInfoOffsets)
            {
                // In each FW information block, the int at +12 is the firmware's format version
                // and, for version 2, the int at +4 is its comm-mode mask; other versions record
                // 0. These versions must be filled before the section loop, which reads them.
                int tmpVersion = BitConverter.ToInt32(m_buffer, offset + 12);
                fileVersion.Add(tmpVersion);//layout struct 

                int tmpMode = (tmpVersion == 2) ? BitConverter.ToInt32(m_buffer, offset + 4) : 0;
                downMode.Add(tmpMode);//fwd文件的类型：工厂模式，升级模式，调试模式；
            }

            //获取版本信息
            foreach (int offset in versionOffsets)
            {
                // Guards against overflow of offset + 4 and against a struct running past the
                // buffer end; a bad entry rejects the package after earlier lists are partly
                // filled.
                if (offset > int.MaxValue - 4 || !FWInfoFits(m_buffer, offset + 4))
                {
                    return false;
                }
                fwInfo.Add(GetPLCFWInfos(m_buffer, offset));
            }

            //获取两种信息的数量一样的信息扇区 扇区段和扇区的获取是串行的{获取的扇区数会重复在获取，目前没做删除}
            List<int> secNums = GetSecNums(m_buffer, secInfoOffsets);
            // Counts come from the section-description blocks (+8) while entries are read from the
            // sector blocks starting at +4, so both offset lists must line up by index;
            // fileVersion[i] picks the 12- or 16-byte layout.
            for (int i = 0; i < fileCount; i++)
            {
                int val = sectionOffsets[i] + 4;
                GetSecInfos(fileVersion[i], secNums[i], val, secInfo);
            }


            #region 信息打印
            if (Appconfig.LogMode == 1)
            {
                LogFirmwareInfo(fileCount, fileVersion, fwInfo, secInfo);
            }
            #endregion
            return true;
        }
        /// <summary>
        /// 打印固件包信息
        /// </summary>
        /// <param name="fileCount">解析出来的固件信息数</param>
        /// <param name="fileVersion"></param>
        /// <param name="fwInfo"></param>
        /// <param name="secInfo"></param>
        private static void LogFirmwareInfo(int fileCount, List<int> fileVersion, List<PLCFWInfo> fwInfo, List<List<object>> secInfo)
        {
            // Builds one log text for all firmwares and writes it once; fileCount must not exceed
            // the lengths of the three lists.
            StringBuilder log_message_builder = new StringBuilder();
            for (int i = 0; i < fileCount; i++)
            {
                log_message_builder.AppendLine();
                log_message_builder.AppendLine(string.Format("第{0}个固件版本：{1}", i + 1, fileVersion[i]));

                log_message_builder.AppendLine(string.Format("第{0}个ModelLowestVerNo:{1}", i + 1, fwInfo[i].ModelLowestVerNo.ToString("x2")));
                log_message_builder.AppendLine(string.Format("第{0}个ModelHighestVerNo:{1}", i + 1, fwInfo[i].ModelHighestVerNo.ToString("x2")));
                log_message_builder.AppendLine(string.Format("第{0}个SeriesLowestVerNo:{1}", i + 1, fwInfo[i].SeriesLowestVerNo.ToString("x2")));
                log_message_builder.AppendLine(string.Format("第{0}个SeriesHighestVerNo:{1}", i + 1, fwInfo[i].SeriesHighestVerNo.ToString("x2")));
                log_message_builder.AppendLine(string.Format("第{0}个PLCLowestVerNo:{1}", i + 1, fwInfo[i].PLCLowestVerNo.ToString("x2")));
                log_message_builder.AppendLine(string.Format("第{0}个PLCHighestVerNo:{1}", i + 1, fwInfo[i].PLCHighestVerNo.ToString("x2")));
                log_message_builder.AppendLine(string.Format("第{0}个PLCType:{1}", i + 1, fwInfo[i].PLCType.ToString("x2")));
                log_message_builder.AppendLine(string.Format("第{0}个PLCSeries:{1}", i + 1, fwInfo[i].PLCSeries.ToString("x2")));
                log_message_builder.AppendLine(string.Format("第{0}个PLCModel:{1}", i + 1, fwInfo[i].PLCModel.ToString("x2")));

                // Entries are unboxed according to the firmware's version, so version 1 entries
                // must be SecInfo_Basic and all others SecInfo_V2.
                if (fileVersion[i] == 1)
                {
                    List<SecInfo_Basic> _secInfo = new List<SecInfo_Basic>();
                    foreach (object obj in secInfo[i])
                    {
                        _secInfo.Add((SecInfo_Basic)obj);
                    }
                    for (int j = 0; j < _secInfo.Count; j++)
                    {
                        log_message_builder.AppendLine(string.Format("第{0}个固件第{1}段描述信息,FileAddr:0x{2}", i + 1, j, _secInfo[j].FileAddr.ToString("x8")));
                        log_message_builder.AppendLine(string.Format("第{0}个固件第{1}段描述信息,MemAddr:0x{2}", i + 1, j, _secInfo[j].MemAddr.ToString("x8")));
                        log_message_builder.AppendLine(string.Format("第{0}个固件第{1}段描述信息,SecLen:0x{2}", i + 1, j, _secInfo[j].SecLen.ToString("x8")));
                    }
                }
                else
                {
                    List<SecInfo_V2> _secInfo = new List<SecInfo_V2>();
                    foreach (object obj in secInfo[i])
                    {
                        _secInfo.Add((SecInfo_V2)obj);
                    }
                    for (int j = 0; j < _secInfo.Count; j++)
                    {
                        log_message_builder.AppendLine(string.Format("第{0}个固件第{1}段描述信息,FileAddr:0x{2}", i + 1, j, _secInfo[j].FileAddr.ToString("x8")));
                        log_message_builder.AppendLine(string.Format("第{0}个固件第{1}段描述信息,MemAddr:0x{2}", i + 1, j, _secInfo[j].MemAddr.ToString("x8")));
                        log_message_builder.AppendLine(string.Format("第{0}个固件第{1}段描述信息,SecLen:0x{2}", i + 1, j, _secInfo[j].SecLen.ToString("x8")));
                        log_message_builder.AppendLine(string.Format("第{0}个固件第{1}段描述信息,SecDescript:0x{2}", i + 1, j, _secInfo[j].SecDescript.ToString("x8")));
                    }
                }
            }
            Log.WriteUILog(log_message_builder.ToString());
        }

        private static bool FileTypeIsBin(string suffix)
        {
            // Only the suffix is checked; the content is not inspected.
            return suffix == "bin";
        }

        private static bool FileTypeIsMLO(string suffix)
        {
            if (suffix != "MLO")
                return false;
            // Reverses the bytes of every complete 4-byte word in the shared buffer, so 11 22 33
            // 44 becomes 44 33 22 11; up to 3 trailing bytes stay as they are.
            for (int i = 0; i < m_buffer.Length / 4; i++)
            {
                byte c_LSB = m_buffer[i * 4];
                byte c_LSB1 = m_buffer[i * 4 + 1];
                byte c_MSB = m_buffer[i * 4 + 2];
                byte c_MSB1 = m_buffer[i * 4 + 3];

                m_buffer[i * 4] = c_MSB1;
                m_buffer[i * 4 + 1] = c_MSB;
                m_buffer[i * 4 + 2] = c_LSB1;
                m_buffer[i * 4 + 3] = c_LSB;
            }
            return true;
        }

        private static void HighLowSwap(byte[] buffer, int num)
        {
            byte t;
            // Swaps neighbouring bytes from index 0 in steps of 2: with num 6 the pairs are (0,1),
            // (2,3), (4,5); an odd num also swaps the pair that starts at num - 1, which touches
            // byte num.
            for (int i = 0; i < num; i = i + 2)
            {
                t = buffer[i];
                buffer[i] = buffer[i + 1];
                buffer[i + 1] = t;
            }
        }
    }
}
