/*
 * Classes that XmlSerializer fills from EtherCAT description XML and from a register-availability
 * file, with element and attribute names taken from field names or from the Xml attributes.
 * EtherCATInfo and EtherCATModule hold vendor data, and the descriptions branch down into groups,
 * devices, modules and per-device profiles with dictionaries of data types and objects. Properties
 * marked XmlIgnore are not read from XML: some are computed from the loaded fields, and FilePath
 * stays null until the caller sets it.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System;
using System.Reflection;
using System.Windows.Forms;
using VisionDataSystem;
namespace UtilityModule.EtherCATInfo
{
    #region ESCRegisterAvailableFile.xml
    /// <summary>
    /// With no Xml attributes, the list reads from an ESCRegisterAvailability wrapper element whose
    /// children are named Entry after the item type.
    /// </summary>
    public class ESCRegFile
    {
        public List<Entry> ESCRegisterAvailability;
    }
    public class Entry
    {
        /// <summary>
        /// Address and Length stay as text, so any hex or decimal form is kept as written and is
        /// not parsed here.
        /// </summary>
        public string Address;
        public string Length;
        public string Description;

        public List<RegDescription> RegDescription;
    }
    public class RegDescription
    {
        public string Bit;
        public string Description;
        public string Flag;
    }
    #endregion
    #region EtherCAT Info
    public class EtherCATInfo
    {
        public VendorInfo Vendor;
        public string InfoReference;
        public DescriptionsInfo Descriptions;
        /// <summary>
        /// Ignored by the serializer, so after deserialization this is null until the caller
        /// assigns the source path.
        /// </summary>
        [XmlIgnore]
        public string FilePath;//路径。
    }
    #endregion

    #region EtherCAT Module
    public class EtherCATModule
    {
        public VendorInfo Vendor;
        /// <summary>
        /// Maps to a Modules wrapper element containing repeated Module elements.
        /// </summary>
        [XmlArray("Modules")]
        [XmlArrayItem("Module")]
        public List<Module> Modules;
        [XmlIgnore]
        public string FilePath;//路径。
    }
    #endregion

    #region VendorInfo
    //供应商信息
    public class VendorInfo
    {
        public string Id;
        /// <summary>
        /// Repeated Name elements sit directly under the vendor element, with no wrapper, typically
        /// one per language.
        /// </summary>
        [XmlElement("Name")]
        public List<NameNode> Names;
        [XmlIgnore]
        public string Name
        {
            get
            {
                // The predicate matches anything, so this returns the first NameNode whatever its
                // LcId; with entries for LcId 1033 then 2052, the 1033 text is returned, and an
                // empty list gives null.
                NameNode name = Names.Find(c => true);
                if (name == null)
                    return null;
                return name.Name;
            }
        }
    }
    [Serializable]
    public class NameNode
    {
        /// <summary>
        /// Together with XmlText this reads a form like a Name element with an LcId attribute and
        /// the name as its text.
        /// </summary>
        [XmlAttribute("LcId")]
        public string LcId;

        [XmlText]
        public string Name;
    }
    #endregion

    #region DescriptionsInfo
    //设备描述信息。
    public class DescriptionsInfo
    {
        [XmlArray("Groups")]
        [XmlArrayItem("Group")]
        public List<GroupInfo> Groups;
        [XmlArray("Devices")]
        [XmlArrayItem("Device")]
        public List<DeviceInfo> Devices;
        [XmlArray("Modules")]
        [XmlArrayItem("Module")]
        public List<Module> Modules;
    }
    //分组设备。
    public class GroupInfo
    {
        public string Type;
        [XmlElement("Name")]
        public List<NameNode> Names;
        [XmlIgnore]
        public string Name
        {
            get
            {
                // Returns the first Name entry regardless of language, and null when the list is
                // empty.
                NameNode name = Names.Find(c => true);
                if (name == null)
                    return null;
                return name.Name;
            }
        }
    }
    //设备信息
    [Serializable]
    public class DeviceInfo
    {
        //设备类型。
        [XmlElement("Type")]
        public DeviceType DevType;
        //设备名称。
        [XmlElement("Name")]
        public NameNode NameType;

        //注释
        public string Comment;
        //Url
        public string URL;

        //分组类型
        public string GroupType;

        //Profile。
        private ProfileInfo profile;
        [XmlElement("Fmmu")]
        public List<string> Fmmus;
        [XmlElement("Sm")]
        public List<SmInfo> Sms;
        [XmlElement("RxPdo")]
        public List<PdoInfo> RxPdos;
        [XmlElement("TxPdo")]
        public List<PdoInfo> TxPdos;
        [XmlElement("Mailbox")]
        public List<MailBoxInfo> Mailbox;
        public Slots Slots;
        /// <summary>
        /// Serialized as a Profile element through this public get/set property backed by the
        /// private field.
        /// </summary>
        public ProfileInfo Profile
        {
            get { return profile; }
            set { profile = value; }
        }
    }
    //设备类型。
    [Serializable]
    public class DeviceType
    {
        /// <summary>
        /// RevisionNo and ProductCode are attributes of the Type element, kept as strings, while
        /// TypeName is its text content.
        /// </summary>
        [XmlAttribute("RevisionNo")]
        public string RevisionNo;
        [XmlAttribute("ProductCode")]
        public string ProductCode;
        [XmlText]
        public string TypeName;
        [XmlIgnore]
        public string TypeNameValue
        {
            get
            {
                return TypeName;
            }
        }
    }

    [Serializable]
    public class ProfileInfo
    {
        public string ProfileNo;
        public ChannelInfo ChannelInfo;
        [XmlElement("Dictionary")]
        public DictionaryInfo Dictionary;
        public bool IsEmptyProfile()
        {
            // && binds tighter than ||, so this is true when Dictionary is null, even if
            // ChannelInfo is set, or when the dictionary has neither list and ChannelInfo is null.
            return Dictionary == null || Dictionary.IsEmptyDictionary() && ChannelInfo == null;
        }
    }
    [Serializable]
    public class ChannelInfo
    {
        public string ProfileNo;
    }
    [Serializable]
    public class DictionaryInfo
    {
        public List<DataTypeInfo> DataTypes;

        public List<ObjectInfo> Objects;
        //获取所有的基本类型。
        public List<DataTypeInfo> GetAllBaseTypes()
        {
            // Assumes DataTypes is non-null; it keeps only entries whose BaseType is boolean or
            // string, per IsBase.
            return DataTypes.FindAll(c => c.IsBase);
        }
        public bool IsEmptyDictionary()
        {
            // An empty but present list counts as non-empty; only two null lists make the
            // dictionary empty.
            return DataTypes == null && Objects == null;
        }
    }
    [Serializable]
    [XmlType("DataType")]
    //数据类型。
    public class DataTypeInfo
    {
        public DataTypeInfo()
        {
        }

        public string Name;
        public int BitSize;
        [XmlElement("SubItem")]
        public List<SubItemInfo> SubItems;

        public string BaseType;
        public ArrayInfo ArrayInfo;

        [XmlElement("EnumInfo")]
        public List<EnumInfo> EnumInfo;

        public bool IsBase
        {
            // Base here means only boolean or string base types, as decided by DataUitls.DataType.
            get { return IsBoolean || IsString; }
        }

        public bool IsStruct
        {
            // A data type counts as a struct only when it has at least one SubItem.
            get { return SubItems != null && SubItems.Count != 0; }
        }

        public bool IsArray
        {
            get { return ArrayInfo != null; }
        }
        public bool IsEnum
        {
            // The comparisons are case-sensitive, so a type with enum texts and BaseType "BOOL" is
            // not an enum, but one with "bool" still is unless DataUitls treats it as a string.
            get { return EnumInfo != null && EnumInfo.Count != 0 && String.Compare(BaseType, "BOOL", false) != 0 && String.Compare(BaseType, SystemDefine.SD_STRING, false) != 0; }
        }

        public bool IsString
        {
            get { return DataUitls.DataType.IsString(BaseType); }
        }

        public bool IsBoolean
        {
            get { return DataUitls.DataType.IsBoolean(BaseType); }
        }
    }
    [Serializable]
    public class SubItemInfo
    {
        /// <summary>
        /// 子项所在的Index.
        /// 0x01, 0x02, 0x03   1 2 3
        /// </summary>
        public string SubIdx;
        //名称。
        public string Name;
        //数据类型。
        public string Type;
        //类型大小。
        public int BitSize;
        //偏移。从数据区域起。
        public int BitOffs;
        /// <summary>
        /// Not read from XML; it is filled at run time if used.
        /// </summary>
        [XmlIgnore]
        public List<UIItem> Items;
        //值标志。读写标志等等。
        [XmlElement("Flags")]
        public FlagsInfo Flags;
    }
    [Serializable]
    public class ArrayInfo
    {
        /// <summary>
        /// 索引起始位置。
        /// </summary>
        public int LBound;
        public int Elements;
    }
    [Serializable]
    public class EnumInfo
    {
        [XmlElement("Text")]
        public TextNode TextNode;
        /// <summary>
        /// Read as a long, so enum values outside the int range still load.
        /// </summary>
        public long Enum;
    }
    //标识。
    [Serializable]
    public class FlagsInfo
    {
        /// <summary>
        /// 可访问类型。
        ///  ro 是指只读(ReadOnly)
        ///  wo 是只写(WriteOnly)
        ///  rw 可读写(ReadWrite)
        /// </summary>
        public string Access;

        /// <summary>
        /// 在Rx, Tx, 静态 分别时为：R  T  S   转为可读取成员时为  RST三种的任意组合。
        /// </summary>
        public string PdoMapping;
    }
    [Serializable]
    [XmlType("Object")]
    //对象模型.
    public class ObjectInfo
    {
        /// <summary>
        /// Index is kept as text, as written in the XML.
        /// </summary>
        public string Index;
        public string Name;
        public string Type;
        public int BitSize;
        public ObjectValInfo Info;
        //访问标识。
        public FlagsInfo Flags;
    }

    [Serializable]
    public class ObjectValInfo
    {
        public string DefaultData;
        public string DefaultValue;
        public string DefaultString;
        [XmlElement("SubItem")]
        public List<ObjectSubItemInfo> SubItems;
        public string ShowDefaultValue
        {
            get
            {
                // Falls back in order DefaultValue, DefaultString, DefaultData: with DefaultValue
                // null and DefaultString "abc" it returns "abc", and it returns null when all
                // three are null.
                return DefaultValue != null ? DefaultValue : DefaultString != null ? DefaultString : DefaultData;
            }
        }
    }
    [Serializable]
    public class ObjectSubItemInfo
    {
        //子项的名称
        public string Name;
        public ObjectValInfo Info;
    }
    [Serializable]
    public class SmInfo
    {
        [XmlAttribute("MinSize")]
        public string MinSize;
        [XmlAttribute("MaxSize")]
        public string MaxSize;
        [XmlAttribute("DefaultSize")]
        public string DefaultSize;
        [XmlAttribute("StartAddress")]
        public string StartAddress;
        [XmlAttribute("ControlByte")]
        public string ControlByte;
        /// <summary>
        /// Enable is parsed as an int, so non-numeric attribute text makes XmlSerializer throw,
        /// whereas the other attributes stay raw strings.
        /// </summary>
        [XmlAttribute("Enable")]
        public int Enable;
        /// <summary>
        /// The sync manager's name comes from the element text.
        /// </summary>
        [XmlText]
        public string Name;
    }
    #endregion
}
