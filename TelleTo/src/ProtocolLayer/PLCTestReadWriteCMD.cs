/*
 * Defines request and result shapes for register and array access, Trans_V2 compare, register
 * info, run and stop, and connection selection. Values travel as strings or string arrays.
 * DataType is a plain int, not a BaseDataTypeEnum.
 */
using System;
using System.Collections.Generic;
using CommandHandling;
using TelleTo;
using DataCodec;
using DataErrors;
using Newtonsoft.Json;


namespace TelleTo.ProtocolLayer
{
    public struct WriteArrayCMD
    {
        public int ID;
        public string RegAddr;
        public int Num;
        /// <summary>
        /// Holds one string per element, while IPLCTestServer.WriteArray takes raw bytes.
        /// </summary>
        public string[] Value;
        public int DataType;
    }

    public struct ReadArrayCMD
    {
        public int ID;
        public string RegAddr;
        public int Num;
        public int DataType;
    }

    public struct Enable_DisableTrans_V2CMD
    {
        public int ID;
        public bool Enable_Disable;
    }

    public struct ReadTrans_V2CompareResultCMD
    {
        public int ID;
    }

    public struct ReadRegInfoCMD
    {
        public int ID;
        public string RegType;
    }

    public struct WriteCMD
    {
        public int ID;
        public string RegAddr;
        public string Value;
        public int DataType;
    }

    public struct ReadCMD
    {
        public int ID;
        public string RegAddr;
        public int DataType;
    }

    public struct PLCTestWriteResult
    {
        public bool Result;
        public string ErrMsg;
        public string Value;
    }

    public struct RunPLCCMD
    {
        public int ID;
    }

    public struct StopPLCCMD
    {
        public int ID;
    }

    public struct PLCSerialInfo
    {
        public int CommIndex;
        public string CommNameInfo;
        public string Serial;
        public string Model;
        public string HWType;
        public string FWVer;
        /// <summary>
        /// Stored as an int with no enum attached.
        /// </summary>
        public int OLDownloadMode;
    }


    public struct ReadPLCSerialInfoCMD
    {
        public int ID;
    }
    public struct SelectCommCMD
    {
        public int ID;
        /// <summary>
        /// Passed as the index argument of IPLCTestServer.SelectComm; it matches a CommIndex from
        /// PLCSerialInfo.
        /// </summary>
        public int Index;
    }

    public struct PLCTestReadTrans_V2CompareResult
    {
        public bool Result;
        public string ErrMsg;
        public string Value;
    }
    public struct PLCTestReadRegInfo
    {
        public bool Result;
        public string ErrMsg;
        public string Value;
    }
    public struct PLCTestReadResult
    {
        public bool Result;
        public string ErrMsg;
        public string Value;
    }
    public struct PLCTestReadArrayResult
    {
        public bool Result;
        public string ErrMsg;
        /// <summary>
        /// This is an array, unlike the single Value string in the other read results.
        /// </summary>
        public string[] Value;
    }
    public struct PLCTestReadPLCSerialInfo
    {
        public bool Result;
        public string ErrMsg;
        public string Value;
    }

    /// <summary>
    /// Holds one register type and the sections it spans, as filled by ReadRegInfo.
    /// </summary>
    public struct RegInfo
    {
        public string RegType;
        public List<RegSection> RegSections;
    }

    public struct RegSection
    {
        /// <summary>
        /// Count is stored on its own field, and nothing here derives it from NumMin and NumMax.
        /// </summary>
        public int Count;
        public int NumMin;
        public int NumMax;
    }
}
