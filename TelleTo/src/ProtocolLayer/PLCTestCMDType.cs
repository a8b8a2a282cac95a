/*
 * Numbers the test commands in blocks: general commands 1 to 18, SFC from 100, ladder from 200,
 * POU checks from 300, global variables at 330, and type and variable checks from 350.
 */
namespace TelleTo.ProtocolLayer
{
    /// <summary>
    /// Values jump between blocks, so a cast from an int such as 19 gives an unnamed value;
    /// Enum.IsDefined tells the two apart.
    /// </summary>
    public enum PLCTestCMDType
    {
        DownloadProject = 1,
        DownloadInst = 2,
        Write = 3,
        Read = 4,
        WriteArray = 5,
        ReadArray = 6,
        Enable_DisableTrans_V2 = 7,
        ReadTrans_V2CompareResult = 8,
        ReadRegIno = 9,
        GramChk = 10,
        TestCompileTime = 11,
        RunPLC = 12,
        StopPLC = 13,
        /// <summary>
        /// This is the file-path form of DownloadInst; DownloadInstPathCMD carries its path.
        /// </summary>
        DownloadInstPath = 14,
        ReadPLCSerialInfo = 15,
        SelectComm = 16,
        OpenProject = 17,
        Download = 18,

        Init_SFC_TestPath = 100,
        Create_SFC_MapFile = 101,
        Create_SFC_Cmd_File = 102,
        Create_SFC_Chk_File = 103,
        Create_SFC_NodeTree_File = 104,
        Create_SFC_Transed_File = 105,
        Test_SFC_Cmd_File = 106,
        Test_SFC_Chk_File = 107,
        Test_SFC_NodeTree_File = 108,
        Test_SFC_Transed_File = 109,

        Create_Lad_NodesInfo_File = 200,
        SelectNodes = 201,
        EditLad = 202,
        SwitchComment = 203,
        SwitchMonitor = 204,

        InitSigInfo = 300,
        InitGlobalValInfo = 301,
        InitTypeSystemInfo = 302,
        POU_Identifier_GramChk = 303,
        POU_Identifier_SemChk = 304,
        POU_Param_GramChk = 305,
        POU_Param_SemChk = 306,
        POU_CreateNodeBuf_Chk = 307,
        POU_EditNodeChk = 308,

        /// <summary>
        /// These pair with ReadGlobalVarCMD and WriteGlobalVarCMD.
        /// </summary>
        ReadGlobalVar = 330,
        WriteGlobalVar = 331,

        UserType_Chk = 350,
        GlbVar_Chk = 351,
        InitGlobalVarTable = 352,
        LoadPOULib = 353,
    }
}
