/*
 * Defines byte-backed enums for ladder diagram nodes: the wire direction at a node, whether an
 * instruction is classical or POU, and the node kind itself. Each enum numbers its members
 * implicitly from 0, so inserting or reordering members shifts every later value.
 */
namespace Support.LadNodeNS
{
    /// <summary>
    /// 连接线类型
    /// </summary>
    public enum ConnectLineTypeEnum : byte
    {
        /// <summary>
        /// UP is 1 and DOWN is 2, so BOTH's value 3 equals UP | DOWN numerically, though the enum
        /// has no Flags attribute.
        /// </summary>
        NONE,
        UP,
        DOWN,
        BOTH
    }

    /// <summary>
    /// 指令类别
    /// </summary>
    public enum InstCategoryTypeEnum : byte
    {
        ClassicalInst,
        POUInst
    }

    /// <summary>
    /// 梯形图节点类型
    /// </summary>
    public enum NodeTypeEnum : byte
    {
        ND_NONE,
        ND_LIN,
        ND_INML,
        ND_INOT,
        /// <summary>
        /// Comparison kinds come as Left/Right pairs for each operand width: plain, DW, EW, EDW and
        /// QW.
        /// </summary>
        ND_EQ_Left,
        ND_EQ_Right,
        ND_GE_Left,
        ND_GE_Right,
        ND_NEQ_Left,
        ND_NEQ_Right,
        ND_NGE_Left,
        ND_NGE_Right,
        ND_DI,
        ND_NDI,
        ND_LABEL,
        ND_TMR,
        ND_CN_Top2,
        ND_CN_Top3,
        ND_CN_Mid,
        ND_CN_Frame,
        ND_CN_Bottom,
        ND_BOX,
        ND_OUT_Inst,
        ND_SET_Inst,
        ND_RST_Inst,
        ND_COMMENT,
        ND_G_Left,
        ND_G_Right,
        ND_LE_Left,
        ND_LE_Right,
        ND_UpPulse,
        ND_DownPulse,
        ND_OUTD_Inst,
        ND_DW_EQ_Left,
        ND_DW_EQ_Right,
        ND_DW_GE_Left,
        ND_DW_GE_Right,
        ND_DW_NEQ_Left,
        ND_DW_NEQ_Right,
        ND_DW_NGE_Left,
        ND_DW_NGE_Right,
        ND_DW_G_Left,
        ND_DW_G_Right,
        ND_DW_LE_Left,
        ND_DW_LE_Right,
        /// <summary>
        /// ND_POU has the value 45 and sits between the DW and EW comparison groups.
        /// </summary>
        ND_POU,
        ND_EW_EQ_Left,
        ND_EW_EQ_Right,
        ND_EW_GE_Left,
        ND_EW_GE_Right,
        ND_EW_NEQ_Left,
        ND_EW_NEQ_Right,
        ND_EW_NGE_Left,
        ND_EW_NGE_Right,
        ND_EW_G_Left,
        ND_EW_G_Right,
        ND_EW_LE_Left,
        ND_EW_LE_Right,
        ND_EDW_EQ_Left,
        ND_EDW_EQ_Right,
        ND_EDW_GE_Left,
        ND_EDW_GE_Right,
        ND_EDW_NEQ_Left,
        ND_EDW_NEQ_Right,
        ND_EDW_NGE_Left,
        ND_EDW_NGE_Right,
        ND_EDW_G_Left,
        ND_EDW_G_Right,
        ND_EDW_LE_Left,
        ND_EDW_LE_Right,
        ND_QW_EQ_Left,
        ND_QW_EQ_Right,
        ND_QW_GE_Left,
        ND_QW_GE_Right,
        ND_QW_NEQ_Left,
        ND_QW_NEQ_Right,
        ND_QW_NGE_Left,
        ND_QW_NGE_Right,
        ND_QW_G_Left,
        ND_QW_G_Right,
        ND_QW_LE_Left,
        ND_QW_LE_Right,
        ND_INV,
        ND_MEP,
        /// <summary>
        /// ND_MEF is the 85th member, with value 84, well within a byte.
        /// </summary>
        ND_MEF
    }
}
