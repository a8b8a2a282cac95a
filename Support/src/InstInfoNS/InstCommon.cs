using System.Runtime.InteropServices;
using Support.LadNodeNS;
using Support.POUInfoNS;
using Support.Common;
using Support.UI;
using Support.POUInfoNS.Trans;
using Support.FunctionNS;

namespace Support.InstInfoNS
{
    /// <summary>
    /// 触发沿方式
    /// </summary>
    public enum TriggerTypeEnum
    {
        None,                                 //无
        HIGHLEVEL,                               //高电平
        LOWLEVEL,                               //低电平
        RISING,                                 //上升沿
        FALLING                                  //下降沿
    }



    /// <summary>
    /// 输入类型 常开、常闭、相等等。。。
    /// </summary>
    public enum InputTypeEnum
    {
        None,         //不存在常开也不存在常闭
        NormalON,     //常开
        NormalOFF,    //常闭
        Equal,        //等于
        NotEqual,     //不等于
        Little,       //小于
        Great,        //大于
        GreatEqual,   //大于等于
        LittleEqual,  //小于等于
        DirectON,     //直接常开
        DirectOFF,    //直接常闭
        UpPulse,      //上升沿脉冲
        DownPulse,     //下降沿脉冲
        DWEqual,      //双字相等
        DWNotEqual,      //双字不等于
        DWLittle,      //双字小于
        DWGreat,      //双字大于
        DWGreatEqual,      //双字大于等于
        DWLittleEqual,      //双字小于等于
        EWEqual,      //单字（浮点数）相等
        EWNotEqual,      //单字（浮点数）不等
        EWLittle,      //单字（浮点数）小于
        EWGreat,      //单字（浮点数）大于
        EWGreatEqual,      //单字（浮点数）大于等于
        EWLittleEqual,      //单字（浮点数）小于等于
        EDWEqual,      //扩展双字相等
        EDWNotEqual,      //扩展双字不等于
        EDWLittle,      //扩展双字小于
        EDWGreat,      //扩展双字大于
        EDWGreatEqual,      //扩展双字大于等于
        EDWLittleEqual,      //扩展双字小于等于
        QWEqual,      //4字(长浮点数)相等
        QWNotEqual,      //4字(长浮点数)不等于
        QWLittle,      //4字(长浮点数)小于
        QWGreat,       //4字(长浮点数)大于
        QWGreatEqual,      //4字(长浮点数)大于等于
        QWLittleEqual,      //4字(长浮点数)小于等于
        SetON,        //置ON
        ResetOFF,     //置OFF
        Negation,     //取反
        MultUpPulse,      //多个输入的上升沿脉冲
        MultDownPulse,     //多个输入的下降沿脉冲

    }




    /// <summary>
    /// 指令或者系统注释的类型
    /// </summary>
    public enum InstTypeEnum
    {
        None,    //非输入，输出指令也非注释
        Input,    //输入指令
        Output,   //输出指令
        Label,   //特殊标号指令
        Descrip //系统注释
    }


    /// <summary>
    /// 许可的操作类型
    /// </summary>
    public enum InstPermitType
    {
        None,               //未定义的类型
        AllPermit,            // 所有禁止都没有
        MainListForbid,       //仅主指令禁止
        BlockListForbid,       //仅块指令禁止
        AllForbid             //所有禁止都存在

    }


    #region OperandTip
    /// <summary>
    /// 内部寄存器类型
    /// </summary>
    public enum InternalRegTypeEnum : byte
    {
        None,    //不支持
        X,       //X继电器
        Y,       //Y继电器
        M,       //M继电器
        S,       //S继电器
        T,       //T继电器
        C,       //C继电器
        ET,      //ET继电器
        HM,      //HM继电器
        HS,       //HS继电器
        HT,       //HT继电器
        HC,       //HC继电器
        HSC,      //HSC继电器
        SM,      //SM继电器
        SSM,      //SSM继电器
        TG,       //trigger计数器
        HTG,      //高速trigger计数器
        PF,     //HSC端口寄存器
        SEM,
        /// <summary>
        /// The trigger members from 21 on follow the order of the bit types from X to SSM.
        /// </summary>
        XTG = 21,
        YTG = 22,
        MTG = 23,
        STG = 24,
        TTG = 25,
        CTG = 26,
        ETTG = 27,
        HMTG = 28,
        HSTG = 29,
        HTTG = 30,
        HCTG = 31,
        HSCTG = 32,
        SMTG = 33,
        SSMTG = 34,

        /// <summary>
        /// MFD is declared before D but is numbered 146, so declaration order is not value order.
        /// </summary>
        MFD = 146,
        D = 128,
        TD = 129,
        CD = 130,
        SD = 131,
        ETD = 133,
        ID = 134, //输入寄存器
        QD = 135, //输出寄存器
        HD = 136,
        HTD = 137,
        HCD = 138,
        HSCD = 139,
        HSD = 140,
        FD = 141,
        SFD = 142,
        SSFD = 143,
        SSD = 144,
        EID = 147, //输入寄存器原始value
        /// <summary>
        /// FS is 145, which sits between SSD and MFD.
        /// </summary>
        FS = 145
    }



    #endregion

    /// <summary>
    /// 操作数类型
    /// </summary>
    public enum OperandTypeEnum : byte
    {
        不支持 = 0,
        整数16位,
        整数32位,
        浮点32位,
        对象,
        带偏移的对象,
        字对象的位,
        位对象合成的字,
        带偏移的字对象的位,
        带偏移的位对象合成的字,
        /// <summary>
        /// A plain label covers jump targets and step labels.
        /// </summary>
        普通标号,    // 跳转与至少级数标号
        中断标号,    //中断标号
    }

    /// <summary>
    /// 操作符分类 LD LDNOT AND ANDNOT OR ORNOT MCS MCR OR的两头 AND的两头
    /// </summary>
    public enum OperatorClassEnum
    {
        /// <summary>
        /// Classifies operators for the logic stack, including ANDLD and ORLD block joins.
        /// </summary>
        None,
        LD, AND, OR, ANDLD, ORLD, MCS, MCR, Other, Out
    }

}
