using Support.UI;
using Support.ModelVersionInfo;

namespace Support.Common
{
    /// <summary>
    /// 列出自动联想菜单类型
    /// </summary>
    public enum AutocompleteMenuType : int
    {
        //首先，该枚举的顺序要和字符添加的顺序一致
        Reg = 0, // Reg名联想
        GlobalVar = 1, //GVL变量
        PouVar = 2, //POU变量 
        FBPOUInst = 3, //POU Inst 
        Inst,  //Inst 
        DataType, //DataType
        /// <summary>
        /// FCInst is only a marker for Inst and CInst.
        /// </summary>
        FCInst, //后期加的，仅用于Inst CInst做的标识
        CInst
    }
}
