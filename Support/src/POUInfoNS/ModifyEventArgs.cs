/*
 * Event data carrying four separate lists of ModifyInfoStruct entries, kept apart as general,
 * type, variable and POU changes.
 */
using Ast;
using Ast.DataTypeObj;
using Ast.OPS_Inst;
using System.Collections.Generic;

namespace Support.POUInfoNS
{
    public class ModifyEventArgs : System.EventArgs
    {
        public List<ModifyInfoStruct> ModifyInfo = new List<ModifyInfoStruct>();//第一项
        public List<ModifyInfoStruct> TypesModifyInfo = new List<ModifyInfoStruct>();//第二项
        public List<ModifyInfoStruct> VarsModifyInfo = new List<ModifyInfoStruct>();//第二项第一项
        public List<ModifyInfoStruct> POUsModifyInfo = new List<ModifyInfoStruct>();//第二项第二项
    }


}
