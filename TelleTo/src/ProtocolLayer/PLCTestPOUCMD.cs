/*
 * Defines request and result shapes for POU checks. Each request holds an ID and one string. Most
 * results pair a bool Result with an int ErrCode. The user-type and global-variable results
 * instead carry ErrType, ErrField and ErrDes, and the node-edit result carries only Result and a
 * node.
 */
using TelleTo;
using DataCodec;
using DataErrors;
using Support.POUInfoNS;
using Support.POUInfoNS.Base;
using CommandHandling;
using Newtonsoft.Json;

namespace TelleTo.ProtocolLayer
{
    #region JsonObj

    /// <summary>
    /// 标识符语法检查
    /// </summary>
    public struct Identifier_GramChkCMD
    {        
        public int ID;
        public string Identifier;
    }

    public struct Identifier_SemChkCMD
    {
        public int ID;
        public string Identifier;
    }

    public struct Param_GramChkCMD
    {
        public int ID;
        public string Param;
    }

    public struct Param_SemChkCMD
    {
        public int ID;
        /// <summary>
        /// This is a string, while IPLCTestServer.Param_SemChk takes a ParamNodeInfo.
        /// </summary>
        public string ParamNodeInfoStr;
    }

    public struct CreateNodeBuf_ChkCMD
    {
        public int ID;
        public string LineStr;
    }

    public struct EditPOUNodeChkCMD
    {
        public int ID;
        public string LineStr;
    }

    public struct GlbVar_GramCMD
    {
        public int ID;
        /// <summary>
        /// This is a string, while GlbVar_Chk takes a VarBaseInfo.
        /// </summary>
        public string VarBaseInfoStr;
    }

    public struct UserType_GramCMD
    {
        public int ID;
        /// <summary>
        /// This is a string, while UserType_Chk takes a TypeInfo.
        /// </summary>
        public string TypeInfoStr;
    }
    
    #endregion

    #region obj

    public struct PLCTestIdentifierGramChkResult
    {
        public bool Result;
        /// <summary>
        /// Carries the identifier back, since Identifier_GramChk takes it by ref and can change it.
        /// </summary>
        public string Identifier;
        public int ErrCode;
    }

    public struct PLCTestIdentifierSemChkResult
    {
        public bool Result;
        public int ErrCode;
    }

    public struct PLCTestParam_GramChkResult
    {
        public bool Result;
        public int ErrCode;
        public ParamNodeInfo Node;
    }

    public struct PLCTestParam_SemChkResult
    {
        public bool Result;
        public int ErrCode;
        public ParamNodeInfo Node;
    }

    public struct PLCTestCreateNodeBuf_ChkResult
    {
        public bool Result;
        public string Content;        
        public int ErrCode;
    }

    /// <summary>
    /// Has no error code, because EditPOUNodeChk reports only a bool and a node.
    /// </summary>
    public struct PLCTestEditPOUNodeChkResult
    {
        public bool Result;
        public POUNodeKeyInfo Node;
    }
        
    public struct PLCTestUserTypeChk_Result
    {
        public bool Result;
        public int ErrType;
        public int ErrField;
        public string ErrDes;
    }

    public struct PLCTestGlbVar_Result
    {
        public bool Result;
        public int ErrType;
        public int ErrField;
        public string ErrDes;
    }
    #endregion
}
