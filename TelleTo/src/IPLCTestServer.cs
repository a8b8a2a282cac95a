/*
 * Declares what a PLC test server offers: project and instruction downloads, register and array
 * access, run and stop, connection selection, SFC test files, ladder editing, and POU checks. Most
 * operations return a string. The check methods instead return bool and report details through out
 * parameters, such as an int error code or an error type, field and description. The Update
 * methods load tables and return nothing.
 */
using System.Collections.Generic;
using Support.POUInfoNS;
using Support.POUInfoNS.Base;
using TelleTo.ProtocolLayer;

namespace TelleTo
{
    public interface IPLCTestServer
    {
        string Download();
        string DownloadPrj(string filePath);
        string DownloadInst(string instStr, bool isReplaceMode = false);
        string WriteArray(string regAddr, int num, byte[] value);
        /// <summary>
        /// The array comes back as raw bytes, while WriteArray takes bytes in the same way.
        /// </summary>
        string ReadArray(string regAddr, int num, out byte[] value);
        string ReadRegInfo(string regType, out List<RegInfo> regInfoLst);
        string Enable_DisableTrans_V2(bool enable_disable);
        string ReadTrans_V2CompareResult(out string result);
        /// <summary>
        /// Returns an int rather than a string, matching the int ErrCode in PLCTestGramChk.
        /// </summary>
        int GramChk(string instStr);
        string TestCompileTile(string instStr, bool isX86, string testinfoPath, out CompileTimeStruct time);
        string RunPLC();
        string StopPLC();
        string ReadPLCSerialInfo(out List<PLCSerialInfo> plcSerialInfo);
        string SelectComm(int index);
        string OpenPrj(string filePath);

        /// <summary>
        /// The Create and Test SFC methods below take no arguments, so the test, temp and TPT paths
        /// reach this group only through this call.
        /// </summary>
        string Init_SFC_TestPath(string testPath, string tempPath, string tptPath);
        string Create_SFC_Map_File();
        string Create_SFC_Cmd_File();
        string Create_SFC_Chk_File();
        string Create_SFC_NodeTree_File();
        string Create_SFC_Transed_File();
        string Test_SFC_Cmd_File();
        string Test_SFC_Chk_File();
        string Test_SFC_NodeTree_File();
        string Test_SFC_Transed_File();

        string Create_Lad_NodesInfo_File(string path);
        string SelectNodes(List<Point> posLst);
        string EditLad(int opt);
        string LadExpand(int row);
        string EditLadNode(int row, int col, string instStr);
        string EditRegComment(string regName, string commentStr);
        string SwitchComment(bool open_close);
        string SwitchMonitor(bool open_close);

        /// <summary>
        /// These return void, so a bad table cannot be reported through their return value.
        /// </summary>
        void UpdatePOUFuncSignatureInfo(List<FuncSignatureInfo> funcInfoLst);
        void UpdateGVLTable(List<Dll_GVLInfoStruct> mGVLInfo);
        void UpdateDataTypeInfoTable(List<TypeInfo> typeInfoLst);
        /// <summary>
        /// The identifier is passed by ref, so the call can hand back a changed identifier.
        /// </summary>
        bool Identifier_GramChk(ref string identifier, out int err);
        bool Identifier_SemChk(string identifier, out int err);
        /// <summary>
        /// The node produced here is the input that Param_SemChk takes; that call then yields a new
        /// node.
        /// </summary>
        bool Param_GramChk(string param, out ParamNodeInfo node, out int err);
        bool Param_SemChk(ParamNodeInfo node, out ParamNodeInfo newnode, out int err);
        bool CreateNodeBuf(string lineStr, out string content, out int err);
        bool EditPOUNodeChk(string lineStr, out POUNodeKeyInfo pouNode);
        void UpdateGlobalVarTable(List<VarBaseInfo> gvarsBaseInfo);
        /// <summary>
        /// The three outs fill the ErrType, ErrField and ErrDes fields of PLCTestUserTypeChk_Result
        /// and PLCTestGlbVar_Result.
        /// </summary>
        bool UserType_Chk(TypeInfo userType, out int errType, out int errFiled, out string errDes);
        bool GlbVar_Chk(VarBaseInfo varBaseInfo, out int errType, out int errFiled, out string errDes);
        string LoadPOULibraries(string[] libFileArray);
        /// <summary>
        /// Looks up a global variable of the table given by UpdateGlobalVarTable: its register,
        /// its type name and, when false, the error text.
        /// </summary>
        bool GetGlobalVarInfo(string varName, out RegInfoStruct regInfo, out string typeString, out string result);
    }
}
