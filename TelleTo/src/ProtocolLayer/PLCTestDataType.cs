/*
 * Converts between raw byte buffers, text values and the numeric or named type codes used in
 * commands. PLCTestDataTypeHandler keeps one IBaseDataType per supported scalar type, keyed by the
 * int value of its DataType. Its lookups and conversions return bool and report failures through
 * errMsg instead of throwing. Each type class checks the buffer length, decodes with BitConverter
 * or a direct byte read, and parses text (the numeric types with their TryParse). Bad input is
 * signalled by throwing BaseDataTypesException, which the handler catches and turns into the
 * error's name. Callers use BitSize to size elements and register counts.
 */
using System;
using System.Collections.Generic;
using Support.POUInfoNS;
using BaseDataTypesErrEnum = DataErrors.DataErrorKind;

// ReSharper disable BitCastIsEndiannessDependent
// ReSharper disable CheckNamespace
namespace TelleTo.ProtocolLayer
{
    internal class PLCTestDataTypeHandler
    {
        private Dictionary<int, IBaseDataType> _dtDict;

        public PLCTestDataTypeHandler()
        {
            List<IBaseDataType> dts = new List<IBaseDataType>()
                                          {
                                              new BaseDataTypeBOOL(),
                                              new BaseDataTypeINT8(),
                                              new BaseDataTypeINT16(),
                                              new BaseDataTypeINT32(),
                                              new BaseDataTypeINT64(),
                                              new BaseDataTypeUINT8(),
                                              new BaseDataTypeUINT16(),
                                              new BaseDataTypeUINT32(),
                                              new BaseDataTypeUINT64(),
                                              new BaseDataTypeFLOAT(),
                                              new BaseDataTypeDOUBLE()
                                          };
            // Keyed by the enum value cast to int, so the int overloads can look up a code taken
            // straight from a command. Add throws if two types report the same DataType.
            _dtDict = new Dictionary<int, IBaseDataType>();
            foreach (var dt in dts)
            {
                _dtDict.Add((int)dt.DataType, dt);
            }
        }

        /// <summary>
        /// Lookup by numeric code. On a miss, TryGetValue leaves t null and errMsg holds the
        /// UnsupprotDataType name. On a hit, errMsg is "", which callers treat as success.
        /// </summary>
        public bool MatchDataType(int dataType, out IBaseDataType t, out string errMsg)
        {
            if (_dtDict.TryGetValue(dataType, out t))
            {
                errMsg = "";
                return true;
            }
            errMsg = BaseDataTypesErrEnum.UnsupprotDataType.ToString();
            return false;
        }

        /// <summary>
        /// Lookup by name. Scans every type's DataTypeStrLst with an exact, case-sensitive Contains
        /// and returns the first type listing the name, so "DINT" and "INT32" both resolve to the
        /// 32-bit signed type while "dint" fails with UnsupprotDataType.
        /// </summary>
        public bool MatchDataType(string dataType, out IBaseDataType t, out string errMsg)
        {
            t = null;
            errMsg = "";
            foreach (var dt in _dtDict.Values)
            {
                if (dt.DataTypeStrLst.Contains(dataType))
                {
                    t = dt;
                    return true;
                }
            }
            errMsg = BaseDataTypesErrEnum.UnsupprotDataType.ToString();
            return false;
        }

        /// <summary>
        /// Decodes one value from the start of the buffer, and bytes beyond the type's width are
        /// ignored. A null or too-short buffer makes the type throw BaseDataTypesException, so the
        /// call returns false with that error's name and result stays "".
        /// </summary>
        public bool ToStringVal(int dataType, byte[] value, out string result, out string errMsg)
        {
            result = "";
            try
            {
                IBaseDataType dt;
                if (!MatchDataType(dataType, out dt, out errMsg))
                {
                    return false;
                }
                result = dt.ToStringVal(value, 0);
                return true;
            }
            catch (BaseDataTypesException ex)
            {
                errMsg = ex.ErrMsg();
                return false;
            }
        }

        /// <summary>
        /// Same steps as the numeric overload, but the type is resolved by name, so "WORD" or
        /// "UINT16" selects the unsigned 16-bit decoder.
        /// </summary>
        public bool ToStringVal(string dataType, byte[] value, out string result, out string errMsg)
        {
            result = "";
            try
            {
                IBaseDataType dt;
                if (!MatchDataType(dataType, out dt, out errMsg))
                {
                    return false;
                }
                result = dt.ToStringVal(value, 0);
                return true;
            }
            catch (BaseDataTypesException ex)
            {
                errMsg = ex.ErrMsg();
                return false;
            }
        }

        /// <summary>
        /// Decodes consecutive elements of one type from the whole buffer into one string each.
        /// </summary>
        public bool ToStringVal(int dataType, byte[] value, out string[] result, out string errMsg)
        {
            result = new string[]{};
            try
            {
                IBaseDataType dt;
                if (!MatchDataType(dataType, out dt, out errMsg))
                {
                    return false;
                }
                // Element width in bytes: a type narrower than a byte takes one byte, so BOOL
                // steps by 1. The supported widths of 8, 16, 32 and 64 bits have no remainder
                // modulo 8 and give 1, 2, 4 and 8.
                var size = dt.BitSize < 8 ? 1 : dt.BitSize/8 + dt.BitSize%8;
                var offset = 0;
                var lst = new List<string>();
                // Example: INT16 over 5 bytes decodes offsets 0 and 2, then offset 4 has one byte
                // left. The type throws, so the call returns false and result stays empty. An
                // empty buffer returns true with no elements.
                while (offset < value.Length)
                {
                    lst.Add(dt.ToStringVal(value,offset));
                    offset += size;
                }
                result = lst.ToArray();
                return true;
            }
            catch (BaseDataTypesException ex)
            {
                errMsg = ex.ErrMsg();
                return false;
            }
            catch (Exception ex)
            {
                // A null buffer fails at value.Length with NullReferenceException and lands here,
                // so errMsg carries the full exception text rather than an enum name.
                errMsg = ex.ToString();
                return false;
            }
        }

        /// <summary>
        /// Encodes one text value. The byte count is fixed by the type, for example 4 for INT32 and
        /// 1 for BOOL, INT8 and UINT8.
        /// </summary>
        public bool ToByteArrayVal(int dataType, string value, out byte[] result, out string errMsg)
        {
            result = new byte[] {};
            try
            {
                IBaseDataType dt;
                if (!MatchDataType(dataType, out dt, out errMsg))
                {
                    return false;
                }
                result = dt.ToByteArrayVal(value);
                return true;
            }
            catch (BaseDataTypesException ex)
            {
                errMsg = ex.ErrMsg();
                return false;
            }
        }

        /// <summary>
        /// Name-based counterpart of the numeric encoder; an unknown name fails at the lookup
        /// before any parsing.
        /// </summary>
        public bool ToByteArrayVal(string dataType, string value, out byte[] result, out string errMsg)
        {
            result = new byte[] { };
            try
            {
                IBaseDataType dt;
                if (!MatchDataType(dataType, out dt, out errMsg))
                {
                    return false;
                }
                result = dt.ToByteArrayVal(value);
                return true;
            }
            catch (BaseDataTypesException ex)
            {
                errMsg = ex.ErrMsg();
                return false;
            }
        }
    }
}


namespace TelleTo.ProtocolLayer
{
    /// <summary>
    /// Carries one error kind for the type classes. ErrMsg returns the enum name, and that is the
    /// text the handler places in errMsg.
    /// </summary>
    internal class BaseDataTypesException : Exception
    {
        private BaseDataTypesErrEnum _error;

        public BaseDataTypesException(BaseDataTypesErrEnum err)
        {
            _error = err;
        }

        public string ErrMsg()
        {
            return _error.ToString();
        }
    }

    /// <summary>
    /// bool数据类型
    /// </summary>
    internal class BaseDataTypeBOOL : IBaseDataType
    {
        public BaseDataTypeEnum DataType { get { return BaseDataTypeEnum.BOOL; } }
        public List<string> DataTypeStrLst
        {
            // A new list is built on every read. BOOL answers to "BOOL" and "BIT".
            get { return new List<string>()
                             {IECBaseTypeEnum.BOOL.ToString(),
                              IECBaseTypeEnum.BIT.ToString()}; }
        }

        /// <summary>
        /// Any nonzero byte reads as "1": 0x00 gives "0", while 0x01 and 0x02 both give "1".
        /// </summary>
        public string ToStringVal(byte[] value, int startIndex)
        {
            if (value == null || (value.Length - startIndex) < 1)
            {
                throw new BaseDataTypesException(BaseDataTypesErrEnum.UnsupportValue);
            }
            return value[startIndex] == 0 ? "0" : "1";
        }

        /// <summary>
        /// Only "0" or "false" in any letter case encode as 0. Every other non-null string,
        /// including "" and "no", encodes as 1, so this method never rejects a non-null value.
        /// </summary>
        public byte[] ToByteArrayVal(string value)
        {
            if (value == null)
            {
                throw new BaseDataTypesException(BaseDataTypesErrEnum.UnsupportValue);
            }
            if (value.ToUpper() == "FALSE" || value == "0")
            {
                return new byte[] { 0 };
            }
            return new byte[] { 1 };
        }


        /// <summary>
        /// One bit: the array decoder treats BOOL as one byte per element, and Write and WriteArray
        /// pass the byte count itself as size.
        /// </summary>
        public int BitSize
        {
            get { return 1; }
        }
    }

    /// <summary>
    /// double 数据类型
    /// </summary>
    internal class BaseDataTypeDOUBLE : IBaseDataType
    {
        public BaseDataTypeEnum DataType { get { return BaseDataTypeEnum.DOUBLE; } }

        public List<string> DataTypeStrLst
        {
            get
            {
                // Matches "DOUBLE" and "LREAL".
                return new List<string>()
                           {BaseDataTypeEnum.DOUBLE.ToString(),
                               IECBaseTypeEnum.LREAL.ToString()};
            }
        }

        /// <summary>
        /// Needs 8 bytes from startIndex. The byte order follows BitConverter.IsLittleEndian, and
        /// ToString uses the current culture, so the decimal separator follows the machine's
        /// settings.
        /// </summary>
        public string ToStringVal(byte[] value, int startIndex)
        {
            if (value == null || (value.Length - startIndex) < 8)
            {
                throw new BaseDataTypesException(BaseDataTypesErrEnum.UnsupportValue);
            }
            var ret = BitConverter.ToDouble(value, startIndex);
            return ret.ToString();
        }

        /// <summary>
        /// double.TryParse also uses the current culture. Text it rejects, such as "abc", throws
        /// UnsupportValue, and a parsed value always yields 8 bytes.
        /// </summary>
        public byte[] ToByteArrayVal(string value)
        {
            if (value == null)
            {
                throw new BaseDataTypesException(BaseDataTypesErrEnum.UnsupportValue);
            }
            double data;
            if (!double.TryParse(value, out data))
            {
                throw new BaseDataTypesException(BaseDataTypesErrEnum.UnsupportValue);
            }
            return BitConverter.GetBytes(data);
        }


        public int BitSize
        {
            get { return 64; }
        }
    }

    /// <summary>
    /// float 数据类型
    /// </summary>
    internal class BaseDataTypeFLOAT : IBaseDataType
    {
        public BaseDataTypeEnum DataType { get { return BaseDataTypeEnum.FLOAT; } }
        public List<string> DataTypeStrLst
        {
            get { return new List<string>()
                             {BaseDataTypeEnum.FLOAT.ToString(),
                              IECBaseTypeEnum.REAL.ToString()}; }
        }

        /// <summary>
        /// Needs 4 bytes from startIndex and follows the same byte-order and culture rules as
        /// DOUBLE.
        /// </summary>
        public string ToStringVal(byte[] value, int startIndex)
        {
            if (value == null || (value.Length - startIndex) < 4)
            {
                throw new BaseDataTypesException(BaseDataTypesErrEnum.UnsupportValue);
            }
            var ret = BitConverter.ToSingle(value, startIndex);
            return ret.ToString();
        }

        /// <summary>
        /// The text is parsed with float.TryParse, so the stored value has single precision, and
        /// BitConverter.GetBytes always returns 4 bytes.
        /// </summary>
        public byte[] ToByteArrayVal(string value)
        {
            if (value == null)
            {
                throw new BaseDataTypesException(BaseDataTypesErrEnum.UnsupportValue);
            }
            float data;
            if (!float.TryParse(value, out data))
            {
                throw new BaseDataTypesException(BaseDataTypesErrEnum.UnsupportValue);
            }
            return BitConverter.GetBytes(data);
        }


        public int BitSize
        {
            get { return 32; }
        }
    }

    /// <summary>
    /// int16 数据类型
    /// </summary>
    internal class BaseDataTypeINT16  : IBaseDataType
    {
        public BaseDataTypeEnum DataType { get { return BaseDataTypeEnum.INT16; } }

        public List<string> DataTypeStrLst
        {
            get { return new List<string>()
                             {BaseDataTypeEnum.INT16.ToString(),
                                 IECBaseTypeEnum.INT.ToString() }; }
        }

        /// <summary>
        /// Needs 2 bytes. On a little-endian machine, bytes 0x40, 0x9C decode as -25536.
        /// </summary>
        public string ToStringVal(byte[] value, int startIndex)
        {
            if (value == null || (value.Length - startIndex) < 2)
            {
                throw new BaseDataTypesException(BaseDataTypesErrEnum.UnsupportValue);
            }
            var ret = BitConverter.ToInt16(value, startIndex);
            return ret.ToString();
        }

        /// <summary>
        /// Int16.TryParse rejects text outside -32768 to 32767, so "40000" throws UnsupportValue,
        /// while "-25536" encodes as 0x40, 0x9C on a little-endian machine.
        /// </summary>
        public byte[] ToByteArrayVal(string value)
        {
            if (value == null)
            {
                throw new BaseDataTypesException(BaseDataTypesErrEnum.UnsupportValue);
            }
            Int16 data;
            if (!Int16.TryParse(value, out data))
            {
                throw new BaseDataTypesException(BaseDataTypesErrEnum.UnsupportValue);
            }
            return BitConverter.GetBytes((Int16)data);
        }


        public int BitSize
        {
            get { return 16; }
        }
    }

    /// <summary>
    /// int32 数据类型
    /// </summary>
    internal class BaseDataTypeINT32 : IBaseDataType
    {
        public BaseDataTypeEnum DataType { get { return BaseDataTypeEnum.INT32; } }

        public List<string> DataTypeStrLst
        {
            get { return new List<string>()
                             {BaseDataTypeEnum.INT32.ToString(),
                                 IECBaseTypeEnum.DINT.ToString()}; }
        }

        /// <summary>
        /// Needs 4 bytes from startIndex. A shorter remainder throws UnsupportValue, which is what
        /// stops array decoding at a partial trailing element.
        /// </summary>
        public string ToStringVal(byte[] value, int startIndex)
        {
            if (value == null || (value.Length - startIndex) < 4)
            {
                throw new BaseDataTypesException(BaseDataTypesErrEnum.UnsupportValue);
            }
            var ret = BitConverter.ToInt32(value, startIndex);
            return ret.ToString();
        }

        /// <summary>
        /// The range is that of Int32, so "2147483648" fails to parse and throws UnsupportValue. A
        /// parsed value yields 4 bytes.
        /// </summary>
        public byte[] ToByteArrayVal(string value)
        {
            if (value == null)
            {
                throw new BaseDataTypesException(BaseDataTypesErrEnum.UnsupportValue);
            }
            Int32 data;
            if (!Int32.TryParse(value, out data))
            {
                throw new BaseDataTypesException(BaseDataTypesErrEnum.UnsupportValue);
            }
            return BitConverter.GetBytes((Int32)data);
        }


        public int BitSize
        {
            get { return 32; }
        }
    }

    /// <summary>
    /// int64 数据类型
    /// </summary>
    internal class BaseDataTypeINT64 : IBaseDataType
    {
        public BaseDataTypeEnum DataType { get { return BaseDataTypeEnum.INT64; } }

        public List<string> DataTypeStrLst
        {
            get { return new List<string>()
                             {BaseDataTypeEnum.INT64.ToString(),
                               IECBaseTypeEnum.LINT.ToString()}; }
        }

        /// <summary>
        /// Needs 8 bytes from startIndex and decodes with BitConverter.ToInt64 in the machine's
        /// byte order.
        /// </summary>
        public string ToStringVal(byte[] value, int startIndex)
        {
            if (value == null || (value.Length - startIndex) < 8)
            {
                throw new BaseDataTypesException(BaseDataTypesErrEnum.UnsupportValue);
            }
            var ret = BitConverter.ToInt64(value, startIndex);
            return ret.ToString();
        }

        /// <summary>
        /// Accepts the Int64 range and returns 8 bytes. Text such as "1.5" fails to parse and
        /// throws.
        /// </summary>
        public byte[] ToByteArrayVal(string value)
        {
            if (value == null)
            {
                throw new BaseDataTypesException(BaseDataTypesErrEnum.UnsupportValue);
            }
            long data;
            if (! long.TryParse(value, out data))
            {
                throw new BaseDataTypesException(BaseDataTypesErrEnum.UnsupportValue);
            }
            return BitConverter.GetBytes(data);
        }


        public int BitSize
        {
            get { return 64; }
        }
    }

    /// <summary>
    /// int8 数据类型
    /// </summary>
    internal class BaseDataTypeINT8 : IBaseDataType
    {
        public BaseDataTypeEnum DataType { get { return BaseDataTypeEnum.INT8; } }

        public List<string> DataTypeStrLst
        {
            get { return new List<string>()
                             {BaseDataTypeEnum.INT8.ToString(),
                                 IECBaseTypeEnum.SINT.ToString(),
                               }; }
        }

        /// <summary>
        /// Reinterprets one byte as signed: values above 127 have 256 subtracted, so byte 200 gives
        /// "-56" and byte 127 stays "127".
        /// </summary>
        public string ToStringVal(byte[] value, int startIndex)
        {
            if (value == null || (value.Length - startIndex) == 0)
            {
                throw new BaseDataTypesException(BaseDataTypesErrEnum.UnsupportValue);
            }
            var ret = Convert.ToSByte(value[startIndex] > 127 ? value[startIndex] - 256 : value[startIndex]);
            return ret.ToString();
        }

        /// <summary>
        /// The cast keeps the two's-complement bit pattern, so "-56" encodes as byte 200, the
        /// inverse of ToStringVal. "128" is outside sbyte range and fails to parse.
        /// </summary>
        public byte[] ToByteArrayVal(string value)
        {
            if (value == null)
            {
                throw new BaseDataTypesException(BaseDataTypesErrEnum.UnsupportValue);
            }
            sbyte data;
            if (!sbyte.TryParse(value, out data))
            {
                throw new BaseDataTypesException(BaseDataTypesErrEnum.UnsupportValue);
            }
            return new byte[] { (byte)data };
        }
        

        /// <summary>
        /// Eight bits gives an element width of 1 byte in the array decoder and a register count of
        /// 1 in Read.
        /// </summary>
        public int BitSize
        {
            get { return 8; }
        }
    }

    /// <summary>
    /// uint16 数据类型
    /// </summary>
    internal class BaseDataTypeUINT16 : IBaseDataType
    {
        public BaseDataTypeEnum DataType { get { return BaseDataTypeEnum.UINT16; } }

        public List<string> DataTypeStrLst
        {
            // Matches "UINT16", "UINT" and "WORD", so WORD values are handled as unsigned 16-bit
            // numbers.
            get { return new List<string>()
                             {BaseDataTypeEnum.UINT16.ToString(),
                                 IECBaseTypeEnum.UINT.ToString(),
                                 IECBaseTypeEnum.WORD.ToString()}; }
        }

        /// <summary>
        /// Needs 2 bytes. Bytes 0x40, 0x9C decode as 40000 on a little-endian machine, where INT16
        /// would give -25536 for the same bytes.
        /// </summary>
        public string ToStringVal(byte[] value, int startIndex)
        {
            if (value == null || (value.Length - startIndex) < 2)
            {
                throw new BaseDataTypesException(BaseDataTypesErrEnum.UnsupportValue);
            }
            var ret = BitConverter.ToUInt16(value, startIndex);
            return ret.ToString();
        }

        /// <summary>
        /// Accepts 0 to 65535. A negative number such as "-1" or a value such as "65536" throws
        /// UnsupportValue.
        /// </summary>
        public byte[] ToByteArrayVal(string value)
        {
            if (value == null)
            {
                throw new BaseDataTypesException(BaseDataTypesErrEnum.UnsupportValue);
            }
            UInt16 data;
            if (!UInt16.TryParse(value, out data))
            {
                throw new BaseDataTypesException(BaseDataTypesErrEnum.UnsupportValue);
            }
            return BitConverter.GetBytes((UInt16)data);
        }


        public int BitSize
        {
            get { return 16; }
        }
    }

    /// <summary>
    /// uint32 数据类型
    /// </summary>
    internal class BaseDataTypeUINT32 : IBaseDataType
    {
        public BaseDataTypeEnum DataType { get { return BaseDataTypeEnum.UINT32; } }

        public List<string> DataTypeStrLst
        {
            // Matches "UINT32", "UDINT" and "DWORD".
            get { return new List<string>()
                             {BaseDataTypeEnum.UINT32.ToString(),
                                 IECBaseTypeEnum.UDINT.ToString(),
                              IECBaseTypeEnum.DWORD.ToString()}; }
        }

        /// <summary>
        /// Needs 4 bytes from startIndex. Four 0xFF bytes decode as 4294967295 in either byte
        /// order.
        /// </summary>
        public string ToStringVal(byte[] value, int startIndex)
        {
            if (value == null || (value.Length - startIndex) < 4)
            {
                throw new BaseDataTypesException(BaseDataTypesErrEnum.UnsupportValue);
            }
            var ret = BitConverter.ToUInt32(value, startIndex);
            return ret.ToString();
        }

        public byte[] ToByteArrayVal(string value)
        {
            if (value == null)
            {
                throw new BaseDataTypesException(BaseDataTypesErrEnum.UnsupportValue);
            }
            UInt32 data;
            if (!UInt32.TryParse(value, out data))
            {
                throw new BaseDataTypesException(BaseDataTypesErrEnum.UnsupportValue);
            }
            return BitConverter.GetBytes((UInt32)data);
        }


        public int BitSize
        {
            get { return 32; }
        }
    }

    /// <summary>
    /// uint64 数据类型
    /// </summary>
    internal class BaseDataTypeUINT64 : IBaseDataType
    {
        public BaseDataTypeEnum DataType { get { return BaseDataTypeEnum.UINT64; } }

        public List<string> DataTypeStrLst
        {
            // Matches "UINT64", "ULINT" and "LWORD".
            get { return new List<string>()
                             {BaseDataTypeEnum.UINT64.ToString(),
                                 IECBaseTypeEnum.ULINT.ToString(),
                              IECBaseTypeEnum.LWORD.ToString()}; }
        }

        public string ToStringVal(byte[] value, int startIndex)
        {
            if (value == null || (value.Length - startIndex) < 8)
            {
                throw new BaseDataTypesException(BaseDataTypesErrEnum.UnsupportValue);
            }
            var ret = BitConverter.ToUInt64(value, startIndex);
            return ret.ToString();
        }

        /// <summary>
        /// Accepts 0 to 18446744073709551615 and returns 8 bytes. A negative number throws
        /// UnsupportValue.
        /// </summary>
        public byte[] ToByteArrayVal(string value)
        {
            if (value == null)
            {
                throw new BaseDataTypesException(BaseDataTypesErrEnum.UnsupportValue);
            }
            UInt64 data;
            if (!UInt64.TryParse(value, out data))
            {
                throw new BaseDataTypesException(BaseDataTypesErrEnum.UnsupportValue);
            }
            return BitConverter.GetBytes(data);
        }


        public int BitSize
        {
            get { return 64; }
        }
    }

    /// <summary>
    /// uint8 数据类型
    /// </summary>
    internal class BaseDataTypeUINT8 : IBaseDataType
    {
        public BaseDataTypeEnum DataType { get { return BaseDataTypeEnum.UINT8; } }

        public List<string> DataTypeStrLst
        {
            // Matches "UINT8", "USINT" and "BYTE".
            get { return new List<string>()
                             {BaseDataTypeEnum.UINT8.ToString(),
                                 IECBaseTypeEnum.USINT.ToString(),
                              IECBaseTypeEnum.BYTE.ToString()}; }
        }

        /// <summary>
        /// Reads one byte as its unsigned value, 0 to 255. Unlike INT8, no sign adjustment is
        /// applied, so byte 200 gives "200".
        /// </summary>
        public string ToStringVal(byte[] value, int startIndex)
        {
            if (value == null || (value.Length - startIndex) < 1)
            {
                throw new BaseDataTypesException(BaseDataTypesErrEnum.UnsupportValue);
            }
            var ret = Convert.ToByte(value[startIndex]);
            return ret.ToString();
        }

        /// <summary>
        /// Byte.TryParse accepts 0 to 255, so "256" and "-1" throw UnsupportValue.
        /// </summary>
        public byte[] ToByteArrayVal(string value)
        {
            if (value == null)
            {
                throw new BaseDataTypesException(BaseDataTypesErrEnum.UnsupportValue);
            }
            Byte data;
            if (!Byte.TryParse(value, out data))
            {
                throw new BaseDataTypesException(BaseDataTypesErrEnum.UnsupportValue);
            }
            return new byte[] { (byte)data };
        }

        public int BitSize
        {
            get { return 8; }
        }
    }
}
