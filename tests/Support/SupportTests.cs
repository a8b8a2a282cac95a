using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Newtonsoft.Json;
using Support.Common;
using Support.InstInfoNS;
using Support.KeyWordNS;
using Support.ModelVersionInfo;
using Support.POUInfoNS;
using Support.RegIniValNS;
using Xunit;

namespace Tests.Support
{
    public class SupportTests
    {
        public SupportTests()
        {
            // xUnit creates an instance per test, so the hooks are installed before every test.
            SupportHost.Install();
        }

        [Fact]
        public void IecValuesConvertBothWays()
        {
            Assert.True(IECBaseTypeConvert.ToByteVal("INT", "-2", ShowValStyleEnum.Decimal, out byte[] data));
            // -2 as a little-endian 16-bit two's complement value: low byte FE, then FF.
            Assert.Equal(new byte[] { 0xFE, 0xFF }, data);
            Assert.Equal("-2", IECBaseTypeConvert.ToStringVal("INT", data, 0, ShowValStyleEnum.Decimal));
            // Hex shows the raw bit pattern, not the sign.
            Assert.Equal("16#FFFE", IECBaseTypeConvert.ToStringVal("INT", data, 0, ShowValStyleEnum.Hex));
            Assert.Equal("2#1010", IECBaseTypeConvert.ToStringVal("USINT", new byte[] { 10 }, 0, ShowValStyleEnum.Bin));

            // Hex and binary text goes through the host's literal parser; underscores are dropped.
            Assert.True(IECBaseTypeConvert.ToByteVal("UINT", "16#12_34", ShowValStyleEnum.Hex, out data));
            // 0x1234 is stored low byte first.
            Assert.Equal(new byte[] { 0x34, 0x12 }, data);
            // 0x100 is 256, one past the USINT maximum of 255.
            Assert.False(IECBaseTypeConvert.ToByteVal("USINT", "16#100", ShowValStyleEnum.Hex, out data));
            // TRUE parses as a Bool constant, which an INT refuses.
            Assert.False(IECBaseTypeConvert.ToByteVal("INT", "TRUE", ShowValStyleEnum.Hex, out data));
            Assert.True(IECBaseTypeConvert.ToByteVal("DWORD", "16#FFFFFFFF", ShowValStyleEnum.Hex, out data));
            Assert.Equal("4294967295", IECBaseTypeConvert.ToStringVal("DWORD", data, 0, ShowValStyleEnum.Decimal));
            // A pointer type takes 4 bytes, so 70000, beyond the INT range, is accepted.
            Assert.True(IECBaseTypeConvert.ToByteVal("INT*", "70000", ShowValStyleEnum.Decimal, out data));
            Assert.Equal(4, data.Length);

            Assert.True(IECBaseTypeConvert.ToByteVal("REAL", "1.25", ShowValStyleEnum.Decimal, out data));
            Assert.Equal("1.25", IECBaseTypeConvert.ToStringVal("REAL", data, 0, ShowValStyleEnum.Decimal));
            // These digit settings are static. Resetting them to 0 in finally restores the
            // shortest form seen above for other tests.
            IECBaseTypeConvert.FloatDigits = 3;
            IECBaseTypeConvert.DoubleDigits = 1;
            try
            {
                Assert.Equal("1.250", IECBaseTypeConvert.ToStringVal("REAL", data, 0, ShowValStyleEnum.Decimal));
                Assert.Equal("2.5", IECBaseTypeConvert.ToStringVal("LREAL", BitConverter.GetBytes(2.5), 0, ShowValStyleEnum.Decimal));
            }
            finally
            {
                IECBaseTypeConvert.FloatDigits = 0;
                IECBaseTypeConvert.DoubleDigits = 0;
            }
            // BIT reads the byte at offset 1 (3), and any nonzero value shows as ON.
            Assert.Equal("ON", IECBaseTypeConvert.ToStringVal("BIT", new byte[] { 0, 3 }, 1, ShowValStyleEnum.Decimal));
        }

        [Fact]
        public void IecBadInputGivesPlaceholderOrRefusal()
        {
            // Offset 2 leaves only 2 of the 4 bytes a DINT needs.
            Assert.Equal("???", IECBaseTypeConvert.ToStringVal("DINT", new byte[4], 2, ShowValStyleEnum.Decimal));
            Assert.Equal("???", IECBaseTypeConvert.ToStringVal("INT", new byte[2], 2, ShowValStyleEnum.Decimal));
            Assert.Equal("???", IECBaseTypeConvert.ToStringVal("STRING", new byte[2], 0, ShowValStyleEnum.Decimal));
            Assert.Equal("???", IECBaseTypeConvert.ToStringVal("INT", null, 0, ShowValStyleEnum.Decimal));
            Assert.False(IECBaseTypeConvert.ToByteVal("SINT", "200", ShowValStyleEnum.Decimal, out byte[] data));
            // True means the value is acceptable: -32768 fits an INT, while 32768, an unknown type
            // and empty text do not.
            Assert.True(IECBaseTypeConvert.CheckValueIllegal("BIT", "1"));
            Assert.True(IECBaseTypeConvert.CheckValueIllegal("INT", "-32768"));
            Assert.False(IECBaseTypeConvert.CheckValueIllegal("INT", "32768"));
            Assert.False(IECBaseTypeConvert.CheckValueIllegal("FOO", "1"));
            Assert.False(IECBaseTypeConvert.CheckValueIllegal("INT", ""));
        }

        [Fact]
        public void KeyWordPoolFindsConflictsAndTheirSource()
        {
            KeyWordPool.InitFixedPart(new List<string> { "MOV" });
            KeyWordPool.UpdateUserPart(new List<string> { "MyVar" }, KeyWordPool.KeyWordSourceEnum.User_GlobalVar);
            // "while" and D100 conflict without being added, and lookups ignore case.
            Assert.True(KeyWordPool.IsConflict("while"));
            Assert.True(KeyWordPool.IsConflict("myvar"));
            Assert.True(KeyWordPool.IsConflict("D100"));
            Assert.False(KeyWordPool.IsConflict("Speed"));

            Assert.True(KeyWordPool.IsConflict("mov", out KeyWordPool.KeyWordSourceEnum source));
            Assert.Equal(KeyWordPool.KeyWordSourceEnum.XDPPro_LD_INST, source);
            Assert.True(KeyWordPool.IsConflict("M5", out string text));
            Assert.Equal(KeyWordPool.GetSourceErrString(KeyWordPool.KeyWordSourceEnum.XDPPro_Reg), text);
            // A name checked against its own source is not a conflict.
            Assert.False(KeyWordPool.IsConflict("MyVar", KeyWordPool.KeyWordSourceEnum.User_GlobalVar, out text));
            // Excluding the FB and FC sources still finds the global variable.
            Assert.True(KeyWordPool.IsConflict("MyVar", KeyWordPool.KeyWordSourceEnum.User_FB, KeyWordPool.KeyWordSourceEnum.User_FC, out source));
            Assert.Equal(KeyWordPool.KeyWordSourceEnum.User_GlobalVar, source);
            // The fixed part never holds user names.
            Assert.False(KeyWordPool.IsConflictFixPart("MyVar", out source));
            Assert.True(KeyWordPool.CheckIsSameRegName("HSC"));
            // The lookup ignores case and returns the stored spelling.
            Assert.True(KeyWordPool.TryGetExistKeyword("MYVAR", out string real));
            Assert.Equal("MyVar", real);
            // The BitReg source has no error text.
            Assert.Equal("", KeyWordPool.GetSourceErrString(KeyWordPool.KeyWordSourceEnum.XDPPro_BitReg));

            // KeyWordPool is static, so the user part is cleared to keep it from leaking into
            // other tests.
            KeyWordPool.ClearUserPart();
            Assert.False(KeyWordPool.IsConflict("MyVar"));
        }

        [Fact]
        public void TypeStringsAndRegisterMapsParse()
        {
            Assert.Equal(DataTypeKindEnum.Common, new DataTypeCacheStruct("INT").DataTypeKind);
            // Spaces inside the type string are dropped.
            var pointer = new DataTypeCacheStruct("INT *");
            Assert.Equal(DataTypeKindEnum.Pointer, pointer.DataTypeKind);
            Assert.Equal("INT*", pointer.ToTypeString());
            var array = new DataTypeCacheStruct("INT[007]");
            // Leading zeros in the length are dropped (007 gives 7).
            Assert.Equal(7, array.DataArrayLengthInfo.ArrayLength);
            Assert.Equal("INT[7]", array.ToTypeString());
            var named = new DataTypeCacheStruct("INT[N]");
            Assert.True(named.IsTrue);
            // N resolves through the host constant to 12. R is a REAL, and an unclosed bracket
            // also makes the type invalid.
            Assert.Equal(12, named.DataArrayLengthInfo.ArrayLength);
            Assert.False(new DataTypeCacheStruct("INT[R]").IsTrue);
            Assert.False(new DataTypeCacheStruct("INT[").IsTrue);

            var single = new DataMapCacheStruct("D100L");
            Assert.Equal(InternalRegTypeEnum.D, single.StartMapInfo.RegAreaType);
            Assert.Equal("D100L", single.ToMapString());
            var octal = new DataMapCacheStruct("X17");
            // X is numbered in octal: X17 is 15, and X18 is invalid because 8 is not an octal
            // digit.
            Assert.Equal(15, octal.StartMapInfo.RegAreaNumber);
            Assert.False(new DataMapCacheStruct("X18").IsTrue);
            Assert.False(new DataMapCacheStruct("Q1").IsTrue);
            // A blank map means the system area.
            Assert.True(new DataMapCacheStruct(" ").IsSysArea);
            var range = new DataMapCacheStruct("[D0,D9]");
            Assert.Equal(9, range.EndMapInfo.RegAreaNumber);
            Assert.Equal("[D0,D9]", range.ToMapString());

            // The name is type, then number, then the H/L suffix.
            Assert.Equal("HD12", new RegInfoStruct { Type = InternalRegTypeEnum.HD, Num = "12", LowHigh = "H" }.GetRegName());
        }

        [Fact]
        public void VariableAndPouInfoCompareCopyAndErrors()
        {
            var a = new VarBaseInfo { VarName = "Speed", VarType = "INT", VarMap = "D10" };
            // b = a copies the value, so changing b leaves a untouched. Compare is true when the
            // two differ.
            var b = a;
            Assert.False(a.Compare(b));
            b.IsConstant = true;
            Assert.True(a.Compare(b));
            b.IsKeep = true;
            b.IsConstant = false;
            // Only the Keep bit is left in VarProperty.
            Assert.Equal((uint)VarProperties.Keep, b.VarProperty);
            b = a;
            b.VarMap = "D11";
            Assert.True(a.IsMapDifferent(b));
            Assert.Equal("D10", a.GetRealMap(true));
            b.VarComment = new string('c', CommonUtility.CommentMaxLength + 5);
            // The comment is cut to the maximum length when assigned.
            Assert.Equal(CommonUtility.CommentMaxLength, b.VarComment.Length);
            Assert.True(CommonUtility.IsCommentOutOfRange(new string('c', CommonUtility.CommentMaxLength + 1)));

            var pou = new POUInfo { Name = "Main", ParamVars = new List<VarDataInfo> { new VarDataInfo { BaseInfo = a } } };
            pou.SetInternalEnable(true, "enable");
            // A second enable does not add "IEN" again. It stays first, and disabling removes it.
            pou.SetInternalEnable(true, "enable");
            Assert.Equal(2, pou.ParamVars.Count);
            Assert.Equal("IEN", pou.ParamVars[0].BaseInfo.VarName);
            POUInfo copy = pou.Copy();
            copy.ParamVars[1].BaseInfo.VarName = "Other";
            // Copy is deep: renaming a variable in the copy leaves the original.
            Assert.Equal("Speed", pou.ParamVars[1].BaseInfo.VarName);
            pou.SetInternalEnable(false, "");
            Assert.Equal("Speed", pou.ParamVars[0].BaseInfo.VarName);

            Assert.Equal("", pou.GetErrorString());
            pou.RCErrInfo.Add(new ErrInfoStruct { ErrField = ErrFieldEnum.ObjectName, ErrDescription = 0x10 });
            pou.ParamVars[0].RCErrInfo.Add(new ErrInfoStruct { ErrField = ErrFieldEnum.ObjectName, ErrDescription = 0x11 });
            Assert.True(pou.RC_NameIsError);
            // POU errors read "Name:E<hex>" and variable errors "Name.Var:E<hex>;". Each is
            // followed by a newline, then one more newline ends the text.
            Assert.Equal("Main:E10" + Environment.NewLine + "Main.Speed:E11;" + Environment.NewLine + Environment.NewLine, pou.GetErrorString());
            pou.ClearErrorInfo();
            // After clearing, the result is back to success.
            Assert.True(pou.RC_Result);

            var type = new TypeInfo("Axis", TypeKindEnum.Struct) { Members = new List<MemberInfoStruct> { new MemberInfoStruct { MemberName = "Pos", MemberType = "REAL" } } };
            type.TypeAttributes = new TypeAddtionalInfo();
            type.TypeAttributes.CommentInfos.Add(new CommentInfo { CompleteName = "Axis.Pos", Comment = "position" });
            TypeInfo typeCopy = type.Copy();
            typeCopy.Members[0].MemberName = "Vel";
            Assert.Equal("Pos", type.Members[0].MemberName);
            Assert.Equal("position", typeCopy.TypeAttributes.CommentInfos[0].Comment);
            typeCopy.TypeAttributes.CommentInfos[0].Comment = "speed";
            // Type copies are deep, comments included.
            Assert.Equal("position", type.TypeAttributes.CommentInfos[0].Comment);
        }

        [Fact]
        public void ParamNodeChainRoundTripsThroughJson()
        {
            var chain = new VarialbleNode
            {
                Type = ParamNodeTypeEnum.Variable,
                ParamName = "Speed",
                Next = new ConstantNode { Type = ParamNodeTypeEnum.Constant, Value = ulong.MaxValue, ParamType = "ULINT" }
            };
            string json = JsonConvert.SerializeObject(chain);
            // The ulong is written as a string, because ulong.MaxValue exceeds the Int64 range.
            Assert.Contains("\"Value\":\"18446744073709551615\"", json);

            // The converter picks the concrete node class for each link of the chain.
            ParamNodeInfo back = JsonConvert.DeserializeObject<ParamNodeInfo>(json, new ParamNodeInfoConverter());
            Assert.IsType<VarialbleNode>(back);
            Assert.Equal("Speed", back.ParamName);
            var constant = Assert.IsType<ConstantNode>(back.Next);
            Assert.Equal(ulong.MaxValue, constant.Value);
            Assert.Null(constant.Next);
        }

        [Fact]
        public void SignaturesAndTypesArePackedForTheNativeCompiler()
        {
            var helper = new FuncSignatureInfoHelper();
            var sig = new FuncSignatureInfo
            {
                FuncName = "FB1",
                POUType = POUType.FunctionBlock,
                ParamNum = 1,
                ParamInfoLst = new List<ParamSignatueInfo> { new ParamSignatueInfo { VarClassify = VarClassify.VAR_OUTPUT, ParamName = "Out", ParamType = "INT" } }
            };
            helper.ConvertFuncSignatureInfo(new List<FuncSignatureInfo> { sig });
            // ParamInfo points to unmanaged memory that Dispose frees, so it is read before
            // Dispose.
            var packed = (ParamSignatueInfo)Marshal.PtrToStructure(helper.Dll_FuncSignatureInfoList[0].ParamInfo, typeof(ParamSignatueInfo));
            Assert.Equal("Out", packed.ParamName);
            Assert.Equal("INT", packed.ParamType);
            Assert.Equal(VarClassify.VAR_OUTPUT, packed.VarClassify);
            helper.Dispose();

            var types = new TypeInfoHelper();
            types.ConvertTypeInfo(new List<TypeInfo>
            {
                new TypeInfo("Axis", TypeKindEnum.Struct) { Members = new List<MemberInfoStruct> { new MemberInfoStruct { MemberName = "Pos", MemberType = "REAL" } } },
                new TypeInfo("Empty", TypeKindEnum.Struct)
            });
            byte[] member = new byte[136];
            // Each packed member is read as 136 bytes, with the name at offset 0 and the type at
            // offset 68.
            Marshal.Copy(types.DLL_TypeInfoStructList[0].Members, member, 0, 136);
            Assert.Equal("Pos", System.Text.Encoding.UTF8.GetString(member, 0, 3));
            Assert.Equal("REAL", System.Text.Encoding.UTF8.GetString(member, 68, 4));
            // A type with no members gets a zero pointer.
            Assert.Equal(IntPtr.Zero, types.DLL_TypeInfoStructList[1].Members);
            types.Dispose();
            // Dispose frees the member block and zeroes the pointer.
            Assert.Equal(IntPtr.Zero, types.DLL_TypeInfoStructList[0].Members);
        }

        [Fact]
        public void RegisterInitialValuesKeepOverlapWhenTheRangeMoves()
        {
            var reg = new InitRegValStruct();
            reg.InitRegVal(100, 300, InternalRegTypeEnum.D);
            // Start 100 with 300 values covers D100 to D399.
            Assert.Equal("D399", reg.EndReg);
            for (int i = 0; i < 300; i++) reg.ValArr[i] = (short)(100 + i);
            // Moving to start 150 with 200 values keeps the overlap D150–D349: old index 50 (150)
            // becomes index 0, and index 199 holds 349.
            reg.InitRegValUpdate(150, 200, InternalRegTypeEnum.D, 100, 300);
            Assert.Equal(150, reg.ValArr[0]);
            Assert.Equal(349, reg.ValArr[199]);
        }

        [Fact]
        public void IdsOperandHelpAndNames()
        {
            var v0 = new ModelInfoID { DeviceId = 1, SerialId = 2, ModelId = 3 };
            var v1 = v0; v1.VersionId = 1;
            var v2 = v0; v2.VersionId = 2;
            // VersionId 0 and 1 compare equal, while 2 does not.
            Assert.True(v0 == v1);
            Assert.True(v0 != v2);
            Assert.True(new SerialNameID { DeviceId = 1, SerialId = 2 } == new SerialNameID { DeviceId = 1, SerialId = 2 });

            var operand = new Operand_InfoStruct
            {
                DataUnit = (byte)OperatorDataUnitEnum.Word,
                Object = new Object_InfoStruct { OperandType = new[] { OperandTypeEnum.整数16位, OperandTypeEnum.不支持 } }
            };
            string help = operand.GetAllowInfo();
            Assert.Contains("WordOperator", help);
            Assert.Contains("OperandType1", help);

            Assert.True(ParamDefine.IsVisible("Speed"));
            // Names starting with the system prefix are hidden.
            Assert.False(ParamDefine.IsVisible(ParamDefine.XJSystemDefinition + "a"));
            Assert.Contains(POUPrjFilesName.UserGVLFile_H, POUPrjFilesName.GetIncludeCode(POUPrjFilesName.UserGVLFile_H));
        }
    }
}
