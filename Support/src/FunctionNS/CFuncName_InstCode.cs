/*
 * Pairs a numeric function ID with its function block name, in serializable form.
 */
using System;

namespace Support.FunctionNS
{
    [Serializable]
    public struct CFuncName_InstCode
    {
        public ushort FuncID; //通过cfunc.txt文件预定好的，如果是从InstInfo转换而来，通过InstInfo的inst.xml文件指定
        public string FuncBlockName;    // int.ADD_I32
    }



  

}
