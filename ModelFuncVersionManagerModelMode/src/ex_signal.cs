/*
 * Describes the extension hardware a controller model supports and stores module lists in the file
 * format. MVIModuleInfo pairs a prefix and module ID with register ranges; WriteModuleInfos maps
 * each entry to a ChannelRecord subtype chosen by PrefixID, appends an end marker and writes the
 * list through FileProtocolWriter, returning an IndexPointer that ReadModuleInfos later takes to
 * rebuild the list up to that marker. The remaining classes are FuncSupportInfo subclasses, each
 * reporting one fixed SupportFunctionTypeEnum value and version 0, some carrying limits or module
 * lists as public fields that their conversion overrides do not touch.
 */
namespace ModelFuncVersionManager.Model.ModelInfo {
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using ChannelRecords;
    using DataSystem.Common.StreamFile;
    using Support.ModelVersionInfo;
    using UtilityModule.FileProtocol;
    
    using ModelFuncVersionManager.Model;
    using ModelFuncVersionManager.Model.ModelRW;

    /// <summary>
    /// 扩展IO模块的起始地址和范围结构（起始地址和寄存器数）
    /// </summary>
    [Serializable]
    public class MVIModuleRangeInfo {
        /// <summary>
        /// Start register; on the CMI path it is copied into XStart or YStart of the record's Range
        /// and read back from there unchanged.
        /// </summary>
        public uint RegStart;
        /// <summary>
        /// Register count, at most 65535 as a ushort; for example RegStart 100 with RegNum 16 is
        /// stored as start 100, count 16.
        /// </summary>
        public ushort RegNum;
    }

    /// <summary>
    /// 扩展IO模块信息
    /// </summary>
    [Serializable]
    public class MVIModuleInfo {
        /// <summary>
        /// 组合模块的前缀ID
        /// MMI风格：EBTG-3206 见附件
        ///           EBTG-3326 见附件
        ///           EBTG-3406 见附件
        /// CMI风格：CB100-000N-DCM-030
        /// </summary>
        public ushort PrefixID;

        /// <summary>
        /// 模块的ID
        /// </summary>
        public ushort ModuleID;

        //以下地址和长度仅为控制器对外模块的范围，不包含专有模块的地址范围

        /// <summary>
        /// 输入信号的范围及地址
        /// </summary>
        public MVIModuleRangeInfo XRange;

        /// <summary>
        /// 输出信号的范围和地址
        /// </summary>
        public MVIModuleRangeInfo YRange;

        /// <summary>
        /// 输入信号的范围和地址
        /// </summary>
        public MVIModuleRangeInfo IDRange;

        /// <summary>
        /// 输出信号的范围和地址
        /// </summary>
        public MVIModuleRangeInfo QDRange;

        /// <summary>
        /// 注册转换类型
        /// </summary>
        private static Converter<MVIModuleInfo, ChannelRecord> ToChannelRecord = delegate (MVIModuleInfo info) {
                                                                                    // Stays null for any PrefixID not listed below, for
                                                                                    // example 0 or 11, and that null is what the
                                                                                    // converter returns.
                                                                                    ChannelRecord record = null;
                                                                                    // Prefixes 1 to 6 become ExtendModuleRecord, 7 to 10
                                                                                    // BusModuleRecord and 100 CmiModuleRecord; the
                                                                                    // record type chosen here is what ReadModuleInfos
                                                                                    // later tests to rebuild the entry.
                                                                                    switch (info.PrefixID) 
                                                                                    {
                                                                                        case 1: // EBTG
                                                                                        case 2: // EBNG
                                                                                        case 3: // CBNG
                                                                                        case 4: // NB模块
                                                                                        case 5: // NBTG模块
                                                                                        case 6: // NBNG模块
                                                                                        {
                                                                                            // Only the two IDs are stored; XRange, YRange,
                                                                                            // IDRange and QDRange are dropped, so after a round
                                                                                            // trip through ReadModuleInfos all four come back
                                                                                            // null.
                                                                                            record = new ExtendModuleRecord {
                                                                                                                           PrefixId = info.PrefixID, 
                                                                                                                           ModuleId = info.ModuleID
                                                                                                                       };
                                                                                            break;
                                                                                        }
                                                                                        case 7: // FPLC
                                                                                        case 8: // EPLC
                                                                                        case 9: // CBDC
                                                                                        case 10: // SBDC
                                                                                        {
                                                                                            // Same two IDs as the extend case but a different
                                                                                            // record type, so ReadModuleInfos can tell bus
                                                                                            // modules apart by type while restoring the same
                                                                                            // fields.
                                                                                            record = new BusModuleRecord {
                                                                                                                            PrefixId = info.PrefixID, 
                                                                                                                            ModuleId = info.ModuleID
                                                                                                                        };
                                                                                            break;
                                                                                        }
                                                                                        case 100: // CMI
                                                                                        {
                                                                                            // Only XRange and YRange are stored, and both must
                                                                                            // be non-null or dereferencing them throws;
                                                                                            // ModuleID, IDRange and QDRange are not kept, so a
                                                                                            // CMI entry with ModuleID 7 reads back with ModuleID
                                                                                            // 0.
                                                                                            record = new CmiModuleRecord {
                                                                                                                            Range = {
                                                                                                                                XStart = info.XRange
                                                                                                                                    .RegStart, 
                                                                                                                                XNum = info.XRange
                                                                                                                                    .RegNum, 
                                                                                                                                YStart = info.YRange
                                                                                                                                    .RegStart, 
                                                                                                                                YNum = info.YRange
                                                                                                                                    .RegNum
                                                                                                                            }
                                                                                                                        };
                                                                                            break;
                                                                                        }
                                                                                    }

                                                                                    // A null result for an unknown prefix is not
                                                                                    // filtered out and goes into the list passed to
                                                                                    // WriteRecordList as it is.
                                                                                    return record;
                                                                                };

        /// <summary>
        /// 将缓存文件写入磁盘的尾部
        /// </summary>
        /// <param name="fpw">文件协议读取对象</param>
        /// <param name="content">列表数据</param>
        /// <returns>索引</returns>
        internal static IndexPointer WriteModuleInfos(FileProtocolWriter fpw,List<MVIModuleInfo> content) {

            // content must be non-null since its Count is read first.
            var essDataLst = new List<ChannelRecord>(content.Count);
            // ConvertAll maps entries in list order, so records are written in the same order as
            // content and read back in that order.
            essDataLst.AddRange(content.ConvertAll(MVIModuleInfo.ToChannelRecord));

            // 加一个结尾的标志
            essDataLst.Add(
                new EndModuleRecord
                    {
                        HeadFlag = 0xA5A5,
                        TailFlag = 0x5A5A,
                        Reserved1 = 0,
                        Reserved2 = 0
                    }); // 扩展模块结束标识

            // The record list is one record per module followed by the end marker, so two modules
            // give three records; the returned IndexPointer is what ReadModuleInfos needs to
            // locate them again.
            return fpw.WriteRecordList(essDataLst);
        }

        /// <summary>
        /// 从数据的尾部切割出模块列表
        /// </summary>
        /// <param name="fpr">文件协议读取类型</param>
        /// <param name="idx">索引</param>
        /// <returns>模块列表</returns>
        internal static List<MVIModuleInfo> ReadModuleInfos(FileProtocolReader fpr,IndexPointer idx) {
            // Five is only the initial capacity; the list grows for any number of modules.
            List<MVIModuleInfo> essDataLst = new List<MVIModuleInfo>(5);
            // idx is expected to be a pointer returned by WriteModuleInfos, since the loop below
            // interprets the records as module entries and an end marker.
            List<ChannelRecord> allInfoList = fpr.ReadRecordList<ChannelRecord>(idx);
            // Records are handled in stored order; a record of none of the four tested types is
            // skipped without adding an entry.
            foreach (var info in allInfoList) 
            {
                // Reading stops at the first end marker, so any records stored after it are
                // ignored and an end marker first yields an empty list.
                if (info is EndModuleRecord) 
                {
                    break; // 需要扩展模块结束
                }
                else if (info is ExtendModuleRecord) 
                {
                    ExtendModuleRecord pInfo = (ExtendModuleRecord)info;
                    essDataLst.Add(new MVIModuleInfo {
                                                         PrefixID = pInfo.PrefixId, 
                                                         ModuleID = pInfo.ModuleId
                                                     }); 
                }
                else if (info is BusModuleRecord) 
                {
                    BusModuleRecord pInfo = (BusModuleRecord)info;
                    essDataLst.Add(new MVIModuleInfo {
                                                         PrefixID = pInfo.PrefixId, 
                                                         ModuleID = pInfo.ModuleId
                                                     }); 
                }
                else if (info is CmiModuleRecord) 
                {
                    // PrefixID is set to 100 rather than read from the record, since the CMI
                    // record stores no prefix or module ID; IDRange and QDRange stay null.
                    CmiModuleRecord pInfo = (CmiModuleRecord)info;
                    essDataLst.Add(new MVIModuleInfo {
                                                         PrefixID = 100, 
                                                         ModuleID = 0, 
                                                         XRange = new MVIModuleRangeInfo
                                                                  {
                                                                      RegStart = pInfo.Range.XStart, 
                                                                      RegNum = pInfo.Range.XNum
                                                                  }, 
                                                         YRange = new MVIModuleRangeInfo
                                                                  {
                                                                      RegStart = pInfo.Range.YStart, 
                                                                      RegNum = pInfo.Range.YNum
                                                                  }
                                                     }); 
                }
            }

            // Entries appear in the order their records were stored, up to but not including the
            // end marker.
            return essDataLst;
        }
    }

    /// <summary>
    /// 扩展模块支持类型 
    /// </summary>
    [Serializable]
    public class EXModule : FuncSupportInfo {
        /// <summary>
        /// 扩展模块列表
        /// </summary>
        public List<MVIModuleInfo> EXModels;
        
        /// <summary>
        /// 支持输出点
        /// </summary>
        public bool IsSupportIO;
        
        /// <summary>
        /// 高可靠性输出
        /// </summary>
        public bool IsSupportAdv;

        /// <summary>
        /// 支撑的模块个数
        /// </summary>
        public ushort SupportCount;
        
        /// <summary>
        /// 扩展模块的类型支持
        /// </summary>
        public override SupportFunctionTypeEnum Type
        {
            get
            {
                // EXModels holds MVIModuleInfo entries of the kind WriteModuleInfos and
                // ReadModuleInfos handle, but neither conversion override in this class calls
                // them.
                return SupportFunctionTypeEnum.EXTEND;
            }
        }
        
        /// <summary>
        /// 描述支持, MVI模块的描述
        /// </summary>
        public override ushort Version
        {
            get
            {
                return 0;
            }
        }
        
        /// <summary>
        /// 将当前转为原生数据结构 
        /// </summary>
        /// <param name="fpw">存储写入</param>
        /// <returns>原生数据结构</returns>
        public override GereralSupportInfo_Native TransToNativeData(FileProtocolWriter fpw)
        {
            // Returns null; EXModels, IsSupportIO, IsSupportAdv and SupportCount are not written
            // through fpw.
            return null;
        }
        
        /// <summary>
        /// 从原生数据结构型转为当前
        /// </summary>
        /// <param name="fpr">文件读取</param>
        /// <param name="native">原生数据</param>
        /// <returns>转换是否成功</returns>
        public override bool TransFromNativeData(FileProtocolReader fpr, GereralSupportInfo_Native native)
        {
            // Returns true without reading native, so all four fields keep their prior values.
            return true;
        }
    }

    /// <summary>
    /// 总线扩展模块
    /// </summary>
    [Serializable]
    public class BDModule : FuncSupportInfo {
        /// <summary>
        /// 支持数量
        /// </summary>
        public ushort SupportCount;
                 
        /// <summary>
        /// 总线模块列表
        /// </summary>
        public List<MVIModuleInfo> BDModels;

        /// <summary>
        /// 功能类型
        /// </summary>
        public override SupportFunctionTypeEnum Type
        {
            get
            {
                // SupportCount is a separate field and is not checked against BDModels.Count
                // anywhere in this class.
                return SupportFunctionTypeEnum.BAUSDEVICE;
            }
        }
        
        /// <summary>
        /// 版本
        /// </summary>
        public override ushort Version
        {
            get
            {
                return 0;
            }
        }
        
        /// <summary>
        /// 将当前转为原生数据结构
        /// </summary>
        /// <param name="fpw">存储写入</param>
        /// <returns>原生数据结构</returns>
        public override GereralSupportInfo_Native TransToNativeData(FileProtocolWriter fpw)
        {
            // Returns null; SupportCount and BDModels are not written.
            return null;
        }
        
        /// <summary>
        /// 从原生数据结构型转为当前
        /// </summary>
        /// <param name="fpr">文件读取</param>
        /// <param name="native">原生数据</param>
        /// <returns>转换是否成功</returns>
        public override bool TransFromNativeData(FileProtocolReader fpr, GereralSupportInfo_Native native)
        {
            // Reports success without reading native; BDModels stays null unless assigned
            // elsewhere.
            return true;
        }
    }

    /// <summary>
    /// 脉冲模块。 
    /// </summary>
    [Serializable]
    public class EDModule : FuncSupportInfo {
        /// <summary>
        ///  模块支持数量
        /// </summary>
        public ushort SupportCount;
        
        /// <summary>
        /// 模块列表 
        /// </summary>
        public List<MVIModuleInfo> EDModels;
        
        /// <summary>
        /// 脉冲类模块支持
        /// </summary>
        public override SupportFunctionTypeEnum Type
        {
            get
            {
                // Reported under ENCODERDEVICE; SupportCount and EDModels are independent fields
                // and nothing here keeps them consistent.
                return SupportFunctionTypeEnum.ENCODERDEVICE;
            }
        }
        
        /// <summary>
        /// 支持的版本
        /// </summary>
        public override ushort Version
        {
            get
            {
                return 0;
            }
        }
        
        /// <summary>
        /// 将当前转为原生数据结构
        /// </summary>
        /// <param name="fpw">存储写入</param>
        /// <returns>原生数据结构</returns>
        public override GereralSupportInfo_Native TransToNativeData(FileProtocolWriter fpw)
        {
            // Returns null; neither SupportCount nor EDModels is written.
            return null;
        }
        
        /// <summary>
        /// 从原生数据结构型转为当前
        /// </summary>
        /// <param name="fpr">文件读取</param>
        /// <param name="native">原生数据</param>
        /// <returns>转换是否成功</returns>
        public override bool TransFromNativeData(FileProtocolReader fpr, GereralSupportInfo_Native native)
        {
            // Returns true without reading, leaving SupportCount and EDModels unchanged.
            return true;
        }
    }

    /// <summary>
    /// 功率计算控制器支持信息
    /// </summary>
    [Serializable]
    public class PowerCal : FuncSupportInfo {
                 
        /// <summary>
        /// 功能类型
        /// </summary>
        public override SupportFunctionTypeEnum Type
        {
            get
            {
                // Declares no fields and no conversion overrides, so this type value at version 0
                // is all it reports.
                return SupportFunctionTypeEnum.PowerCal;
            }
        }
        
        /// <summary>
        /// 版本
        /// </summary>
        public override ushort Version
        {
            get
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// 四网关
    /// </summary>
    [Serializable]
    public class FourGBOX : FuncSupportInfo {
                 
        /// <summary>
        /// 功能类型
        /// </summary>
        public override SupportFunctionTypeEnum Type
        {
            get
            {
                // Like PowerCal, carries no fields; only this type value distinguishes it.
                return SupportFunctionTypeEnum.FourGBOX;
            }
        }
        
        /// <summary>
        /// 版本
        /// </summary>
        public override ushort Version
        {
            get
            {
                return 0;
            }
        }
    }


    /// <summary>
    /// PID通讯说明
    /// </summary>
    [Serializable]
    public class PID_T : FuncSupportInfo {
                 
        /// <summary>
        /// 功能类型
        /// </summary>
        public override SupportFunctionTypeEnum Type
        {
            get
            {
                // No fields and no conversion overrides; the PIDCOM value alone identifies it.
                return SupportFunctionTypeEnum.PIDCOM;
            }
        }
        
        /// <summary>
        /// 版本
        /// </summary>
        public override ushort Version
        {
            get
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// WBOX
    /// </summary>
    [Serializable]
    public class WBOX : FuncSupportInfo {
                 
        /// <summary>
        /// 功能类型
        /// </summary>
        public override SupportFunctionTypeEnum Type
        {
            get
            {
                // Carries no data beyond this type value and the version below.
                return SupportFunctionTypeEnum.WBOX;
            }
        }
        
        /// <summary>
        /// 版本
        /// </summary>
        public override ushort Version
        {
            get
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// 系统设置支持信息
    /// </summary>
    [Serializable]
    public class SystemSet : FuncSupportInfo {
        /// <summary>
        /// 功能类型 
        /// </summary>
        public override SupportFunctionTypeEnum Type
        {
            get
            {
                // No fields; reports only the SystemSet type at version 0.
                return SupportFunctionTypeEnum.SystemSet;
            }
        }
        
        /// <summary>
        /// 版本
        /// </summary>
        public override ushort Version
        {
            get
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// 以太网IP scanner
    /// </summary>
    [Serializable]
    public class EIPScanner : FuncSupportInfo {
        /// <summary>
        /// 类型支持数
        /// </summary>
        public ushort EIPScannerSlaveMaxNum;
                 
        /// <summary>
        /// 支持连接数 
        /// </summary>
        public ushort EIPScannerConnectionMaxNum;
        
        /// <summary>
        /// 功能类型
        /// </summary>
        public override SupportFunctionTypeEnum Type
        {
            get
            {
                // The two limits EIPScannerSlaveMaxNum and EIPScannerConnectionMaxNum are each
                // capped at 65535 by their ushort type.
                return SupportFunctionTypeEnum.ETHERNETIP;
            }
        }
        
        /// <summary>
        /// 版本
        /// </summary>
        public override ushort Version
        {
            get
            {
                return 0;
            }
        }
        
        /// <summary>
        /// 将当前转为原生数据结构
        /// </summary>
        /// <param name="fpw">存储写入</param>
        /// <returns>原生数据结构</returns>
        public override GereralSupportInfo_Native TransToNativeData(FileProtocolWriter fpw)
        {
            // Returns null; neither scanner limit is written through fpw.
            return null;
        }
        
        /// <summary>
        /// 从原生数据结构型转为当前
        /// </summary>
        /// <param name="fpr">文件读取</param>
        /// <param name="native">原生数据</param>
        /// <returns>转换是否成功</returns>
        public override bool TransFromNativeData(FileProtocolReader fpr, GereralSupportInfo_Native native)
        {
            // Returns true without reading native, so both limits keep their prior values, 0 for a
            // new instance.
            return true;
        }
    }

    /// <summary>
    /// Ethernet/IP 适配器
    /// </summary>
    [Serializable]
    public class EIPAdapter : FuncSupportInfo {
        /// <summary>
        /// 最大实例化模块的个数
        /// </summary>
        public ushort EIPAdapterMaxNum;
        
        /// <summary>
        /// 功能类型
        /// </summary>
        public override SupportFunctionTypeEnum Type
        {
            get
            {
                // EIPAdapterMaxNum is the only field and is limited to 0 through 65535.
                return SupportFunctionTypeEnum.ETHERNETIPADAPTER;
            }
        }
        
        /// <summary>
        /// 版本
        /// </summary>
        public override ushort Version
        {
            get
            {
                return 0;
            }
        }
        
        /// <summary>
        /// 将当前转为原生数据结构
        /// </summary>
        /// <param name="fpw">存储写入</param>
        /// <returns>原生数据结构</returns>
        public override GereralSupportInfo_Native TransToNativeData(FileProtocolWriter fpw)
        {
            // Returns null; EIPAdapterMaxNum is not written.
            return null;
        }
        
        /// <summary>
        /// 从原生数据结构型转为当前
        /// </summary>
        /// <param name="fpr">文件读取</param>
        /// <param name="native">原生数据</param>
        /// <returns>转换是否成功</returns>
        public override bool TransFromNativeData(FileProtocolReader fpr, GereralSupportInfo_Native native)
        {
            // Reports success without reading native, leaving EIPAdapterMaxNum unchanged.
            return true;
        }
    }
}
