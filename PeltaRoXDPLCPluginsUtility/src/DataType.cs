namespace PeltaRo.XDPLC.Plugins.Utility
{
    //--XDPro与插件之间通讯的数据结构和接口:

    public enum DataType
    {
        //位 - 表位/BIT/BOOL
        BIT = 0,
        /// <summary>
        /// BIT2 and BIT4 sit outside the size order, and every member has a fixed integer value, so
        /// keep existing numbers when adding or reordering.
        /// </summary>
        BIT2 = 1,
        //短整 - 无表示
        SINT = 2,
        //无短整 - 可表示0-255
        USINT = 3,
        //整 - 无表示
        INT = 4,
        //无整 - 可表示0-65535
        UINT = 5,
        //双整 - 无表示
        DINT = 6,
        //无双整 - 可表示约42亿
        UDINT = 7,
        //实 - 浮点
        FLOAT = 8,
        /// <summary>
        /// DDINT, DOUBLE and UDDINT take values 9 to 11, after FLOAT.
        /// </summary>
        DDINT = 9,
        DOUBLE = 10,
        UDDINT = 11,
        BIT4 = 12
    }
}
