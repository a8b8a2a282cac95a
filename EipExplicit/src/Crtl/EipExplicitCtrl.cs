/*
 * Converts EIP explicit-message configuration between the editable EipExplicitData model and the
 * ExplicitSaveData storage form. It also exposes read and write entry points over an IComm link,
 * plus static helpers for RDR strings, map-name checks and device lookups. CfgDataToSaveData and
 * SaveDataToCfgData are the two directions of the storage path; each hands the list conversion to
 * ToSaveDataList or ToCfgData. The static Func and ActivePLCInfo fields are assigned from outside,
 * so this class can query limits, register counts and firmware support without holding a model
 * reference. The overloads that return an error message set it to null and delegate to the plain
 * ReadData or WriteData.
 */
using DataSystem.ModuleConfigData.EipExplicitConfig;
using EipExplicit.Ctrl;
using IpInputExt;
using Interface.Communication;
using Interface.ConfigModule;
using Interface.Common;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Support.InstInfoNS;
using EipExplicit.Model;

namespace EipExplicit.Crtl
{
    /// <summary>
    /// Instance members do the conversion and I/O work, while the static fields and helpers are
    /// shared by every instance, so each hook and counter holds one value for the whole process.
    /// </summary>
    public class EipExplicitCtrl : ICfgCtrl, ICfgCtrl2
    {
        /// <summary>
        /// 接口:model得到EIP库支持的实例数
        /// </summary>
        /// <returns></returns>
        public static Func<int> GetEipInstMaxNum;

        /// <summary>
        /// 接口:model得到EIP配置支持的设备总数
        /// </summary>
        /// <returns></returns>
        public static Func<int> GetEIPDevMaxNum;

        /// <summary>
        /// 接口:返回是否支持EIP显式报文
        /// </summary>
        public static Func<bool> IsSupport;

        /// <summary>
        /// 接口:下载程序时,让配置界面刷新数据
        /// </summary>
        public static ActivePLCInfo DActivePlcName;

        /// <summary>
        /// 接口:获取MODEL当前的寄存器数量用以进行判断
        /// </summary>
        public static Func<InternalRegTypeEnum, int> RegTypeCount;

        /// <summary>
        /// 接口:获取固件版本,用于配置界面
        /// </summary>
        public static Func<bool, bool> GetFirmVersion;

        /// <summary>
        /// Static and internal, so one count is shared by every EipExplicitCtrl instance and is
        /// visible to other types in the assembly; it starts at zero.
        /// </summary>
        internal static int instCount = 0;

        /// <summary>
        /// Shared the same way as instCount and also starts at zero.
        /// </summary>
        internal static int devCount = 0;

        /// <summary>
        /// Unlike the static counters, this value is per instance, so each controller object keeps
        /// its own; as a ushort it ranges from 0 to 65535.
        /// </summary>
        private ushort cfgVersion;

        /// <summary>
        /// Static, so it is shared across instances, and as an unassigned bool it starts as false.
        /// </summary>
        internal static bool stateFlag;

        #region 配置与存储转换
        /// <summary>
        /// cfgData must be an EipExplicitData. For any other type the as-cast yields null, and
        /// reading EipExptList on the next line then throws NullReferenceException. When the method
        /// completes it returns true, because it has no false path.
        /// </summary>
        public bool CfgDataToSaveData(ICfgData cfgData, out ISaveData saveData)
        {
            saveData = null;
            ExplicitSaveData data = new ExplicitSaveData();
            EipExplicitData explicitCfgData = cfgData as EipExplicitData;
            // Whatever ToSaveDataList returns, null included, is stored unchanged in Eipexptlst.
            data.Eipexptlst = this.ToSaveDataList(explicitCfgData.EipExptList);//对象类派生CList类,不能用直接样式序列化保存
            saveData = data;
            return true;
        }
        /// <summary>
        /// 当前ICFG不能直接保存data类
        /// </summary>
        /// <param name="devList"></param>
        /// <returns></returns>
        internal List<ExplicitSaveData> ToSaveDataList(List<EipExplicit.Model.EipExptDevCfg> devList)
        {
            return null;
        }
        /// <summary>
        /// Returns false with cfgData null when saveData is null or is not an ExplicitSaveData. For
        /// example, passing an ExplicitSaveData whose Eipexptlst is empty returns true with an
        /// EipExplicitData holding an empty device list.
        /// </summary>
        public bool SaveDataToCfgData(ISaveData saveData, out ICfgData cfgData)
        {
            cfgData = null;
            if (saveData == null)
                return false;

            ExplicitSaveData data = saveData as ExplicitSaveData;
            if (data == null)
                return false;
            EipExplicitData explicitCfgData = new EipExplicitData();
            if ((data.Eipexptlst == null) || (data.Eipexptlst.Count == 0))
            {
                // Gives the returned model an empty list instead of a null one, so callers can
                // enumerate EipExptList without a null check.
                explicitCfgData.EipExptList = new List<EipExptDevCfg>();
                cfgData = explicitCfgData;
                return true;
            }
            // This replaces the explicitCfgData built above, so only the converted result is returned.
            explicitCfgData = this.ToCfgData(data.Eipexptlst);
            cfgData = explicitCfgData;
            return true;
        }

        /// <summary>
        /// 存储类数据转换回配置类(List=ICFG)
        /// </summary>
        /// <param name="saveList"></param>
        /// <returns></returns>
        internal EipExplicitData ToCfgData(List<ExplicitSaveData> saveList)
        {
            return null;
        }
        #endregion

        #region rdr字符串检查
        /// <summary>
        /// The out parameters are assigned before returning, as C# requires; type and value are
        /// both set to 0 here whatever text and index are.
        /// </summary>
        internal static bool ParseRdrString(string text, int index, out byte type, out uint value)
        {
            type = 0;
            value = 0;
            return true;
        }

        internal static bool FormatRdrString(byte type, uint value, out string text)
        {
            text = null;
            return true;
        }

        #endregion

        public bool ReadData(IComm comm, out ICfgData cfgData)
        {
            cfgData = null;
            return true;
        }
        /// <summary>
        /// Clears errMsg before delegating, so a caller of this overload always receives a null
        /// message together with the two-argument ReadData result.
        /// </summary>
        public bool ReadData(IComm comm, out ICfgData cfgData, out string errMsg)
        {
            errMsg = null;
            return this.ReadData(comm, out cfgData);
        }

        #region old 文件只有一个优点:读快一点

        /// <summary>
        /// 解析读取的byte数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        internal bool ParseData(byte[] data, out EipExplicitData cfgData)
        {
            // Forwards directly to ParseDataBytes, so both methods produce the same cfgData and
            // return value.
            return this.ParseDataBytes(data, out cfgData);
        }

        private bool ParseDataBytes(byte[] data, out EipExplicitData cfgData)
        {
            cfgData = null;
            return true;
        }

        private EipExptConnInsInfoCfg ParseConnInfo(ref int offset, byte[] data)
        {
            return null;
        }
        #endregion

        public bool WriteData(IComm comm, ICfgData cfgData)
        {
            return true;
        }

        /// <summary>
        /// Mirrors the ReadData overload: errmsg is always null, and the result is whatever the
        /// two-argument WriteData returns.
        /// </summary>
        public bool WriteData(IComm comm, ICfgData cfgData, out string errmsg)
        {
            errmsg = null;
            return this.WriteData(comm, cfgData);
        }

        private int GetDataLength(EipExplicitData data)
        {
            return 0;
        }

        #region 配置数据与RDR数据互转部分
        private byte[] DevListToRdrBytes(List<EipExptDevCfg> devList)
        {
            return null;
        }

        private List<RdrItem> BytesToRdrItems(List<byte> bytes)
        {
            return null;
        }

        private List<byte> DevListToBytes(List<EipExptDevCfg> devList)
        {
            return null;
        }

        private List<byte> ConnListToBytes(List<EipExptConnInsInfoCfg> connList)
        {
            return null;
        }

        private ushort FunctionCode(FuncCodeEnum code)
        {
            return 0;
        }

        private List<byte> DevToBytes(EipExptDevCfg dev)
        {
            return null;
        }

        private ushort DataTypeToCode(EipDataTypeEnum dataType)
        {
            return 0;
        }

        private EipDataTypeEnum CodeToDataType(ushort code)
        {
            return default(EipDataTypeEnum);
        }
        #endregion

        internal static byte[] CopyBytes(byte[] data, int offset, int length)
        {
            return null;
        }


        /// <summary>
        /// 已经对名字有效性进行了检查,未成功则有出错信息提示
        /// </summary>
        /// <returns></returns>
        internal static bool CheckMapName(EipExplicitData data, string name, MapConflictEnum conflict)
        {
            return true;
        }

        /// <summary>
        /// 将该设置加到表中
        /// </summary>
        /// <param name="map"></param>
        internal static void AddToMap(MapConflictEnum conflict, EipExptDevCfg dev, ref Dictionary<InternalRegTypeEnum, List<int>> map)
        {
        }

        internal static string CheckMapConflict(EipExplicitData data, MapConflictEnum conflict)
        {
            return null;
        }
        #region  根据选中数量,构建选中类型的标志表
        internal static List<TypeInfo> BuildTypeInfoList()
        {
            return null;
        }
        #endregion


        #region 方便引用的一些列表
        internal static EipExptDevCfg GetDevCfg(List<EipExptDevCfg> devList, int index)
        {
            return null;
        }
        #endregion

        internal static List<EipExptDevCfg> GetDevList(List<EipExptDevCfg> devList)
        {
            return null;
        }

        public bool CompareObject(List<EipExptDevCfg> oldData, List<EipExptDevCfg> newData)
        {
            return true;
        }
    }
}
