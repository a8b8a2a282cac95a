/*
 * Routes each command text to the command object registered for its numeric ID and returns that
 * command's JSON reply. InitCMDDict builds the table once at construction from a fixed list, keyed
 * by each command's CMDType cast to int. ParseData extracts the ID with a regex, looks the command
 * up and calls its HandleCMD with the server given to the constructor. Unknown IDs and any
 * exception become a serialized PLCTestCommResult with Result false. The static DataTypeHandler
 * and GetResultString are helpers that the command classes call while building their replies.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using TelleTo.ProtocolLayer.PLCTest;

namespace TelleTo.ProtocolLayer
{
    internal class PLCTestCMDHandler
    {
        private Dictionary<int, IPLCTestCMD> _cmdDict;
        private IPLCTestServer _server;

        /// <summary>
        /// Finds the first "ID": followed directly by digits anywhere in the text, so text such as
        /// "ID":12 yields 12. A space after the colon or a quoted number gives no match, and the
        /// command is then reported as unknown.
        /// </summary>
        private Regex _regx = new Regex("\"ID\":(?<ID>\\d+)");

        /// <summary>
        /// Static, so one conversion table is shared by every handler and by every command class
        /// that uses it.
        /// </summary>
        public static PLCTestDataTypeHandler DataTypeHandler = new PLCTestDataTypeHandler();

        public PLCTestCMDHandler(IPLCTestServer server)
        {
            InitCMDDict();
            _server = server;
        }

        private void InitCMDDict()
        {
            List<IPLCTestCMD> cmds = new List<IPLCTestCMD>()
                                         {
                                             new DownloadProject(),
                                             new DownloadInst(),
                                             new Write(),
                                             new Read(),
                                             new WriteArray(),
                                             new ReadArray(),
                                             new Enable_DisableTrans_V2(),
                                             new ReadTrans_V2CompareResult(),
                                             new ReadRegInfo(),
                                             new GramChk(),
                                             new TestComlileTime(),
                                             new RunPLC(),
                                             new StopPLC(),
                                             new DownloadInstPath(),
                                             new ReadPLCSerialInfo(),
                                             new SelectComm(),
                                             new OpenProject(),
                                             new Download(),
                                             new Init_SFC_TestPath(),
                                             new Create_SFC_Map_File(),
                                             new Create_SFC_Cmd_File(),
                                             new Create_SFC_Chk_File(),
                                             new Create_SFC_NodeTree_File(),
                                             new Create_SFC_Transed_File(),
                                             new Test_SFC_Cmd_File(),
                                             new Test_SFC_Chk_File(),
                                             new Test_SFC_NodeTree_File(),
                                             new Test_SFC_Transed_File(),
                                             new Create_Lad_NodesInfo_File(),
                                             new SelectNodes(),
                                             new EditLad(),
                                             new SwitchComment(),
                                             new SwitchMonitor(),
                                             new InitGlobalValInfo(),
                                             new InitSigInfo(),
                                             new InitTypeSystemInfo(), 
                                             new Identifier_GramChk(),
                                             new Identifier_SemChkChk(),
                                             new Param_GramChk(),
                                             new Param_SemChk(),
                                             new CreateNodeBuf_Chk(),
                                             new EditPOUNodeChk(),
                                             new ReadGlobalVar(),
                                             new WriteGlobalVar(),
                                             new UserType_Chk(),
                                             new GlbVar_Chk(),
                                             new InitGlobalVarTable(),
                                             new LoadPOULib()
                                         };
            // Dictionary.Add throws on a repeated key, so two commands reporting the same CMDType
            // make the constructor fail rather than one replacing the other.
            _cmdDict = new Dictionary<int, IPLCTestCMD>();
            foreach (var cmd in cmds)
            {
                _cmdDict.Add((int)cmd.CMDType, cmd);
            }
        }

        private bool TryGetCMD(string jsonStr, out IPLCTestCMD cmd)
        {
            cmd = null;
            var match = _regx.Match(jsonStr);
            if (!match.Success)
            {
                return false;
            }
            // The pattern admits only digits, but a digit run beyond int range makes int.Parse
            // throw OverflowException, which ParseData catches.
            var id = int.Parse(match.Groups["ID"].Value);
            return _cmdDict.TryGetValue(id, out cmd);
        }

        internal string ParseData(string jsonStr)
        {
            IPLCTestCMD cmd;
            try
            {
                if (!TryGetCMD(jsonStr, out cmd))
                {
                    var ret = new PLCTestCommResult() { Result = false, ErrMsg = ResultCodeEnum.UnknownCMD.ToString() };
                    return JsonConvert.SerializeObject(ret);
                }
                return cmd.HandleCMD(jsonStr, _server);
            }
            catch (System.Exception ex)
            {
                // Any exception from the lookup or from the command itself, such as a JSON
                // deserialization error, is returned as the full exception text in ErrMsg instead
                // of propagating to PLCTestProtocol.HandleCMD.
                var ret = new PLCTestCommResult() { Result = false, ErrMsg = ex.ToString() };
                return JsonConvert.SerializeObject(ret);
            }
        }

        /// <summary>
        /// Turns the string convention of the server calls and errMsg values into a result: ""
        /// means success and gives Result true with an empty ErrMsg. Any other text gives Result
        /// false carrying that text, and null also gives Result false.
        /// </summary>
        internal static PLCTestCommResult GetResultString(string result)
        {
            return new PLCTestCommResult() { Result = result == "", ErrMsg = result };
        }

    }
}
