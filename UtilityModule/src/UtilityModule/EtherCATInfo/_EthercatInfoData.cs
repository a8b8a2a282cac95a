/*
 * Models device-description XML read by XmlSerializer: modules with Rx/Tx PDO lists, slots with
 * module identifiers, mailbox CoE init commands, and the entries that make up each PDO. Numeric
 * attributes on PdoInfo and Slots are held as nullable ints and reach the serializer through
 * string properties parsed by ValueParser.TryParseInt. So hex, decimal and boolean texts are
 * accepted, and bad text becomes null. Entry bit lengths feed ByteBitSize, which PdoInfo sums to
 * give a PDO's total size or an entry's offset, and PdoInfo and EntryInfo offer CopyThis for
 * copies with their own lists.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;
using ValueParsing;

namespace UtilityModule.EtherCATInfo
{
	/// <summary>
	/// 
	/// <para>最外层，用来装节点</para>
	/// </summary>
	public class Profile
	{
		/// <summary>
		/// 
		/// <para>工程版本号（设备版本号）</para>
		/// </summary>
		public string ProfileNo;
		[XmlElement("Dictionary")]
		public DictionaryInfo Dictionary;
	}
	/// <summary>
	/// 
	/// <para>每一种从站的信息</para>
	/// </summary>
	public class Module
	{
		[XmlElement("Type")]
		public ModuleType Type;
		/// <summary>
		/// The &lt;Name&gt; element of a module is stored here, not in a field called Name.
		/// </summary>
		[XmlElement("Name")]
		public string DetailInfo;
		[XmlElement("RxPdo")]
		public List<PdoInfo> RxPdos;
		[XmlElement("TxPdo")]
		public List<PdoInfo> TxPdos;
		[XmlElement("Mailbox")]
		public List<MailBoxInfo> Mailbox;
		public ProfileInfo Profile;
	}
	public class ModuleType
	{
		[XmlAttribute("ModuleIdent")]
		public string ModuleIdent;
		[XmlText()]
		public string Type;
	}
	[Serializable]
	public class PdoInfo
	{
		/// <summary>
		/// Ignored by the serializer; the Fixed attribute is read and written through FixedValue
		/// below, and the same pairing holds for Mandatory, Virtual and Sm.
		/// </summary>
		[XmlIgnore]
		public int? Fixed;
		[XmlIgnore]
		public int? Mandatory;
		[XmlIgnore]
		public int? Virtual;
		[XmlIgnore]
		public int? Sm;
		public string Index;
		public string Name;
		[XmlElement("Exclude")]
		public List<string> Excludes;
		[XmlElement("Entry")]
		public List<EntryInfo> Entrys;
		/// <summary>
		/// A null Fixed gives a null string, so the attribute is left out on write; on read, text
		/// that TryParseInt rejects leaves Fixed null instead of failing, e.g. "#x1" gives 1 and
		/// "abc" gives null.
		/// </summary>
		[XmlAttribute(AttributeName = "Fixed")]
		public string FixedValue
		{
			get { return Fixed?.ToString(); }
			set { int v; Fixed = ValueParser.TryParseInt(value, out v) ? v : (int?)null; }
		}
		[XmlAttribute(AttributeName = "Mandatory")]
		public string MandatoryValue
		{
			get { return Mandatory?.ToString(); }
			set { int v; Mandatory = ValueParser.TryParseInt(value, out v) ? v : (int?)null; }
		}
		[XmlAttribute(AttributeName = "Virtual")]
		public string VirtualValue
		{
			get { return Virtual?.ToString(); }
			set { int v; Virtual = ValueParser.TryParseInt(value, out v) ? v : (int?)null; }
		}
		[XmlAttribute(AttributeName = "Sm")]
		public string SmValue
		{
			get { return Sm?.ToString(); }
			set { int v; Sm = ValueParser.TryParseInt(value, out v) ? v : (int?)null; }
		}
		/// <summary>
		/// A PDO counts as assigned only once it has a sync manager number; being read-only, it is
		/// not serialized.
		/// </summary>
		public bool IsAssigned => Sm.HasValue;
		public bool IsAssignedSm(int smIndex) => Sm.HasValue && Sm.Value == smIndex;
		/// <summary>
		/// True if the PDO's Sm equals any listed index; an empty list gives false.
		/// </summary>
		public bool IsAssignedSm(List<int> smList) => smList.Any(i => this.IsAssignedSm(i));
		/// <summary>
		/// Adds BitLen of the entries from start to start+count-1 in list order; Take with a count
		/// of zero or less yields nothing, so the result is 0 bits.
		/// </summary>
		private ByteBitSize SumBitSize(int start, int count)
		{
			return new ByteBitSize(Entrys.Skip(start).Take(count).Sum(a => a.Size.BitLen));
		}
		/// <summary>
		/// 获得该条目之前pdo总大小
		/// </summary>
		/// <param name="entry"></param>
		/// <returns></returns>
		public ByteBitSize TotalSizeBefore(EntryInfo entry) => SumBitSize(0, Entrys.FindIndex(e => e.Name == entry.Name));
		/// <summary>
		/// 获得Pdo大小
		/// </summary>
		/// <returns></returns>
		public ByteBitSize TotalSize => SumBitSize(0, Entrys.Count);
		/// <summary>
		/// 复制当前对象
		/// </summary>
		/// <returns></returns>
		public PdoInfo CopyThis()
		{
			var re = new PdoInfo();
			{
				re.Fixed = Fixed;
				re.Mandatory = Mandatory;
				re.Virtual = Virtual;
				re.Sm = Sm;
				re.Index = Index;
				re.Name = Name;
				if (Excludes != null)
					re.Excludes = new List<string>(Excludes);
				if (Entrys != null)
					re.Entrys = Entrys.ConvertAll(e => e.CopyThis());
				// The string properties are set from the source's text after the fields, which
				// parses back to the same numbers.
				re.FixedValue = FixedValue;
				re.MandatoryValue = MandatoryValue;
				re.VirtualValue = VirtualValue;
				re.SmValue = SmValue;
			}
			return re;
		}
	}
	[Serializable]
	public class Slots
	{
		[XmlElement("Slot")]
		public List<SlotInfo> SlotInfo;
		/// <summary>
		/// Like PdoInfo's attributes, these four increments are ignored by the serializer and
		/// round-trip through the string properties below; missing or unparseable text leaves them
		/// null.
		/// </summary>
		[XmlIgnore]
		public int? SlotPdoIncrement;
		[XmlIgnore]
		public int? SlotGroupPdoIncrement;
		[XmlIgnore]
		public int? SlotIndexIncrement;
		[XmlIgnore]
		public int? SlotGroupIndexIncrement;
		[XmlAttribute(AttributeName = "SlotPdoIncrement")]
		public string SlotPdoIncrementValue
		{
			get { return SlotPdoIncrement?.ToString(); }
			set { int v; SlotPdoIncrement = ValueParser.TryParseInt(value, out v) ? v : (int?)null; }
		}
		[XmlAttribute(AttributeName = "SlotGroupPdoIncrement")]
		public string SlotGroupPdoIncrementValue
		{
			get { return SlotGroupPdoIncrement?.ToString(); }
			set { int v; SlotGroupPdoIncrement = ValueParser.TryParseInt(value, out v) ? v : (int?)null; }
		}
		[XmlAttribute(AttributeName = "SlotIndexIncrement")]
		public string SlotIndexIncrementValue
		{
			get { return SlotIndexIncrement?.ToString(); }
			set { int v; SlotIndexIncrement = ValueParser.TryParseInt(value, out v) ? v : (int?)null; }
		}
		[XmlAttribute(AttributeName = "SlotGroupIndexIncrement")]
		public string SlotGroupIndexIncrementValue
		{
			get { return SlotGroupIndexIncrement?.ToString(); }
			set { int v; SlotGroupIndexIncrement = ValueParser.TryParseInt(value, out v) ? v : (int?)null; }
		}
		/// <summary>
		/// A missing SlotPdoIncrement counts as 0; GetSlotIndexIncrement does the same for its
		/// value.
		/// </summary>
		public int GetSlotPdoIncrement()
		{
			return SlotPdoIncrement ?? 0;
		}
		public int GetSlotIndexIncrement()
		{
			return SlotIndexIncrement ?? 0;
		}
		/// <summary>
		/// 获得每个插槽的默认模块标识
		/// </summary>
		public bool TryGetDefaultModuleIdent(out List<string> identLst)
		{
			// identLst is set before any return, so callers get a list even when the result is
			// false.
			identLst = new List<string>();
			if (SlotInfo == null)
				return false;
			foreach (var slot in SlotInfo)
			{
				// Takes the first identifier marked Default == 1; a slot with none, or with no
				// ModuleIdent, adds nothing, so list positions need not match slot positions.
				var ident = slot.ModuleIdent?.FirstOrDefault(m => m.Default == 1);
				if (ident != null)
					identLst.Add(ident.HexDexIdent);
			}
			return identLst.Count > 0;
		}
	}
	[Serializable]
	public class SlotInfo
	{
		[XmlAttribute("MinInstances")]
		public string MinInstances;
		[XmlAttribute("MaxInstances")]
		public string MaxInstances;
		/// <summary>
		/// With XmlElement on a list type, each &lt;ModuleIdent&gt; child of the slot is read as
		/// one ModuleIdentInfo, without a wrapper element.
		/// </summary>
		[XmlElement("ModuleIdent")]
		public ModuleIdentInfos ModuleIdent;
	}
	[Serializable]
	public class EntryInfo
	{
		public string Index;
		public string SubIndex;
		public int BitLen;
		public string Name;
		public string DataType;
		public string Comment;
		[XmlIgnore()]
		public List<UIItem> Items;
		public EntryInfo()
		{
		}
		public EntryInfo(string index, string subIndex, int bitLen, string name, string dataType, string comment)
		{
			Index = index;
			SubIndex = subIndex;
			BitLen = bitLen;
			Name = name;
			DataType = dataType;
			Comment = comment;
		}
		/// <summary>
		/// Read-only and rebuilt from BitLen on each call, so the serializer does not write it.
		/// </summary>
		public ByteBitSize Size => new ByteBitSize(BitLen);
		[XmlIgnore()]
		public int SubInx
		{
			set
			{
				SubIndex = value.ToString();
			}
		}
		/// <summary>
		/// 复制当前对象
		/// </summary>
		/// <returns></returns>
		public EntryInfo CopyThis()
		{
			var re = new EntryInfo();
			{
				re.Index = Index;
				re.SubIndex = SubIndex;
				re.BitLen = BitLen;
				re.Name = Name;
				re.DataType = DataType;
				re.Comment = Comment;
				// Only the list is new; the UIItem objects in it are shared with the source.
				if (Items != null)
					re.Items = new List<UIItem>(Items);
			}
			return re;
		}
	}
	/// <summary>
	/// 
	/// <para>ModuleIdent属性指定的文本，和文档上的0x插槽内容对应</para>
	/// </summary>
	[Serializable]
	public class ModuleIdentInfo
	{
		/// <summary>
		/// 
		/// <para>如果为1，会作为初始配置的默认值</para>
		/// </summary>
		[XmlAttribute("Default")]
		public int Default;
		[XmlText()]
		public string HexDexIdent;
	}
	/// <summary>
	/// 
	/// <para>邮箱数据和Sdo相关</para>
	/// </summary>
	[Serializable]
	public class MailBoxInfo
	{
		[XmlElement("CoE")]
		public List<CoEInfo> CoE;
		/// <summary>
		/// True when any CoE block has at least one InitCmd; a null CoE or null InitCmd list counts
		/// as none.
		/// </summary>
		public bool HasInitCmd() => CoE?.Any(a => a.InitCmd?.Count > 0) ?? false;
	}
	[Serializable]
	public class CoEInfo
	{
		[XmlElement("InitCmd")]
		public List<InitCmdInfo> InitCmd;
	}
	[Serializable]
	public class InitCmdInfo
	{
		/// <summary>
		/// 
		/// <para>执行条件</para>
		/// </summary>
		public string Transition;
		/// <summary>
		/// 
		/// <para>索引</para>
		/// </summary>
		public string Index;
		/// <summary>
		/// 
		/// <para>子索引</para>
		/// </summary>
		public string SubIndex;
		/// <summary>
		/// 
		/// <para>数值</para>
		/// </summary>
		public string Data;
		/// <summary>
		/// 
		/// <para>注释</para>
		/// </summary>
		public string Comment;
	}
	/// <summary>
	/// A size kept as one bit count and shown as whole bytes plus leftover bits, e.g. 19 bits is
	/// ByteSize 2 and BitCount 3, printed "[2,3]".
	/// </summary>
	[Serializable]
	public struct ByteBitSize
	{
		int bitLen;
		public int BitLen { get { return bitLen; } set { bitLen = value; } }
		public int ByteSize => bitLen / 8;
		public int BitCount => BitLen % 8;
		public ByteBitSize(int bitLen)
		{
			this.bitLen = bitLen;
		}
		public void AddByteSize(int byteSize)
		{
			Add(byteSize, 0);
		}
		public void AddBitCount(int bitCount)
		{
			Add(0, bitCount);
		}
		/// <summary>
		/// Rebuilds the total in bits: for 19 bits, Add(1, 6) gives 2*8 + 1*8 + 3 + 6 = 33, i.e.
		/// [4,1], so leftover bits carry into bytes. As a struct method it changes only the
		/// variable it is called on, not a copy returned by a property.
		/// </summary>
		public void Add(int byteSize, int bitCount)
		{
			bitLen = ByteSize * 8 + byteSize * 8 + BitCount + bitCount;
		}
		public void Add(ByteBitSize size)
		{
			Add(size.ByteSize, size.BitCount);
		}
		public override string ToString()
		{
			return "[" + ByteSize + "," + BitCount + "]";
		}
	}
	/// <summary>
	/// 下拉列表中的条目
	/// </summary>
	[Serializable]
	public class UIItem
	{
		/// <summary>
		/// Text，下拉列表中显示的文本
		/// </summary>
		public string Text;
		/// <summary>
		/// Value，，下拉列表中选择项对应的值
		/// </summary>
		public object Value;
		public UIItem(string text)
		{
			this.Text = text;
			this.Value = text;
		}
		/// <summary>
		/// A string argument binds to the string overload above; any other value is shown through
		/// its ToString text.
		/// </summary>
		public UIItem(object value)
		{
			this.Text = value.ToString();
			this.Value = value;
		}
		public UIItem(string text, object value)
		{
			this.Text = text;
			this.Value = value;
		}
		//显示到下拉列表中的文本
		public override string ToString()
		{
			return Text;
		}
	}
	[Serializable]
	public class ModuleIdentInfos : List<ModuleIdentInfo>
	{
		/// <summary>
		/// The parameterless constructor lets the serializer create the list when reading
		/// ModuleIdent elements.
		/// </summary>
		public ModuleIdentInfos()
		{
		}
	}
}
