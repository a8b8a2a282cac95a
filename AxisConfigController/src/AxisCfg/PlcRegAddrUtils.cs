/*
 * Declares data shapes for axis register addressing: AddressOffset holds a versioned list of
 * AxisAddressConfigInfo, whose lists pair register-type names with offsets and map axis index
 * ranges to start addresses.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace AxisConfigController.AxisCfg
{
    public enum AxisRegType
    {
        None,
        /// <summary>
        /// 线圈
        /// </summary>
        Bit,
        Word,
        HoldWord
    }

    public struct RegTypeOffset
    {
        /// <summary>
        /// The register type is kept as a string name, not as an AxisRegType value.
        /// </summary>
        public String RegType;
        public int Offset;
    }

    /// <summary>
    /// 寄存器偏移
    /// </summary>
    public struct AxisAddressConfigInfo
    {
        /// <summary>
        /// A default-constructed struct leaves these lists null until they are assigned.
        /// </summary>
        public List<RegTypeOffset> SingleAxisAddress;
        public List<RegTypeOffset> RegOffsets;
        public List<AddressInfo> AddressDistribution;
    }

    public enum AxisFunc
    {
        AxisSettings,
        Config,
        MonitorDebug,
        GroupSet,
        GroupConfig,
        GroupMonitor
    };
    public struct AddressInfo
    {
        public List<RegTypeOffset> StartAddress;
        public int StartAxisIndex;
        public int EndAxisIndex;
    }

    public struct AddressOffset
    {
        public int Version;
        public List<AxisAddressConfigInfo> OffsetInfo;
    }
}
