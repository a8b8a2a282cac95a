// Stand-in for the IDE that hosts the PLC test server (the IDE is not in this repository).
// It keeps the PLC's registers in memory, keeps the tables it is given, and gives plain answers
// to the project, compile, SFC, ladder and POU calls. Start: PLCTestHost.exe [ip] [port].
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Support.InstInfoNS;
using Support.POUInfoNS;
using Support.POUInfoNS.Base;
using TelleTo;
using TelleTo.ProtocolLayer;

namespace PLCTestHost
{
    public class PLCTestHost : IPLCTestServer
    {
        private readonly Dictionary<InternalRegTypeEnum, byte[]> _areas = new Dictionary<InternalRegTypeEnum, byte[]>();
        private readonly object _lock = new object();
        public List<string> Calls = new List<string>();
        public List<FuncSignatureInfo> Signatures = new List<FuncSignatureInfo>();
        public List<Dll_GVLInfoStruct> GVL = new List<Dll_GVLInfoStruct>();
        public List<TypeInfo> Types = new List<TypeInfo>();
        public List<VarBaseInfo> GlobalVars = new List<VarBaseInfo>();
        public string ProjectPath = "";
        public int CallDelayMs;

        public static void Main(string[] args)
        {
            string ip = args.Length > 0 ? args[0] : "127.0.0.1";
            int port = args.Length > 1 ? int.Parse(args[1]) : 9100;
            PLCTestServer.GetInstance().Init(new PLCTestHost(), ip, port);
            Console.WriteLine("PLC test server on {0}:{1}; Enter stops it.", ip, port);
            Console.ReadLine();
            PLCTestServer.GetInstance().CloseSever();
        }

        /// <summary>
        /// Bit areas (X..SEM) hold one byte a coil, word areas (D..) two bytes a register.
        /// </summary>
        private string Locate(string regAddr, int num, out byte[] area, out int offset, out int length)
        {
            area = null;
            offset = length = 0;
            Match m = Regex.Match(regAddr ?? "", "^([A-Z]+)([0-9]+)$");
            InternalRegTypeEnum type;
            if (!m.Success || !Enum.TryParse(m.Groups[1].Value, out type) || type == InternalRegTypeEnum.None || num < 0)
                return "Illegal register: " + regAddr;
            int width = (byte)type < 128 ? 1 : 2;
            offset = int.Parse(m.Groups[2].Value) * width;
            length = num * width;
            if (!_areas.TryGetValue(type, out area) || area.Length < offset + length)
            {
                Array.Resize(ref area, Math.Max(offset + length, 1024));
                _areas[type] = area;
            }
            return "";
        }

        public string WriteArray(string regAddr, int num, byte[] value)
        {
            lock (_lock)
            {
                string err = Locate(regAddr, num, out byte[] area, out int offset, out int length);
                if (err == "")
                    Array.Copy(value, 0, area, offset, Math.Min(length, value.Length));
                return err;
            }
        }

        public string ReadArray(string regAddr, int num, out byte[] value)
        {
            lock (_lock)
            {
                System.Threading.Thread.Sleep(CallDelayMs);
                value = new byte[0];
                string err = Locate(regAddr, num, out byte[] area, out int offset, out int length);
                if (err == "")
                    value = area.Skip(offset).Take(length).ToArray();
                return err;
            }
        }

        public bool GetGlobalVarInfo(string varName, out RegInfoStruct regInfo, out string typeString, out string result)
        {
            VarBaseInfo var = GlobalVars.FirstOrDefault(v => v.VarName == varName);
            regInfo = new RegInfoStruct();
            typeString = "";
            if (var.VarName == null || !var.VarMapCache.IsTrue || var.VarMapCache.IsSysArea)
            {
                result = "Unknown global variable: " + varName;
                return false;
            }
            DataMapInfo map = var.VarMapCache.StartMapInfo;
            regInfo = new RegInfoStruct { Type = map.RegAreaType, Num = map.RegAreaNumber.ToString(), LowHigh = map.LowHigh };
            typeString = var.VarType;
            result = "";
            return true;
        }

        private string Call(string name, string arg = "")
        {
            lock (Calls) Calls.Add(name + "(" + arg + ")");
            return "";
        }

        private static string FileResult(string path)
        {
            return File.Exists(path) ? "" : "File not found: " + path;
        }

        public string Download() { return Call("Download", ProjectPath); }
        public string DownloadPrj(string filePath) { Call("DownloadPrj", filePath); return FileResult(filePath); }
        public string OpenPrj(string filePath) { Call("OpenPrj", filePath); ProjectPath = filePath; return FileResult(filePath); }
        public string DownloadInst(string instStr, bool isReplaceMode = false) { Call("DownloadInst", instStr); return GramChk(instStr) == 0 ? "" : "Grammar error"; }
        public int GramChk(string instStr)
        {
            // An instruction line is a mnemonic and its operands.
            var lines = instStr.Split('\n').Select(l => l.Trim()).Where(l => l != "");
            return lines.All(l => Regex.IsMatch(l, "^[A-Z]+[A-Z0-9]*(\\s+\\S+)*$")) && lines.Any() ? 0 : 1;
        }
        public string ReadRegInfo(string regType, out List<RegInfo> regInfoLst) { regInfoLst = new List<RegInfo>(); return Call("ReadRegInfo", regType); }
        public string Enable_DisableTrans_V2(bool enable_disable) { return Call("Enable_DisableTrans_V2", enable_disable.ToString()); }
        public string ReadTrans_V2CompareResult(out string result) { result = ""; return Call("ReadTrans_V2CompareResult"); }
        public string TestCompileTile(string instStr, bool isX86, string testinfoPath, out CompileTimeStruct time) { time = new CompileTimeStruct(); return Call("TestCompileTile", instStr); }
        public string RunPLC() { return Call("RunPLC"); }
        public string StopPLC() { return Call("StopPLC"); }
        public string ReadPLCSerialInfo(out List<PLCSerialInfo> plcSerialInfo) { plcSerialInfo = new List<PLCSerialInfo>(); return Call("ReadPLCSerialInfo"); }
        public string SelectComm(int index) { return Call("SelectComm", index.ToString()); }
        public string Init_SFC_TestPath(string testPath, string tempPath, string tptPath) { return Call("Init_SFC_TestPath", testPath); }
        public string Create_SFC_Map_File() { return Call("Create_SFC_Map_File"); }
        public string Create_SFC_Cmd_File() { return Call("Create_SFC_Cmd_File"); }
        public string Create_SFC_Chk_File() { return Call("Create_SFC_Chk_File"); }
        public string Create_SFC_NodeTree_File() { return Call("Create_SFC_NodeTree_File"); }
        public string Create_SFC_Transed_File() { return Call("Create_SFC_Transed_File"); }
        public string Test_SFC_Cmd_File() { return Call("Test_SFC_Cmd_File"); }
        public string Test_SFC_Chk_File() { return Call("Test_SFC_Chk_File"); }
        public string Test_SFC_NodeTree_File() { return Call("Test_SFC_NodeTree_File"); }
        public string Test_SFC_Transed_File() { return Call("Test_SFC_Transed_File"); }
        public string Create_Lad_NodesInfo_File(string path) { return Call("Create_Lad_NodesInfo_File", path); }
        public string SelectNodes(List<Point> posLst) { return Call("SelectNodes", posLst.Count.ToString()); }
        public string EditLad(int opt) { return Call("EditLad", opt.ToString()); }
        public string LadExpand(int row) { return Call("LadExpand", row.ToString()); }
        public string EditLadNode(int row, int col, string instStr) { return Call("EditLadNode", instStr); }
        public string EditRegComment(string regName, string commentStr) { return Call("EditRegComment", regName); }
        public string SwitchComment(bool open_close) { return Call("SwitchComment", open_close.ToString()); }
        public string SwitchMonitor(bool open_close) { return Call("SwitchMonitor", open_close.ToString()); }
        public void UpdatePOUFuncSignatureInfo(List<FuncSignatureInfo> funcInfoLst) { Signatures = funcInfoLst; }
        public void UpdateGVLTable(List<Dll_GVLInfoStruct> mGVLInfo) { GVL = mGVLInfo; }
        public void UpdateDataTypeInfoTable(List<TypeInfo> typeInfoLst) { Types = typeInfoLst; }
        public void UpdateGlobalVarTable(List<VarBaseInfo> gvarsBaseInfo) { GlobalVars = gvarsBaseInfo; }
        public bool Identifier_GramChk(ref string identifier, out int err) { err = Regex.IsMatch(identifier, "^[A-Za-z_][A-Za-z0-9_]*$") ? 0 : 1; return err == 0; }
        public bool Identifier_SemChk(string identifier, out int err) { err = GlobalVars.Any(v => v.VarName == identifier) ? 2 : 0; return err == 0; }
        public bool Param_GramChk(string param, out ParamNodeInfo node, out int err)
        {
            ulong value;
            node = ulong.TryParse(param, out value) ? new ConstantNode { Type = ParamNodeTypeEnum.Constant, Value = value } : (ParamNodeInfo)new VarialbleNode { ParamName = param };
            err = 0;
            return true;
        }
        public bool Param_SemChk(ParamNodeInfo node, out ParamNodeInfo newnode, out int err)
        {
            // Every variable of the chain must be a known global variable.
            newnode = node;
            err = 0;
            for (ParamNodeInfo n = node; n != null; n = n.Next)
                if (n.Type == ParamNodeTypeEnum.Variable && !GlobalVars.Any(v => v.VarName == n.ParamName))
                    err = 3;
            return err == 0;
        }
        public bool CreateNodeBuf(string lineStr, out string content, out int err) { content = lineStr; err = 0; return true; }
        public bool EditPOUNodeChk(string lineStr, out POUNodeKeyInfo pouNode) { pouNode = new POUNodeKeyInfo(); return true; }
        public bool UserType_Chk(TypeInfo userType, out int errType, out int errFiled, out string errDes) { errType = errFiled = 0; errDes = ""; return true; }
        public bool GlbVar_Chk(VarBaseInfo varBaseInfo, out int errType, out int errFiled, out string errDes) { errType = errFiled = 0; errDes = ""; return true; }
        public string LoadPOULibraries(string[] libFileArray) { return Call("LoadPOULibraries", string.Join(";", libFileArray)); }
    }
}
