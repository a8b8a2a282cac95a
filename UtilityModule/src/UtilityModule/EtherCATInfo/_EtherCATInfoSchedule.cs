/*
 * Describes a functional-scheduling section as plain fields for XmlSerializer. It holds a wrapped
 * list of named functions, each with repeated schedule and err values, plus a wrapped error list
 * and register lists for file version, scope and slave state. Every register list ends in RegAddr
 * items that give a type text and an integer offset, and these types hold data only, with no
 * logic.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using UtilityModule.EtherCATInfo;

namespace UtilityModule.EtherCATInfo
{
	/// <summary>
	/// 
	/// <para>功能调度器(FunctionalScheduling)的信息定义</para>
	/// </summary>
	public class FuncSchedule
	{
		/// <summary>
		/// Serialized as a &lt;FuncDir&gt; wrapper element holding one &lt;Func&gt; element per
		/// FucInfo; ErrDir below works the same way with &lt;err&gt; items.
		/// </summary>
		[XmlArray("FuncDir")]
		[XmlArrayItem("Func")]
		public List<FucInfo> FuncDir;
		[XmlArray("ErrDir")]
		[XmlArrayItem("err")]
		public List<ErrInfo> err;
		public PdoCheck PdoCheck;
		[XmlElement("PLCEthFileVer")]
		public PLCEthFileVer EthFileVer;
		public Scope Scope;
		public SlaveState SlaveState;
	}
	public class FucInfo
	{
		public string name;
		/// <summary>
		/// No wrapper here: each &lt;schedule&gt; child of a function becomes one list item, in
		/// document order.
		/// </summary>
		[XmlElement("schedule")]
		public List<ScheduleInfo> schedule;
		[XmlElement("err")]
		public List<ErrInfo> err;
	}
	public class ScheduleInfo
	{
		/// <summary>
		/// The XML attribute is literally named "string"; the element's text is read as the integer
		/// value.
		/// </summary>
		[XmlAttribute("string")]
		public string name;
		[XmlText()]
		public int value;
	}
	public class ErrInfo
	{
		[XmlAttribute("string")]
		public string name;
		[XmlText()]
		public int value;
	}
	public class PLCEthFileVer
	{
		[XmlElement("reg")]
		public List<RegAddr> reg;
	}
	public class Scope
	{
		[XmlElement("reg")]
		public List<RegAddr> reg;
	}
	/// <summary>
	/// 
	/// <para>从站状态设置</para>
	/// </summary>
	public class SlaveState
	{
		[XmlElement("current")]
		public RegConfigInfo current;
		[XmlElement("operate")]
		public RegConfigInfo operate;
		[XmlElement("connect")]
		public RegConfigInfo connect;
		[XmlElement("errcode")]
		public RegConfigInfo errcode;
	}
	/// <summary>
	/// 
	/// <para>寄存器配置信息</para>
	/// </summary>
	public class RegConfigInfo
	{
		[XmlElement("reg")]
		public List<RegAddr> reg;
	}
	/// <summary>
	/// 
	/// <para>寄存器信息</para>
	/// </summary>
	public class RegAddr
	{
		/// <summary>
		/// 
		/// <para>寄存器类型</para>
		/// </summary>
		public string type;
		public int offset;
	}
}
