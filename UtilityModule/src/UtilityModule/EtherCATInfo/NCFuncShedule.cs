/*
 * Maps an XML description through XmlSerializer into four lists: general registers,
 * debug-and-control functions, parameter groups with their sub items, and alarm entries. Each
 * entry is a class of plain public fields, and any field without an attribute becomes a child
 * element of the same name.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace UtilityModule.EtherCATInfo
{
    public class NCFuncShedule
    {
        #region  通用寄存器
        /// <summary>
        /// Wrapped list: one General element holds a Registers element for each entry, while
        /// Parameters and AlarmInfo below repeat directly under the root with no wrapper.
        /// </summary>
        [XmlArray("General")]
        [XmlArrayItem("Registers")]
        public List<Registers> Registers;
        #endregion
        #region  调试和控制
        [XmlArray("DebugAndControl")]
        [XmlArrayItem("Func")]
        public List<Func> Func;
        #endregion

        #region 参数编辑
        [XmlElement("Parameters")]
        public List<Parameters> Parameters;
        #endregion

        #region 错误报警信息
        [XmlElement("AlarmInfo")]
        public List<AlarmInfo> AlarmInfo;
        #endregion
    }

    public class Func
    { 
        public string Name;
        public string EnumName;
        public string Reg;//Reg_Sel
        public string Type;//Data_Out_Ctrl_H
        public int Offset;
    }

    public class Registers
    {
        public string Name;
        public string EnumName;
        public string Reg;//Reg_Sel
        public string Type;//Data_Out_Ctrl_H
        public string Unit;
    }

    /// <summary>
    /// Each group's sub items sit inside a SubItems element as ParameterInfo children.
    /// </summary>
    public class  Parameters
    {
        public string Name;
        public string Access;
         //子节
        [XmlArray("SubItems")]
        [XmlArrayItem("ParameterInfo")]
        public List<ParameterInfo> ParameterInfo;
    }

    public class ParameterInfo
    {
        public string Name;
        public string Reg;//Reg_Sel
        public string Type;//Data_Out_Ctrl_H
        public int Offset;
        public string Unit;
        public string Info;
    }

    //报警信息
    public class AlarmInfo
    {
        public int Value;
        public string Comment;
    }
}
