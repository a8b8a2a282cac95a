/*
 * Holds the in-memory model of program units, user-defined types and variable declarations. It
 * also provides fixed names for generated C source files and a helper that copies type layouts
 * into unmanaged memory. A POUInfo keeps its parameters as VarDataInfo entries, and a TypeInfo
 * keeps its members as MemberInfoStruct entries; both are built on the VarBaseInfo and
 * POUMemberBaseInfo value structs. Each node stores its own rule-check result in RCErrInfo, and
 * the RC_Result, GetErrorString and ClearErrorInfo members walk parents and children to combine or
 * reset those results. Typed text such as variable types and mappings is parsed into cache fields
 * when assigned and rebuilt from them when read. TypeInfoHelper owns unmanaged buffers until it is
 * disposed.
 */
using Support.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Support.POUInfoNS
{
    /// <summary>
    /// 用户程序单元信息，程序单元存储类
    /// </summary>
    [Serializable]
    public class POUInfo
    {      
        public string Name;//名称

        /// <summary>
        /// Filled with default text by the constructor, so every new unit starts with version 1.0.0
        /// and empty author, comment and date.
        /// </summary>
        public POUExtendInfo ExtendInfo;//作者、版本、说明、添加内容
        /// <summary>
        /// 等同ParamVars的VarClassify 为 input output inout
        /// </summary>
        public List<VarDataInfo> ParamVars;//变量列表

        public int ID;//ID

        public string ResultCode;//生成代码

        public POUType Type;//类型

        public POULanguage Language;//语言

        /// <summary>
        /// Kept in step with the IEN entry at ParamVars[0] by SetInternalEnable; assigning this
        /// field directly changes the flag without adding or removing that parameter.
        /// </summary>
        public bool IsInternalEnable;
        [System.Xml.Serialization.XmlIgnore]
        public bool IsSysPOU = false;
        /// <summary>
        /// Not written to XML, so a unit loaded from XML starts with the enum's default state and
        /// only SetEncryptInfo moves it to Locked.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public LockStateEnum LockState;

        /// <summary>
        /// Update this through SetEncryptInfo rather than directly, so that LockState follows
        /// changes to encryption and password.
        /// </summary>
        public EncryptInfoStruct EncryptInfo;
        /// <summary>
        /// Marked NonSerialized and XmlIgnore, so it is never persisted; Copy rebuilds it
        /// explicitly for the clone.
        /// </summary>
        [NonSerialized][System.Xml.Serialization.XmlIgnore]
        public Dictionary<string, POUMemberExtendInfo> MemberCommentCache;
        public TypeAddtionalInfo TypeAttributes;


        /// <summary>
        /// The unit's own rule-check result; parameter results live on each VarDataInfo and are
        /// merged by RC_Result and GetErrorString.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public RuleCheckErrResult RCErrInfo = new RuleCheckErrResult();
        /// <summary>
        /// 默认构造函数
        /// </summary>
        public POUInfo()
        {
            // Each new unit gets empty author, comment and date strings and version "1.0.0".
            ExtendInfo.Author = "";
            ExtendInfo.Comment = "";
            ExtendInfo.DateTime = "";
            ExtendInfo.Version = "1.0.0";
        }
        /// <summary>
        /// A null RCErrInfo counts as passing and ends the check at once, so parameter errors are
        /// not looked at in that case. Otherwise the unit fails if its own result fails or if any
        /// parameter with a non-null RCErrInfo fails. Only each parameter's own RCErrInfo is read
        /// here, not its RC_Result, so errors held only in a parameter's children do not fail the
        /// unit.
        /// </summary>
        public bool RC_Result
        {
            get
            {
                if (RCErrInfo == null)
                {
                    return true;
                }
                if (!RCErrInfo.RC_Result)
                    return false;
                if (ParamVars == null || ParamVars.Count <= 0)
                {
                    return true;
                }
                foreach (var item in ParamVars)
                {
                    if (item.RCErrInfo != null && !item.RCErrInfo.RC_Result)
                        return false;
                }
                return true;
            }
        }
        /// <summary>
        /// True only when a result exists and it records an error against ErrFieldEnum.ObjectName;
        /// a null result gives false.
        /// </summary>
        public bool RC_NameIsError
        {
            get
            {
                if (RCErrInfo != null && RCErrInfo.ExistsError(ErrFieldEnum.ObjectName))
                    return true;

                return false;
            }
        }
        /// <summary>
        /// Returns an empty string when RC_Result passes. Otherwise it writes one line
        /// "Name:message" for the unit's own errors, then one line for each failing parameter that
        /// has non-empty error text.
        /// </summary>
        public string GetErrorString()
        {         
            if (!this.RC_Result)
            {
                StringBuilder sb = new StringBuilder();
                // RC_Result returns true when RCErrInfo is null, so reaching this branch means
                // RCErrInfo is non-null and can be used without a check.
                string resultStr = this.RCErrInfo.ToShowString();
                if (!string.IsNullOrEmpty(resultStr))
                {
                    sb.AppendLine(this.Name + ":" + resultStr);
                }

                // Only parameters whose own RCErrInfo fails are listed, and each one supplies its
                // text through DataInfo.GetErrorString, which also walks that parameter's
                // children.
                if (this.ParamVars != null && this.ParamVars.Count > 0)
                {
                    foreach (VarDataInfo item in this.ParamVars)
                    {
                        if (item.RCErrInfo != null && !item.RCErrInfo.RC_Result)
                        {
                            resultStr = item.GetErrorString();
                            if (!string.IsNullOrEmpty(resultStr))
                            {
                                sb.AppendLine(string.Format("{0}.{2}", this.Name, item.BaseInfo.VarName, resultStr));
                            }
                        }
                    }
                }
                return sb.ToString();

            }
            else
            {
                return "";
            }

        }
        /// <summary>
        /// 清除错误信息
        /// </summary>
        public void ClearErrorInfo()
        {
            if (RCErrInfo != null)
            {
                RCErrInfo.Clear();
            }
            if (this.ParamVars != null)
            {
                foreach (var item in this.ParamVars)
                {
                    if (item.RCErrInfo != null)
                    {
                        item.RCErrInfo.Clear(); ;
                    }
                }
            }
        }
        /// <summary>
        /// 复制，使用引用地址会导致修改值
        /// </summary>
        /// <returns></returns>
        public POUInfo Copy()
        {
            // The whole object graph is cloned first; the comment cache is then replaced
            // separately below.
            POUInfo info = Utility.DeepClone<POUInfo>(this);
            Dictionary<string, POUMemberExtendInfo> memCache = new Dictionary<string, POUMemberExtendInfo>();
            // When the source cache is null the clone keeps whatever DeepClone produced for that
            // field. Otherwise every entry is copied with DeepCopy, so editing the clone's member
            // comments leaves the original unchanged.
            if (this.MemberCommentCache != null)
            {
                foreach (var item in this.MemberCommentCache)
                {
                    memCache.Add(item.Key, item.Value.DeepCopy());
                }
                info.MemberCommentCache = memCache;
            }
            return info;
        }

        /// <summary>
        /// Asking for the current state does nothing. Turning the enable on inserts a BOOL
        /// VAR_INPUT named "IEN" with the given comment at index 0, creating the list if needed.
        /// Turning it off removes whatever is at index 0, which relies on the IEN entry still being
        /// first; VarComment is ignored when disabling. For example, parameters [A, B] become [IEN,
        /// A, B] when enabled and return to [A, B] when disabled.
        /// </summary>
        public void SetInternalEnable(bool isInternalEnable, string VarComment)
        {
            if (IsInternalEnable == isInternalEnable)
                return;
            if (!IsInternalEnable && isInternalEnable == true)//启用内置使能时添加使能输入
            {
                VarDataInfo varInfo = new VarDataInfo()
                {
                    BaseInfo = new VarBaseInfo()
                    {
                        VarClassify = VarClassify.VAR_INPUT,
                        VarName = "IEN",
                        VarType = IECBaseTypeEnum.BOOL.ToString(),
                        VarComment = VarComment
                    },
                };
                if (ParamVars == null)
                    ParamVars = new List<VarDataInfo> { };
                ParamVars.Insert(0, varInfo);
            }
            else if (IsInternalEnable && !isInternalEnable && ParamVars != null && ParamVars.Count > 0)
            {
                ParamVars.RemoveAt(0);
            }
            IsInternalEnable = isInternalEnable;
        }


        /// <summary>
        /// Only an unlocked unit changes lock state here. It becomes Locked when encryption is
        /// switched on from off, or when encryption stays on but the password changes. Turning
        /// encryption off, or keeping the same password, leaves LockState as it is. The new
        /// settings are stored in every case, including when the unit is already locked.
        /// </summary>
        public void SetEncryptInfo(EncryptInfoStruct enInfo)
        {
            if (LockState == LockStateEnum.Unlocked)
            {
                if (!EncryptInfo.IsEncrypt && enInfo.IsEncrypt == true)
                {
                    LockState = LockStateEnum.Locked;
                }
                else if (EncryptInfo.IsEncrypt && enInfo.IsEncrypt == true && EncryptInfo.Password != enInfo.Password)
                {
                    LockState = LockStateEnum.Locked;
                }
            }
            EncryptInfo = enInfo;
        }
    }


    /// <summary>
    /// Serializable pair of a unit description and a separate byte payload, carried together as one
    /// object.
    /// </summary>
    [Serializable]
    public class CommonPOUInfo
    {
        public POUInfo CommonInfoData;
        public byte[] CommonLadData;
    }
    /// <summary>
    /// Serializable pair of two byte arrays; nothing in this class says how they are encoded.
    /// </summary>
    [Serializable]
    public class EncryptPOUInfo
    {
        public byte[] EncryptInfoData;
        public byte[] EncryptLadData;
    }
    /// <summary>
    /// 支持嵌套
    /// </summary>
    [Serializable]
    public class POUMemberExtendInfo : IQueryMember
    {
        public POUMemberBaseInfo BaseInfo;
        public List<POUMemberExtendInfo> Childs;
        public POUMemberExtendInfo()
        {
            // Childs starts as an empty list, so DeepCopy can iterate it without a null check on
            // objects built here.
            Childs = new List<POUMemberExtendInfo>();
        }
        /// <summary>
        /// BaseInfo is a struct, so assigning it copies its fields, and each child is copied
        /// recursively; the resulting tree shares no nodes with the source.
        /// </summary>
        public POUMemberExtendInfo DeepCopy()
        {
            POUMemberExtendInfo info = new POUMemberExtendInfo();
            info.BaseInfo = this.BaseInfo;
            foreach (var item in Childs)
            {
                info.Childs.Add(item.DeepCopy());
            }
            return info;
        }
        #region IQueryMember 成员

        [System.Xml.Serialization.XmlIgnore]
        public string Comment
        {
            // Reads and writes pass straight to BaseInfo, and setting the value goes through the
            // comment-length check in POUMemberBaseInfo.VarComment.
            get
            {
                return BaseInfo.VarComment;
            }
            set
            {
                BaseInfo.VarComment = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public int MemberCount
        {
            get
            {
                if (Childs == null)
                    return 0;
                return Childs.Count;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public string Name
        {
            get
            {
                return BaseInfo.VarName;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public DataTypeKindEnum DataTypeKind
        {
            get
            {
                // Taken from the parsed type cache rather than from the type text.
                return BaseInfo.VarTypeCache.DataTypeKind;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public string TypeName
        {
            get
            {
                return BaseInfo.VarType;
            }
        }
        /// <summary>
        /// Returns null, not an empty list, when Childs is null; MemberCount gives 0 in the same
        /// case.
        /// </summary>
        public List<IQueryMember> GetMembers()
        {
            if (Childs == null)
                return null;
            return Childs.ConvertAll(x => x as IQueryMember);
        }

        #endregion
    }

    /// <summary>
    /// Value type, so every assignment copies its name, comment and type cache; no reference is
    /// shared between copies.
    /// </summary>
    public struct POUMemberBaseInfo
    {
        public string VarName;
        string _varComment;
        public string VarComment
        {
            get
            {
                return _varComment;
            }
            set
            {
                // Every assignment passes through CommonUtility.CheckCommentLength before it is
                // stored.
                _varComment = CommonUtility.CheckCommentLength(value);
            }
        }
        /// <summary>
        /// No type text is stored: the setter parses the value into VarTypeCache and the getter
        /// rebuilds the text from that cache on each read.
        /// </summary>
        public string VarType
        {
            get
            {
                return VarTypeCache.ToTypeString();
            }
            set
            {
                ParseType.Parse(value, out VarTypeCache);
            }
        }
        public DataTypeCacheStruct VarTypeCache;

        /// <summary>
        /// Copies the parsed type cache directly, so the type text is not parsed again. The comment
        /// is re-assigned through the VarComment property, so its length check runs once more.
        /// </summary>
        public void SetValue(VarBaseInfo baseInfo)
        {
            this.VarName = baseInfo.VarName;
            this.VarComment = baseInfo.VarComment;
            this.VarTypeCache = baseInfo.VarTypeCache;
        }
    }

    /// <summary>
    /// POU工程文件命名
    /// </summary>
    public class POUPrjFilesName
    {
        /// <summary>
        /// Each property returns a fixed file name used for generated code; GetIncludeCode and
        /// GetFileMacro turn such a name into an include line or a macro name.
        /// </summary>
        public static string XSYS_Typedef_H
        {
            get
            {
                return "__XSYS_Typedef.h";
            }
        }
        public static string XSYS_Define_H
        {
            get
            {
                return "__XSYS_Define.h";
            }
        }
        public static string XSYS_Declare_H
        {
            get
            {
                return "__XSYS_Declare.h";
            }
        }
        public static string XSYS_BIT_H
        {
            get
            {
                return "__XSYS_BIT.h";
            }
        }

        /// <summary>
        /// iec_type.h
        /// </summary>
        public static string IECTypeFile_H
        {
            get
            {
                return "iec_type.h";
            }
        }
        /// <summary>
        /// __user_type.h
        /// </summary>
        public static string UserTypeFile_H
        {
            get
            {
                return "__user_type.h";
            }
        }
        public static string MotionControlTypeFile_H
        {
            get
            {
                return "motion_control_type.h";
            }
        }
        /// <summary>
        /// __user_gvl.h
        /// </summary>
        public static string UserGVLFile_H
        {
            get
            {
                return "__user_gvl.h";
            }
        }
        /// <summary>
        /// __user_gvl.c
        /// </summary>
        public static string UserGVLFile_C
        {
            get
            {
                return "__user_gvl.c";
            }
        }
        /// <summary>
        /// __user_pous.h
        /// </summary>
        public static string UserPOUFile_H
        {
            get
            {
                return "__user_pous.h";
            }
        }
        /// <summary>
        /// __user_cfunc.h
        /// </summary>
        public static string UserCFile_H
        {
            get
            {
                return "__user_cfunc.h";
            }
        }
        /// <summary>
        /// funcbnew.h
        /// </summary>
        public static string FUNCBNEW_H
        {
            get
            {
                return "funcbnew.h";
            }
        }
        /// <summary>
        /// classicalInst.h
        /// </summary>
        public static string ClassicalInstFile_H
        {
            get
            {
                return "classicalInst.h";
            }
        }

        public static string SysInitFile_C
        {
            get { return "__sys_init.c"; }
        }
        public static string SysInitFile_H
        {
            get { return "__sys_init.h"; }
        }
        /// <summary>
        /// 获取代码 "#include \"__user_gvl.h\"" 格式
        /// </summary>
        /// <param name="fileName">__user_gvl.h</param>
        /// <returns></returns>
        public static string GetIncludeCode(string fileName)
        {
            // For example, "__user_gvl.h" becomes the line #include "__user_gvl.h", with the name
            // placed inside double quotes.
            return string.Format("#include \"{0}\"", fileName);
        }
        /// <summary>
        /// 获取文件对应的宏定义，XXX.h .c文件相同
        /// XXX_H XXX_C
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static string GetFileMacro(string fileName)
        {
            // Upper-cases the name and replaces each dot with an underscore. For example,
            // "__user_gvl.h" gives "__USER_GVL_H" and "__user_gvl.c" gives "__USER_GVL_C", so a
            // header and a source file with the same stem get different macros.
            string macro = fileName.ToUpper();
            macro = macro.Replace('.', '_');
            return macro;
        }

    }
    /// <summary>
    /// 包含内存目录，为对应的我们结构体封装
    /// 在使用时注意释放非托管的堆空间
    /// </summary>
    public class TypeInfoHelper : IDisposable
    {
        /// <summary>
        /// Set after the first Dispose so that the unmanaged blocks are freed only once, even if
        /// the finalizer runs later.
        /// </summary>
        private bool disposed = false;
        /// <summary>
        /// Frees any buffers from an earlier call, then resizes DLL_TypeInfoStructList to one entry
        /// per input type. A type with no members gets IntPtr.Zero. Otherwise an unmanaged block is
        /// allocated and each member's name and type are written into it as fixed 68-byte fields.
        /// The caller owns the blocks until this object is disposed or this method runs again.
        /// </summary>
        public void ConvertTypeInfo(List<TypeInfo> typeInfo)
        {
            FreeHGBeforeEdit();
            Array.Resize(ref this.DLL_TypeInfoStructList, typeInfo.Count);
            for (int i = 0; i < typeInfo.Count; i++)
            {
                Dll_TypeInfoStruct infoTemp = new Dll_TypeInfoStruct();
                infoTemp.TypeKind = typeInfo[i].TypeKind;
                infoTemp.ParamType = typeInfo[i].TypeName;
                // The count is cast to ushort; in an unchecked context a list longer than 65535
                // wraps, for example 65536 becomes 0, and only the wrapped number of members is
                // written.
                infoTemp.MenmberNum = typeInfo[i].Members == null ? (ushort)0 : (ushort)typeInfo[i].Members.Count;

                if (infoTemp.MenmberNum == 0)
                {
                    infoTemp.Members = IntPtr.Zero;
                }
                else
                {
                    // The allocation size is the member count times the marshaled size of
                    // Dll_MemberInfoStruct.
                    infoTemp.Members = System.Runtime.InteropServices.Marshal.AllocHGlobal(infoTemp.MenmberNum * System.Runtime.InteropServices.Marshal.SizeOf(typeof(Dll_MemberInfoStruct)));
                }
                System.IO.MemoryStream mems = new System.IO.MemoryStream();

                for (int j = 0; j < infoTemp.MenmberNum; j++)
                {
                    byte[] temArrTemp = Encoding.UTF8.GetBytes(typeInfo[i].Members[j].MemberName);
                    // Array.Resize pads a shorter UTF-8 name with zero bytes or cuts a longer one
                    // to 68 bytes, so every field is exactly 68 bytes and a name of 68 bytes or
                    // more has no terminating zero. For example, a 5-byte name is followed by 63
                    // zero bytes, and three members write 3 × 136 = 408 bytes in total.
                    Array.Resize(ref temArrTemp, 68);
                    mems.Write(temArrTemp, 0, 68);

                    temArrTemp = Encoding.UTF8.GetBytes(typeInfo[i].Members[j].MemberType);
                    Array.Resize(ref temArrTemp, 68);
                    mems.Write(temArrTemp, 0, 68);
                }
                if (infoTemp.MenmberNum != 0)
                {
                    // Copies the packed name and type bytes into the block allocated above; it is
                    // skipped for member-less types, whose pointer stays IntPtr.Zero.
                    System.Runtime.InteropServices.Marshal.Copy(mems.ToArray(), 0, infoTemp.Members, (int)mems.Length);
                }
                DLL_TypeInfoStructList[i] = infoTemp;
            }
        }

        /// <summary>
        /// Frees the unmanaged blocks and removes this object from finalization, so the memory is
        /// released only once.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Runs only when Dispose was not called, and frees the same unmanaged blocks.
        /// </summary>
        ~TypeInfoHelper()
        {
            Dispose(false);
        }

        /// <summary>
        /// Frees each entry's Members block and then zeroes every entry, so no pointer to freed
        /// memory is left in the array. Entries holding IntPtr.Zero pass that value to FreeHGlobal,
        /// which does nothing for it.
        /// </summary>
        private void FreeHGBeforeEdit()
        {
            if (DLL_TypeInfoStructList != null && DLL_TypeInfoStructList.Length > 0)
            {
                for (int i = 0; i < DLL_TypeInfoStructList.Length; i++)
                {
                    System.Runtime.InteropServices.Marshal.FreeHGlobal(DLL_TypeInfoStructList[i].Members);
                    DLL_TypeInfoStructList[i].Members = IntPtr.Zero;
                }
            }

            Array.Clear(DLL_TypeInfoStructList, 0, DLL_TypeInfoStructList.Length);
        }
        // Dispose(bool disposing) executes in two distinct scenarios.
        // If disposing equals true, the method has been called directly
        // or indirectly by a user's code. Managed and unmanaged resources
        // can be disposed.
        // If disposing equals false, the method has been called by the
        // runtime from inside the finalizer and you should not reference
        // other objects. Only unmanaged resources can be disposed.
        protected virtual void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!this.disposed)
            {
                // Managed and unmanaged paths both free the unmanaged blocks.
                FreeHGBeforeEdit();

                // Note disposing has been done.
                disposed = true;

            }
        }


        /// <summary>
        /// Starts as an empty array, so the first ConvertTypeInfo or Dispose has nothing to free.
        /// </summary>
        public Dll_TypeInfoStruct[] DLL_TypeInfoStructList = new Dll_TypeInfoStruct[] { };
    }
    /// <summary>
    /// 结构体成员：name+type
    /// </summary>
    [Serializable]
    public class MemberInfoStruct : IQueryMember, ISelfDeepCopy<MemberInfoStruct>
    {
        public string MemberName;
        [System.Xml.Serialization.XmlIgnore]
        public MemberVisiableEnum MemberVisiable;

        /// <summary>
        /// Written only through MemberComment, so every value passes the comment-length check.
        /// </summary>
        string _memberComment;

        /// <summary>
        /// Like the other type properties, the text is parsed into MemberTypeCache on write and
        /// rebuilt from it on read.
        /// </summary>
        public string MemberType
        {
            get
            {
                return MemberTypeCache.ToTypeString();
            }
            set
            {
                ParseType.Parse(value, out MemberTypeCache);
            }
        }
        public string MemberComment
        {
            get
            {
                return _memberComment;
            }
            set
            {
                _memberComment = CommonUtility.CheckCommentLength(value);
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        public DataTypeCacheStruct MemberTypeCache;
        [System.Xml.Serialization.XmlIgnore]
        public int MemberAddr = 0;
        [System.Xml.Serialization.XmlIgnore]
        public List<MemberInfoStruct> ChildInfos;
        [System.Xml.Serialization.XmlIgnore]
        public RuleCheckErrResult RCErrInfo = new RuleCheckErrResult();

        /// <summary>
        /// Copies the parsed type cache directly instead of re-parsing the type text. The error
        /// result is deep-copied when present, and each child is copied recursively when ChildInfos
        /// is non-null; a null ChildInfos stays null in the copy.
        /// </summary>
        public MemberInfoStruct Copy()
        {
            MemberInfoStruct info = new MemberInfoStruct();
            info.MemberName = this.MemberName;
            info.MemberVisiable = this.MemberVisiable;
            info.MemberComment = this.MemberComment;
            info.MemberTypeCache = this.MemberTypeCache;
            info.MemberAddr = this.MemberAddr;
            if(this.RCErrInfo!=null)
            info.RCErrInfo = this.RCErrInfo.DeepCopy();
            if (ChildInfos != null)
            {
                info.ChildInfos = new List<MemberInfoStruct>();
                foreach (var item in ChildInfos)
                {
                    info.ChildInfos.Add(item.Copy());
                }
            }
            return info;
        }

        #region IQueryMember 成员
        List<IQueryMember> GetMembers()
        {
            if (this.ChildInfos == null)
                return null;

            return ChildInfos.ConvertAll(x => x as IQueryMember);
        }
        [System.Xml.Serialization.XmlIgnore]
        string IQueryMember.Comment
        {
            get
            {
                return MemberComment;

            }
            set
            {
                MemberComment = value;
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        int IQueryMember.MemberCount
        {
            get
            {
                if (this.ChildInfos == null)
                {
                    return 0;
                }
                return this.ChildInfos.Count;
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        string IQueryMember.Name
        {
            get
            {
                return this.MemberName;
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        DataTypeKindEnum IQueryMember.DataTypeKind
        {
            get
            {
                return this.MemberTypeCache.DataTypeKind;
            }
        }
        /// <summary>
        /// Returns the cache's DataTypeName rather than the full type text that MemberType would
        /// give.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        string IQueryMember.TypeName
        {
            get
            {
                return this.MemberTypeCache.DataTypeName;
            }
        }

        /// <summary>
        /// Returns null rather than an empty list when ChildInfos is null, matching a MemberCount
        /// of 0.
        /// </summary>
        List<IQueryMember> IQueryMember.GetMembers()
        {
            if (this.ChildInfos == null)
                return null;
            return ChildInfos.ConvertAll(x => x as IQueryMember);
        }

        #endregion
    }
    /// <summary>
    /// 自定义类型,完成结构体
    /// </summary>
    [Serializable]
    public class TypeInfo : ISelfDeepCopy<TypeInfo>
    {
        public string TypeName;
        public TypeKindEnum TypeKind;
        string _typeComment;
        public string TypeDefaultValue;
        [System.Xml.Serialization.XmlIgnore]
        public int TypeMAXWidth = 0;
        /// <summary>
        /// Not written to XML and copied as-is by Copy.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public int TypeOccSpace = 0;
        [System.Xml.Serialization.XmlIgnore]
        public bool IsSysPOU = false;
        public List<MemberInfoStruct> Members;
        public TypeAddtionalInfo TypeAttributes;

        public string TypeComment
        {
            get
            {
                return _typeComment;
            }
            set
            {
                _typeComment = CommonUtility.CheckCommentLength(value);
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        public RuleCheckErrResult RCErrInfo = new RuleCheckErrResult();
        /// <summary>
        /// 结构持久化需要此构造函数
        /// </summary>
        public TypeInfo() { }
        /// <summary>
        /// Only Struct and FB kinds get an empty member list here; any other kind leaves Members
        /// null, which Copy, RC_Result and GetErrorString all allow for.
        /// </summary>
        public TypeInfo(string name, TypeKindEnum kind)
        {
            TypeName = name;
            TypeKind = kind;
            if (kind == TypeKindEnum.Struct || kind == TypeKindEnum.FB)
            {
                Members = new List<MemberInfoStruct>();
            }
        }

        /// <summary>
        /// Builds a new instance field by field, copying each member with MemberInfoStruct.Copy.
        /// Comment entries are rebuilt as new CommentInfo objects, so the copy shares no member or
        /// comment objects with the source.
        /// </summary>
        public TypeInfo Copy()
        {
            TypeInfo info = new TypeInfo();
            info.TypeName = TypeName;
            info.TypeKind = TypeKind;
            info.TypeComment = TypeComment;
            info.TypeDefaultValue = TypeDefaultValue;
            info.TypeMAXWidth = TypeMAXWidth;
            info.TypeOccSpace = TypeOccSpace;
            info.IsSysPOU = this.IsSysPOU;
            if (Members != null)
            {
                info.Members = new List<MemberInfoStruct>();
                for (int i = 0; i < Members.Count; i++)
                {
                    info.Members.Add(Members[i].Copy());
                }
            }
            if (TypeAttributes != null)
            {
                info.TypeAttributes = new TypeAddtionalInfo();
                // The null-conditional operator keeps a null comment list null in the copy instead
                // of failing.
                info.TypeAttributes.CommentInfos = TypeAttributes.CommentInfos?.Select(c => new CommentInfo { CompleteName = c.CompleteName, Comment = c.Comment }).ToList();
            }
            info.RCErrInfo = this.RCErrInfo.DeepCopy();
            return info;
        }
        /// <summary>
        /// A null result passes at once without checking members. Otherwise the type fails if its
        /// own result fails or if any member with a non-null result fails.
        /// </summary>
        public bool RC_Result
        {
            get
            {
                if (RCErrInfo == null)
                {
                    return true;
                }
                if (!RCErrInfo.RC_Result)
                    return false;
                if (this.Members == null || this.Members.Count <= 0)
                {
                    return true;
                }
                foreach (var item in this.Members)
                {
                    if (item.RCErrInfo != null && !item.RCErrInfo.RC_Result)
                        return false;
                }
                return true;
            }
        }
        public bool RC_NameIsError
        {
            get
            {
                if (RCErrInfo != null && RCErrInfo.ExistsError(ErrFieldEnum.ObjectName))
                    return true;

                return false;
            }
        }
        /// <summary>
        /// Returns an empty string when RC_Result passes. Otherwise it writes "TypeName:message"
        /// for the type's own errors and "TypeName.MemberName:message" for each failing member with
        /// non-empty text.
        /// </summary>
        public string GetErrorString()
        {         
            if (!this.RC_Result)
            {
                StringBuilder sb = new StringBuilder();
                string resultStr = this.RCErrInfo.ToShowString();
                if (!string.IsNullOrEmpty(resultStr))
                {
                    sb.AppendLine(this.TypeName + ":" + resultStr);
                }

                if (this.Members != null && this.Members.Count > 0)
                {
                    foreach (MemberInfoStruct item in this.Members)
                    {
                        if (item.RCErrInfo != null && !item.RCErrInfo.RC_Result)
                        {
                            resultStr = item.RCErrInfo.ToShowString();
                            if (!string.IsNullOrEmpty(resultStr))
                            {
                                sb.AppendLine(string.Format("{0}.{1}:{2}", this.TypeName, item.MemberName, resultStr));
                            }
                        }
                    }
                }
                return sb.ToString();

            }
            else
            {
                return "";
            }

        }
        /// <summary>
        /// 清除错误信息
        /// </summary>
        public void ClearErrorInfo()
        {
            if (RCErrInfo != null)
            {
                RCErrInfo.Clear();
            }
            if (this.Members != null)
            {
                foreach (var item in this.Members)
                {
                    if (item.RCErrInfo != null)
                    {
                        item.RCErrInfo.Clear(); ;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 自定义类型集合
    /// </summary>
    public class TypeInfos : List<TypeInfo>, ISelfDeepCopy<TypeInfos>
    {
        /// <summary>
        /// Copies each element with TypeInfo.Copy, so the new list shares no TypeInfo objects with
        /// the old one.
        /// </summary>
        public TypeInfos Copy()
        {
            TypeInfos infos = new TypeInfos();
            foreach (var item in this)
            {
                infos.Add(item.Copy());
            }
            return infos;
        }
    }

    [Serializable]
    public class TypeAddtionalInfo
    {
        public List<CommentInfo> CommentInfos;
        /// <summary>
        /// The list always starts empty, but it can still be null after deserialization or an
        /// explicit assignment.
        /// </summary>
        public TypeAddtionalInfo()
        {
            CommentInfos = new List<CommentInfo>();
        }
    }
    [Serializable]
    public class CommentInfo
    {
        public string CompleteName;
        public string Comment;
    }
    /// <summary>
    /// POU,GVL 变量信息
    /// </summary>
    [Serializable]
    public struct VarBaseInfo
    {
        /// <summary>
        /// 变量名称
        /// </summary>
        public string VarName;
        /// <summary>
        /// 变量用途分类
        /// </summary>
        public VarClassify VarClassify;
        /// <summary>
        /// 变量初始化值
        /// </summary>
        public string VarValue;
        /// <summary>
        /// 是否设置为全局可见
        /// </summary>
        public bool NetworkPublicity;      
        /// <summary>
        /// Written only through VarComment, so every stored comment has passed the length check.
        /// </summary>
        string _varComment;
        /// <summary>
        /// 变量注释
        /// </summary>
        public string VarComment
        {
            get
            {
                return _varComment;
            }
            set
            {
                _varComment = CommonUtility.CheckCommentLength(value);
            }
        }
        /// <summary>
        /// XP2的参数信息中，Const对应的值
        /// </summary>
        public uint VarProperty;
        /// <summary>
        /// 是否是系统变量
        /// 用户移除时判断
        /// </summary>
        public bool IsSysVar;

        /// <summary>
        /// 变量类型(完整)，用作存储，包含ARRAY，STRUCT，
        /// STRING变量类型
        /// 当声明的变量还是数组、结构等，显示成注释中的类型，但是对应到生产代码中不能放入原始数据类型
        /// </summary>
        public string VarType
        {
            // The type text is not stored; the getter rebuilds it from VarTypeCache and the setter
            // parses into that cache.
            get
            {
                return VarTypeCache.ToTypeString();
            }
            set
            {
                ParseType.Parse(value, out VarTypeCache);
            }
        }
        /// <summary>
        /// 变量映射地址（为全地址Q100.01）。仅编程设备存储和显示用，映射地址效验使用字符串完整类型
        /// </summary>
        public string VarMap
        {
            // Stored the same way as VarType: assigning parses into VarMapCache and reading
            // formats the text from it.
            get
            {
                return VarMapCache.ToMapString();
            }
            set
            {
                ParseMap.Parse(value, out VarMapCache);
            }
        }
        bool _isForbid;
        /// <summary>
        /// 是否属性为禁用变量
        /// 注意，变量声明为禁用后将不会分配地址。
        /// </summary>
        public bool IsForbid
        {
            get
            {
                return _isForbid;
            }
            set
            {
                _isForbid = value;
            }
        }
        //变量属性取决于变量分类，声明中描述的类型只可能是名称引用或者直接的基本类型
        //变量类型(分析类型)，默认为Invalid_Type，变量必须声明类型，否则分析出错
        [System.Xml.Serialization.XmlIgnore]
        public DataTypeCacheStruct VarTypeCache;
        /// <summary>
        /// 映射缓存
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public DataMapCacheStruct VarMapCache;
        /// <summary>
        /// 初始化计算的值
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string VarValueCache;
        [System.Xml.Serialization.XmlIgnore]
        public bool IsConstant//是否是常量
        {
            get
            {
                // VarProperty is a bit set; this flag is set only when its Constant bit is set,
                // and the setter changes that bit alone, leaving any other bits as they are.
                return ((VarProperty & (uint)VarProperties.Constant) == (uint)VarProperties.Constant);
            }
            set
            {
                if (value)
                {
                    VarProperty |= (uint)VarProperties.Constant;
                }
                else
                {
                    VarProperty &= ~(uint)VarProperties.Constant;
                }
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        public bool IsKeep//是否启用掉电保持
        {
            get
            {
                // Uses the Keep bit of VarProperty in the same way, so IsConstant and IsKeep can
                // be set independently.
                return ((VarProperty & (uint)VarProperties.Keep) == (uint)VarProperties.Keep);
            }
            set
            {
                if (value)
                {
                    VarProperty |= (uint)VarProperties.Keep;
                }
                else
                {
                    VarProperty &= ~(uint)VarProperties.Keep;
                }
            }
        }
        /// <summary>
        /// Returns true when the two declarations differ in any field checked here. Mapping is
        /// compared first: a change in validity or area kind counts as a difference, then either
        /// the system-virtual or the normal start and end range is compared, depending on
        /// IsSysArea. After that, name, classify, type text, comment, constant and keep flags are
        /// compared. VarValue, NetworkPublicity and IsForbid are not checked.
        /// </summary>
        public bool Compare(VarBaseInfo info)
        {
            if (this.VarMapCache.IsTrue != info.VarMapCache.IsTrue)
                return true;
            if (this.VarMapCache.IsSysArea != info.VarMapCache.IsSysArea)
                return true;
            if (this.VarMapCache.IsSysArea)
            {
                if (this.VarMapCache.SysVirtualStartMapInfo.Compare(info.VarMapCache.SysVirtualStartMapInfo)
                || this.VarMapCache.SysVirtualEndMapInfo.Compare(info.VarMapCache.SysVirtualEndMapInfo))
                    return true;
            }
            else
            {
                if (this.VarMapCache.StartMapInfo.Compare(info.VarMapCache.StartMapInfo)
                || this.VarMapCache.EndMapInfo.Compare(info.VarMapCache.EndMapInfo))
                    return true;
            }

            if (this.VarName != info.VarName ||
                this.VarClassify != info.VarClassify ||
                this.VarType != info.VarType ||
                this.VarComment != info.VarComment ||
                this.IsConstant != info.IsConstant ||
                this.IsKeep != info.IsKeep)
                return true;

            return false;
        }

        /// <summary>
        /// True only when the two declarations agree on mapping validity, area kind, name,
        /// classify, type, comment and the constant and keep flags, and differ only in the start or
        /// end of the mapped range. A difference in any of those other fields returns false, even
        /// though the mapping may also differ.
        /// </summary>
        public bool IsMapDifferent(VarBaseInfo info)
        {
            if (this.VarMapCache.IsTrue != info.VarMapCache.IsTrue)
                return false;
            if (this.VarMapCache.IsSysArea != info.VarMapCache.IsSysArea)
                return false;

            if (this.VarName != info.VarName ||
                this.VarClassify != info.VarClassify ||
                this.VarType != info.VarType ||
                this.VarComment != info.VarComment ||
                this.IsConstant != info.IsConstant ||
                this.IsKeep != info.IsKeep)
                return false;
            if (this.VarMapCache.IsSysArea)
            {
                if (this.VarMapCache.SysVirtualStartMapInfo.Compare(info.VarMapCache.SysVirtualStartMapInfo)
                || this.VarMapCache.SysVirtualEndMapInfo.Compare(info.VarMapCache.SysVirtualEndMapInfo))
                {
                    return true;
                }
            }
            else
            {
                if (this.VarMapCache.StartMapInfo.Compare(info.VarMapCache.StartMapInfo)
                || this.VarMapCache.EndMapInfo.Compare(info.VarMapCache.EndMapInfo))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// An invalid mapping returns its original text. A system-area mapping returns "" for a
        /// constant, otherwise the formatted virtual map string or just the virtual start address.
        /// A normal mapping returns the full formatted map string or just the start address,
        /// depending on needFormatMap.
        /// </summary>
        public string GetRealMap(bool needFormatMap)
        {
            if (!VarMapCache.IsTrue)
            {
                return VarMapCache.OriginalString;
            }

            if (VarMapCache.IsSysArea)
            {
                if (IsConstant)
                {
                    return "";
                }
                if (needFormatMap)
                    return VarMapCache.GetSysVirtualMapString();
                else
                    return VarMapCache.SysVirtualStartMapInfo.ToMapString();
            }
            else
            {
                if (needFormatMap)
                {
                    return VarMapCache.ToMapString();
                }
                else
                {
                    return VarMapCache.StartMapInfo.ToMapString();
                }
            }
        }
    }
    /// <summary>
    /// 变量声明语句，变量信息存储
    /// 程序单元中，变量形参继承类，变量可以是数组、结构、字符串
    /// GVL和数据类型中可以声明的变量这是单元类型的数据信息
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlInclude(typeof(VarDataInfo))]
    [System.Xml.Serialization.XmlInclude(typeof(VarChildDataInfo))]
    public abstract class DataInfo : IQueryMember
    {
        /// <summary>
        /// Value type, so assigning it to another DataInfo copies all declaration fields and
        /// caches.
        /// </summary>
        public VarBaseInfo BaseInfo;
        public List<DataInfo> Childs;
        [System.Xml.Serialization.XmlIgnore]
        public RuleCheckErrResult RCErrInfo;
        public abstract DataInfo Copy();
        public abstract DataInfo DeepCopy();
        public DataInfo()
        {
            RCErrInfo = new RuleCheckErrResult();
        }
        /// <summary>
        /// Unlike POUInfo and TypeInfo, this check recurses: a child fails through its own
        /// RC_Result, so an error anywhere in the tree fails the root. A null RCErrInfo still
        /// passes at once without checking children.
        /// </summary>
        public bool RC_Result
        {
            get
            {
                if (RCErrInfo == null)
                {
                    return true;
                }
                if (!RCErrInfo.RC_Result)
                    return false;
                if (this.Childs == null || this.Childs.Count <= 0)
                {
                    return true;
                }

                foreach (var item in this.Childs)
                {
                    if (item.RCErrInfo != null && !item.RC_Result)
                        return false;
                }
                return true;
            }
        }
        public bool RC_NameIsError
        {
            get
            {
                if (RCErrInfo != null && RCErrInfo.ExistsError(ErrFieldEnum.ObjectName))
                    return true;

                return false;
            }
        }
        /// <summary>
        /// Collects error lines for this entry and its failing descendants; each line is labelled
        /// with a dotted path that starts at this variable's name.
        /// </summary>
        public string GetErrorString()
        {
            StringBuilder sb = new StringBuilder();
            string childCompleteName = this.BaseInfo.VarName;
            GetChildErrorString(this, childCompleteName, sb);
            return sb.ToString();
        }
        /// <summary>
        /// 清除错误信息
        /// </summary>
        public void ClearErrorInfo()
        {
            if (RCErrInfo != null)
            {
                RCErrInfo.Clear();
            }
            if (this.Childs != null)
            {
                foreach (var item in this.Childs)
                {
                    if (item.RCErrInfo != null)
                    {
                        item.RCErrInfo.Clear(); ;
                    }
                }
            }
        }
        /// <summary>
        /// 获取非法成员补全名称+错误
        /// </summary>
        /// <param name="info"></param>
        /// <param name="childCompleteName"></param>
        /// <param name="sb"></param>
        void GetChildErrorString(DataInfo info, string childCompleteName, StringBuilder sb)
        {
            if (info.RCErrInfo != null && !info.RCErrInfo.RC_Result)
            {
                string resultStr = info.RCErrInfo.ToShowString();
                if (!string.IsNullOrEmpty(resultStr))
                {
                    sb.AppendLine(childCompleteName + ":" + resultStr + ";");
                }
            }
            if (info.Childs != null && info.Childs.Count > 0)
            {
                foreach (var item in info.Childs)
                {
                    if (item.RCErrInfo != null && !item.RC_Result)
                    {
                        string itemCompleteName = childCompleteName + "." + item.BaseInfo.VarName;
                        GetChildErrorString(item, itemCompleteName, sb);
                    }
                }
            }
        }

        #region IQueryMember 成员
        [System.Xml.Serialization.XmlIgnore]
        public string Comment
        {
            get
            {
                return BaseInfo.VarComment;
            }
            set
            {
                BaseInfo.VarComment = value;
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        public int MemberCount
        {
            get
            {
                if (this.Childs == null)
                    return 0;
                return this.Childs.Count;
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        public string Name
        {
            get
            {
                return this.BaseInfo.VarName;
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        public DataTypeKindEnum DataTypeKind
        {
            get
            {
                return BaseInfo.VarTypeCache.DataTypeKind;
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        public string TypeName
        {
            get
            {
                return BaseInfo.VarType;
            }
        }
        /// <summary>
        /// 返回所有成员
        /// </summary>
        /// <returns></returns>
        public List<IQueryMember> GetMembers()
        {
            if (this.Childs == null)
                return null;

            return Childs.ConvertAll(x => x as IQueryMember);
        }

        #endregion
    }
    /// <summary>
    /// POUInfo参数列表中的类型
    /// </summary>
    [Serializable]
    public class VarDataInfo : DataInfo
    {
        /// <summary>
        /// Shallow copy: the declaration struct is copied but the child list is dropped, so the
        /// copy has no children.
        /// </summary>
        public override DataInfo Copy()
        {
            return new VarDataInfo() { BaseInfo = BaseInfo, Childs = null };
        }
        /// <summary>
        /// Copies the declaration and rebuilds the child list by calling DeepCopy on each child, so
        /// each child keeps its own concrete type. The error results are not copied; the new
        /// instance gets a fresh empty result from the base constructor.
        /// </summary>
        public override DataInfo DeepCopy()
        {
            VarDataInfo info = new VarDataInfo();
            info.BaseInfo = this.BaseInfo;
            info.Childs = null;
            if (this.Childs != null)
            {
                info.Childs = new List<DataInfo>();
                foreach (var item in this.Childs)
                {
                    info.Childs.Add(item.DeepCopy());
                }
            }
            return info;
        }
    }
    /// <summary>
    /// GVLInfo和TypeInfo中的类型
    /// </summary>
    [Serializable]
    public class VarChildDataInfo : DataInfo
    {
        [System.Xml.Serialization.XmlIgnore]
        public MemberVisiableEnum MemberVisiable;

        /// <summary>
        /// Copies only the declaration struct; children and MemberVisiable are not carried over.
        /// </summary>
        public override DataInfo Copy()
        {
            return new VarChildDataInfo() { BaseInfo = BaseInfo, Childs = null };
        }
        /// <summary>
        /// Same recursive copy as VarDataInfo.DeepCopy; MemberVisiable keeps its default value and
        /// the error result starts fresh.
        /// </summary>
        public override DataInfo DeepCopy()
        {
            VarChildDataInfo info = new VarChildDataInfo();
            info.BaseInfo = this.BaseInfo;
            info.Childs = null;
            if (this.Childs != null)
            {
                info.Childs = new List<DataInfo>();
                foreach (var item in this.Childs)
                {
                    info.Childs.Add(item.DeepCopy());
                }
            }
            return info;
        }
    }
}
