/*
 * Declares the data shapes, view contracts and enums used by the model and function-version
 * screens, and the only method body here, MVIBasicInfo.MatchFwVer, does not read its argument.
 * Small value records hold ushort and uint fields, and several of them carry inline fixed byte
 * buffers. The WinForms view interfaces are built on ObjectListView: IModelTreeView and
 * IModelInfoView each expose an ITreeModelView tree plus IModelVersionView panels, and they report
 * user actions through plain EventHandler events. The Model.Trans structs describe native data
 * whose IntPtr fields link records into chains, and Model.ModelInfo holds the managed versions of
 * those records.
 */
using BrightIdeasSoftware;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Support;
using System.Drawing;
#nullable enable

namespace ChannelRecords
{
    /// <summary>
    /// Groups a channel number and flag word with four IdentifierRecord values, each made of a uint
    /// identifier plus a major and minor ushort.
    /// </summary>
    internal struct ChannelRecord
    {
        public ushort Channel;
        public ushort Flags;
        public IdentifierRecords.IdentifierRecord Input;
        public IdentifierRecords.IdentifierRecord Output;
        public IdentifierRecords.IdentifierRecord PrimaryLink;
        public IdentifierRecords.IdentifierRecord SecondaryLink;
    }
}

namespace ModelTreeViews
{
    /// <summary>
    /// Contract for the connection dialog: it gives out the tree sub-view, the current and target
    /// version panels and a compatibility list, and exposes the status and model labels as text and
    /// colour pairs.
    /// </summary>
    internal interface IModelTreeView
    {
        ModelTreeControls.ITreeModelView GetModelTreeUCView();

        ModelVersionViews.IModelVersionView GetCurrentModelInfoUCView();

        ModelVersionViews.IModelVersionView GetTargetModelInfoUCView();

        ObjectListView GetCompatInfoView();

        DialogResult ShowDialog();

        /// <summary>
        /// CheckState also has Indeterminate, so readers of this property need to handle three
        /// states, not just checked and unchecked.
        /// </summary>
        CheckState SpecialModelCheckState { get; set; }

        Color LabCommStatusForeColor { get; set; }

        Color LabCommModelForeColor { get; set; }

        string LabCommStatusText { get; set; }

        string LabCommModelText { get; set; }

        void SetModelTreeVisible(bool v);

        /// <summary>
        /// These events carry no payload, so a handler has to read the state it needs back from the
        /// view, for example through GetSelectedNode on the tree sub-view.
        /// </summary>
        event EventHandler ConnectModelDoubleClickEvent;

        event EventHandler RefreshModelEvent;

        event EventHandler FormClosingEvent;

        event EventHandler SpecialModelCbxCheckStateChangedEvent;
    }
}

namespace OperandRecords
{
    internal struct OperandRecord
    {
        public ushort OperandType;
        public ushort Reserved;
        public uint OperandMin;
        public uint OperandMax;
        public uint OperandLimit;
    }
}

namespace PairRecords
{
    internal struct PairRecord
    {
        public ushort First;
        public ushort Second;
    }
}

namespace VersionRecords
{
    internal struct VersionRecord
    {
        public string Title;
        public NameRecords.NameRecord Root;
        public List<NameRecords.NameRecord> Children;
    }
}

namespace FixedBufferRecords
{
    /// <summary>
    /// Size is a separate int, and Data is a 32-byte array stored inline in the struct.
    /// </summary>
    internal unsafe struct FixedBufferHolder
    {
        public int Size;

        /// <summary>
        /// A fixed buffer may only be used in unsafe code, and while the struct sits in a movable
        /// location, such as a heap object, it must be pinned with a fixed statement before Data is
        /// indexed.
        /// </summary>
        public fixed byte Data[32];
    }
}

namespace FlagRecords
{
    internal struct FlagRecord
    {
        public ushort Id;
        public byte Enabled;
        public byte Hidden;
    }
}

namespace HeaderRecords
{
    internal struct HeaderRecord
    {
        public ushort Version;
        public ushort Length;
        public ushort Checksum;
    }
}

namespace IdentifierRecords
{
    internal struct IdentifierRecord
    {
        public uint Identifier;
        public ushort Major;
        public ushort Minor;
    }
}

namespace CountedBufferRecords
{
    internal unsafe struct CountedBufferRecord
    {
        public ushort Count;

        public fixed byte Data[16];
    }
}

namespace ModelTreeControls
{
    /// <summary>
    /// Wraps a TreeListView so callers work with TreeNode objects instead of raw list rows.
    /// </summary>
    internal interface ITreeModelView
    {
        /// <summary>
        /// TreeListView calls the aspect getter for each displayed cell value, calls the can-expand
        /// getter to decide whether to draw an expander, and calls the children getter when a node
        /// is expanded, so the delegates must be able to handle any node they are given.
        /// </summary>
        void Initialize(AspectGetterDelegate aspectGetter, TreeListView.CanExpandGetterDelegate canExpandGetter, TreeListView.ChildrenGetterDelegate childrenGetter);

        bool Visible { get; set; }

        event EventHandler TreeSelectedIndexChanged;

        /// <summary>
        /// Supplies the top-level nodes, and deeper levels are obtained through the children getter
        /// passed to Initialize.
        /// </summary>
        void SetModelTreeNodes(List<ModelTreeNodes.TreeNode> nodes);

        ModelTreeNodes.TreeNode GetSelectedNode();

        void SelectNode(ModelTreeNodes.TreeNode curNode);
    }
}

namespace ModelInfoViews
{
    /// <summary>
    /// Narrower variant of IModelTreeView that has a single version panel, and that reads the
    /// special-model checkbox through GetCheckState instead of a settable property.
    /// </summary>
    internal interface IModelInfoView
    {
        ModelTreeControls.ITreeModelView GetModelTreeUCView();

        ModelVersionViews.IModelVersionView GetModelInfoUCView();

        DialogResult ShowDialog();

        CheckState GetCheckState();

        event EventHandler SpecialModelCbxCheckStateChangedEvent;
    }

}

namespace CompatibilityViews
{
    /// <summary>
    /// Dialog contract that shows the current function versions alongside a list of incompatible
    /// items.
    /// </summary>
    internal interface ICompatibilityView
    {
        // 获取当前版本号界面
        ObjectListView GetOLVFuncVersion();

        // 不兼容项界面
        ObjectListView GetCompatInfoView();

        // 界面弹出
        DialogResult ShowDialog();
    }
}

namespace IndexRecords
{
    internal struct IndexRecord
    {
        public ushort Index;
    }
}

namespace NodeRecords
{
    /// <summary>
    /// ChildCount and Children are separate fields, and Children is a 16-byte inline buffer.
    /// </summary>
    internal unsafe struct NodeRecord
    {
        public ushort Depth;
        public ushort ChildCount;

        public fixed byte Children[16];
    }
}

namespace TripleRecords
{
    internal struct TripleRecord
    {
        public ushort First;
        public ushort Second;
        public ushort Third;
    }
}

namespace ExtendedRecords
{
    /// <summary>
    /// Four ushort values followed by two separate 16-byte inline buffers.
    /// </summary>
    internal unsafe struct ExtendedRecord
    {
        public ushort FirstValue;
        public ushort SecondValue;
        public ushort ThirdValue;
        public ushort FourthValue;

        public fixed byte PrimaryBuffer[16];

        public fixed byte SecondaryBuffer[16];
    }
}

namespace StatusRecords
{
    /// <summary>
    /// Mixes ushort, byte and int fields, and under the default sequential struct layout the int
    /// Payload is aligned to a 4-byte boundary after the two byte fields.
    /// </summary>
    internal struct StatusRecord
    {
        public ushort Code;
        public ushort Category;
        public ushort Severity;
        public byte Flag;
        public byte Extra;
        public int Payload;
    }
}

namespace PortRecords
{
    internal struct PortRecord
    {
        public ushort PortNumber;
        public ushort BaudRate;
        public ushort DataBits;
        public ushort StopBits;
    }
}

namespace RangeRecords
{
    /// <summary>
    /// Pairs a start bound and an end bound that share the same RangeBound type.
    /// </summary>
    internal struct RangeRecord
    {
        public RangeBounds.RangeBound StartBound;
        public RangeBounds.RangeBound EndBound;
    }
}

namespace CodeRecords
{
    internal struct CodeRecord
    {
        public ushort Code;
        public ushort Kind;
    }
}

namespace NameRecords
{
    internal struct NameRecord
    {
        public string Name;
        public string Description;
    }
}

namespace ModelVersionViews
{
    /// <summary>
    /// Panel that shows one model version: a name, a selectable version list and a description, and
    /// it raises an event when the chosen version changes.
    /// </summary>
    internal interface IModelVersionView
    {
        event EventHandler ModelVerCbxSelectedIndexChangedEvent;

        /// <summary>
        /// Turns the version combo box on or off, for example to keep the user from changing the
        /// selection.
        /// </summary>
        void EnableVerLst(bool enable);

        void SetGbxInfoName(string name);

        void SetModelName(string name);

        string SelectedVer { get; set; }

        /// <summary>
        /// Replaces the choices offered by the combo box, and SelectedVer reads or sets the chosen
        /// entry.
        /// </summary>
        void SetVerLst(List<ModelFuncVersionManager.Common.ItemStruct> verLst);

        void SetDescription(string description);
    }
}

namespace ByteRecords
{
    internal struct ByteRecord
    {
        public ushort Code;
        public byte Type;
        public byte Flags;
    }
}

namespace BufferRecords
{
    internal unsafe struct BufferRecord
    {
        public fixed byte Data[16];
    }
}

namespace ExtendedHeaderRecords
{
    /// <summary>
    /// Shares its first three fields with HeaderRecord, then adds a 16-byte header buffer and a
    /// 16-byte trailer buffer.
    /// </summary>
    internal unsafe struct ExtendedHeaderRecord
    {
        public ushort Version;
        public ushort Length;
        public ushort Checksum;

        public fixed byte HeaderBuffer[16];

        public fixed byte TrailerBuffer[16];
    }
}

namespace SimpleRecords
{
    internal struct SimpleRecord
    {
        public ushort Left;
        public ushort Right;
    }
}

namespace ModelFuncVersionManager.Model.ModelInfo
{
    /// <summary>
    /// Backed by ushort with implicit values starting at 0, so XE is 4.
    /// </summary>
    public enum DeviceTypeEnum : ushort
    {
        None,
        XC,
        JD_OEM,
        XD,
        XE,
    }

    /// <summary>
    /// A separate type from DeviceTypeEnum, so names that appear in both have different numbers: XD
    /// is 3 in DeviceTypeEnum but 6 here, and XE is 4 there but 10 here.
    /// </summary>
    public enum GroupTypeEnum : ushort
    {
        None,
        CCSD,
        IIC,
        JY,
        RC,
        X86,
        XD,
        XG,
        XL,
        XK,
        XE,
        Ex,
        GS,
    }

    /// <summary>
    /// MAXNUM is 2, equal to the number of real modes, so it works as a count or loop bound.
    /// </summary>
    [Serializable]
    public enum MotionModeTypeEnum
    {
        HMotion = 0,
        CMotion,
        MAXNUM,
    }

    /// <summary>
    /// Values come in numbered blocks: the general functions run from None at 0 to PID_T at 24, the
    /// motion functions start at 100 (MotionMode to NC, 100 to 104), and the other-data entries
    /// start at 150 (ErrInfo to Commu, 150 to 152), so adding an entry to one block does not
    /// renumber the later blocks.
    /// </summary>
    [Serializable]
    public enum SupportFunctionTypeEnum : int
    {
        /// <summary>
        /// 无函数
        /// </summary>
        None,

        /// <summary>
        /// 多语言
        /// </summary>
        Language,

        /// <summary>
        /// POU (FBK, PGM)
        /// </summary>
        POU,

        /// <summary>
        /// 配置块
        /// </summary>
        ConfigBlock,

        /// <summary>
        /// 顺控块
        /// </summary>
        SequenceBlock,

        /// <summary>
        /// 项目记录
        /// </summary>
        ProjectInfo,

        /// <summary>
        /// IO 配置
        /// </summary>
        IO,

        /// <summary>
        /// 串口
        /// </summary>
        SerialPort,

        /// <summary>
        /// 以太网
        /// </summary>
        Ethernet,

        /// <summary>
        /// 高速脉冲输出
        /// </summary>
        Pulse,

        /// <summary>
        /// 扩展模块
        /// </summary>
        EXModule,

        /// <summary>
        /// 总线扩展
        /// </summary>
        BDModule,

        /// <summary>
        /// 以太网扩展
        /// </summary>
        EDModule,

        /// <summary>
        /// 能效分析
        /// </summary>
        PowerCal,

        /// <summary>
        /// 加密狗
        /// </summary>
        F4GBOX,

        /// <summary>
        /// 无线传输
        /// </summary>
        WBOX,

        /// <summary>
        /// 系统设置
        /// </summary>
        SystemSet,

        /// <summary>
        /// EIP扫描仪
        /// </summary>
        EIPScanner,

        /// <summary>
        /// EIP适配器
        /// </summary>
        EIPAdapter,

        /// <summary>
        /// EIP显式信息
        /// </summary>
        EIPExplict,

        /// <summary>
        /// Modbus TCP
        /// </summary>
        ModbusTcp,

        /// <summary>
        /// CanOpen
        /// </summary>
        CanOpen,

        /// <summary>
        /// EtherCat Master
        /// </summary>
        EthercatMaster,

        /// <summary>
        /// EtherCat Slave
        /// </summary>
        EthercatSlave,

        /// <summary>
        /// PID进阶
        /// </summary>
        PID_T,

        // 运动
        /// <summary>
        /// 运动模式
        /// </summary>
        MotionMode = 100,

        /// <summary>
        /// 轴
        /// </summary>
        Axis,

        /// <summary>
        /// 组轴
        /// </summary>
        AxisGroup,

        /// <summary>
        /// ECAM
        /// </summary>
        ECAM,

        /// <summary>
        /// NC加工轨迹
        /// </summary>
        NC,

        // 其他数据
        /// <summary>
        /// 错误记录
        /// </summary>
        ErrInfo = 150,

        /// <summary>
        /// 日志
        /// </summary>
        LOGInfo,

        /// <summary>
        /// 通讯
        /// </summary>
        Commu,
    }

    [Serializable]
    public struct MVIBasicInfo
    {
        public bool MatchFwVer(string fwVer)
        {
            return true;
        }
    }

    /// <summary>
    /// Pairs a physical interface type with the protocol type used over it.
    /// </summary>
    [Serializable]
    public struct MVIConnection
    {
        /// <summary>
        /// 接口类型
        /// </summary>
        public ModelVersionInfo.InterfaceType Interface;
        /// <summary>
        /// 接口对应的协议类型
        /// </summary>
        public ModelVersionInfo.AgreementType Agreement;
    }

    /// <summary>
    /// 操作数信息
    /// </summary>
    [Serializable]
    public struct MVIOperandInfo
    {
        /// <summary>
        /// Managed counterpart of MVI_Dll_OperandInfoStruct that keeps the same two string fields
        /// but has no NextOperandInfo link.
        /// </summary>
        public string OperandStr;
        public string MapRes;
    }

    [Serializable]
    public struct MVIRegRange
    {
        /// <summary>
        /// Managed counterpart of a native register range, where the register type is a typed enum
        /// instead of the byte held in MVI_Dll_RegInfoStruct.
        /// </summary>
        public Support.InstInfoNS.InternalRegTypeEnum RegType;
        /// <summary>
        /// 最小范围
        /// </summary>
        public uint Min;
        /// <summary>
        /// 最大范围
        /// </summary>
        public uint Max;

        /// <summary>
        /// Object号，运动参数有的
        /// </summary>
        public uint ObjNo;
    }
}

namespace ModelFuncVersionManager.Model.Trans
{
    /// <summary>
    /// Root of a two-level chain: FirstOperandLimit points to operand-limit records joined by
    /// NextOperandLimit, and each of those points through FirstOperandInfo to operand-info records
    /// joined by NextOperandInfo.
    /// </summary>
    public struct MVI_Dll_InstLimitInfoStruct
    {
        public ushort InstCode;
        public IntPtr FirstOperandLimit; // MVI_Dll_OperandLimitStruct
    }

    public struct MVI_Dll_OperandInfoStruct
    {
        /// <summary>
        /// ByValTStr stores the string inline as a 16-character buffer, which is 16 bytes under the
        /// default Ansi character set for structs, and when marshalled to native memory a longer
        /// string is cut to 15 characters plus the terminator.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string OperandStr; // OPERAND_LENGTH
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string MapRes; // OPERAND_MAP_LENGTH
        public IntPtr NextOperandInfo; // MVI_Dll_OperandInfoStruct
    }

    public struct MVI_Dll_OperandLimitStruct
    {
        /// <summary>
        /// Position of the operand within the instruction that this limit applies to.
        /// </summary>
        public uint OperandIndex; // 第几个操作数
        public IntPtr FirstOperandInfo; // MVI_Dll_OperandInfoStruct
        public IntPtr NextOperandLimit; // MVI_Dll_OperandLimitStruct
    }

    /// <summary>
    /// Head of a register-range chain for one register type, where FirstRegRange points to the
    /// first MVI_Dll_RegRangeStruct.
    /// </summary>
    public struct MVI_Dll_RegInfoStruct
    {
        public byte RegType; //Internal_REG_Type
        public IntPtr FirstRegRange; // MVI_Dll_RegRangeStruct
    }

    public struct MVI_Dll_RegRangeStruct
    {
        public uint Min;
        public uint Max;

        /// <summary>
        /// Object号，运动参数有的
        /// </summary>
        public uint ObjNo;

        /// <summary>
        /// Points to the next MVI_Dll_RegRangeStruct in the same chain.
        /// </summary>
        public IntPtr NextRegRange;
    }
}

namespace ModelFuncVersionManager.Model.ModelRW
{
    /// <summary>
    /// Checks whether native data supports a given function at a given version, where the function
    /// is passed as SupportFunctionTypeEnum and the version as ushort.
    /// </summary>
    public interface ITransNativeData
    {
        bool MatchFunc(ModelInfo.SupportFunctionTypeEnum funcType, ushort version);
    }

    /// <summary>
    /// Stores the function type as a ushort, so the int value of SupportFunctionTypeEnum is
    /// narrowed on the way in; every current value, up to 152 for Commu, fits.
    /// </summary>
    public struct FuncVersion_Native
    {
        public ushort FuncType;
        public ushort DataVersion;
    }
}
