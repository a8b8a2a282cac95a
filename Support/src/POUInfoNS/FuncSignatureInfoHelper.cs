using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using Support.Common;
using IO = System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace Support.POUInfoNS
{
    /// <summary>
    /// Holds one unmanaged ParamInfo block per signature. Blocks live until the next conversion or
    /// disposal.
    /// </summary>
    public class FuncSignatureInfoHelper : IDisposable
    {
        #region Fields

        private bool disposed = false;  // 标记是否已进行资源释放

        #endregion

        #region Properties

        public Dll_FuncSignatureInfoStruct[] Dll_FuncSignatureInfoList = new Dll_FuncSignatureInfoStruct[] { };

        #endregion

        #region Public Methods
        
        /// <summary>
        /// 转换POU构建中的函数原型信息
        /// </summary>
        /// <param name="funcSigInfo"></param>
        public void ConvertFuncSignatureInfo(List<FuncSignatureInfo> funcSigInfo)
        {
            // Frees old blocks before the array is resized and overwritten, otherwise their
            // pointers are lost.
            FreeHGBeforeEdit();
            Array.Resize<Dll_FuncSignatureInfoStruct>(ref Dll_FuncSignatureInfoList, funcSigInfo.Count);
            for(int i = 0; i < funcSigInfo.Count; ++i)
            {
                // The return type is always "void" here. ParamNum, not the list length, sets the
                // loop count, so ParamInfoLst must have at least ParamNum entries.
                Dll_FuncSignatureInfoStruct temp = new Dll_FuncSignatureInfoStruct
                {
                    LadModuleID = funcSigInfo[i].LadModuleID,
                    FuncName = funcSigInfo[i].FuncName,
                    RvalType = "void",
                    POUType = funcSigInfo[i].POUType,
                    ParamNum = funcSigInfo[i].ParamNum,
                    IsInternalEnable = funcSigInfo[i].IsInternalEnable,
                };
                // Each record is 4 + 68 + 68 + 4 = 144 bytes. Marshal.SizeOf of ParamSignatueInfo
                // must give the same size or the copy overruns the block. ParamNum 0 yields an
                // empty block.
                temp.ParamInfo = Marshal.AllocHGlobal(temp.ParamNum * Marshal.SizeOf(typeof(ParamSignatueInfo)));
                IO.MemoryStream ms = new IO.MemoryStream();
                byte[] buffer;
                for(int j = 0; j < temp.ParamNum; ++j)
                {
                    buffer = new byte[4];
                    buffer[0] = (byte)funcSigInfo[i].ParamInfoLst[j].VarClassify;
                    ms.Write(buffer, 0, 4);
                    buffer = Encoding.UTF8.GetBytes(funcSigInfo[i].ParamInfoLst[j].ParamName);
                    // Zero-pads the UTF-8 name to MaxCommonNameLen, or cuts a longer encoding to
                    // that length.
                    Array.Resize(ref buffer, ParamDefine.MaxCommonNameLen);
                    ms.Write(buffer, 0, ParamDefine.MaxCommonNameLen);
                    buffer = Encoding.UTF8.GetBytes(funcSigInfo[i].ParamInfoLst[j].ParamType);
                    Array.Resize(ref buffer, ParamDefine.MaxCommonNameLen);
                    ms.Write(buffer, 0, ParamDefine.MaxCommonNameLen);
                    buffer = new byte[4];
                    // 不区分参数是否为常量，在C++中区分
                    ms.Write(buffer, 0, 4);
                }
                Marshal.Copy(ms.ToArray(), 0, temp.ParamInfo, (int)ms.Length);
                Dll_FuncSignatureInfoList[i] = temp;
            }
        }
        #endregion

        #region Protected Methods
        public void Dispose()
        {
            // 必须为true 
            Dispose(true);
            // 通知垃圾回收器不再调用终结器（析构函数）
            GC.SuppressFinalize(this);
        }

        ~FuncSignatureInfoHelper()
        {
            // 必须为false
            Dispose(false);
        }
        #endregion

        #region Private Methods
        private void FreeHGBeforeEdit()
        {
            if (Dll_FuncSignatureInfoList != null && Dll_FuncSignatureInfoList.Length > 0)
            {
                for (int i = 0; i < Dll_FuncSignatureInfoList.Length; ++i)
                {
                    // Freeing IntPtr.Zero does nothing, so entries already cleared are harmless.
                    Marshal.FreeHGlobal(Dll_FuncSignatureInfoList[i].ParamInfo);
                    Dll_FuncSignatureInfoList[i].ParamInfo = IntPtr.Zero;
                }
            }
            // Resets every entry to its default, leaving zero pointers behind.
            Array.Clear(Dll_FuncSignatureInfoList, 0, Dll_FuncSignatureInfoList.Length);
        }
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                FreeHGBeforeEdit();
                disposed = true;
            }
        }
        #endregion

        
    }

    [Serializable]
    public class ParamNodeInfo
    {
        public ParamNodeTypeEnum Type;
        public ParamDetailNodeTypeEnum DetailType;
        public int ErrCode;
        public string ParamName;
        public string ParamType;
        public ParamNodeInfo Next;//下一个节点

        public ParamNodeInfo Copy()
        {

            return  Support.Common.Utility.DeepClone(this);

            
        }
    }

    [Serializable]
    public class VarialbleNode : ParamNodeInfo
    {
    }

    /// <summary>
    /// The converter is attached to this type only. VarialbleNode and the base type use default
    /// serialization unless the converter is registered with the serializer.
    /// </summary>
    [Serializable]
    [JsonConverter(typeof(ParamNodeInfoConverter))]
    public class ConstantNode:ParamNodeInfo
    {
        //值DataFormatType,日期类型的0 TOX格式是一个ulong存的
        public ulong Value;
    }
   


    /// <summary>
    /// Base for converters that pick the concrete type from the JSON before filling it.
    /// </summary>
    public abstract class JsonCreationConverter<T> : JsonConverter
    {
        /// <summary>
        /// 创建给定类型实例
        /// </summary>
        /// <param name="objectType">正被反序列化的 T 的类型。</param>
        /// <param name="jObject">正更新的实例。</param>
        protected abstract T Create(Type objectType, JObject jObject);

        protected abstract object ChangeValue(object value);

        /// <summary>
        /// 确定此实例是否可以转换指定的对象类型。
        /// </summary>
        /// <param name="objectType">对象的类型。</param>
        /// <returns></returns>
        public override bool CanConvert(Type objectType)
        {
            // Accepts T and every type derived from it.
            return typeof(T).IsAssignableFrom(objectType);
        }

        public override bool CanWrite
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// 读取 JSON 的表示法并生成对象。
        /// </summary>
        /// <param name="reader">要从中读取的 <see cref="JsonReader"/>。</param>
        /// <param name="objectType">类型的对象。</param>
        /// <param name="existingValue">如果有，则为正在读取的现有值。</param>
        /// <param name="serializer">调用进程的调用程序。</param>
        /// <returns>反序列化的值</returns>
        public override object ReadJson(JsonReader reader, Type objectType,
            object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }
            // 将输入加载到一个 jObject 中
            JObject jObject = JObject.Load(reader);
            // 创建T类型的对象
            T target = Create(objectType, jObject);
            //这里都是需要转换值到JsonValue的
            serializer.Populate(jObject.CreateReader(), target);
            // Fields missing from the JSON keep the defaults set by Create.
            return target;
        }
        /// <summary>
        /// 将值写为 JSON。
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="value"></param>
        /// <param name="serializer"></param>
        public override void WriteJson(JsonWriter writer,
            object value, JsonSerializer serializer)
        {
            // Serializes whatever ChangeValue returns, not necessarily the object passed in.
            serializer.Serialize(writer, ChangeValue(value));
        }
    }

    public class ParamNodeInfoConverter : JsonCreationConverter<ParamNodeInfo>
    {
        /// <summary>
        /// 创建一个新实例
        /// </summary>
        /// <param name="objectType"></param>
        /// <returns></returns>
        protected override ParamNodeInfo Create(Type objectType, JObject jObject)
        {
            // Type is compared as its numeric text, the form Json.NET writes enums in by default.
            // Every value other than "0" yields a ConstantNode, and a missing Type field throws.
            if (jObject["Type"].ToString() == "0")
            {
                return new VarialbleNode();
            }
            return new ConstantNode();
        }

        protected override object ChangeValue(object value)
        {
            // Only an exact ConstantNode is replaced; subclasses and other nodes are written as
            // given.
            if(value.GetType() == typeof(ConstantNode))
            {
                return new ConstantNode2(value as ConstantNode);
            }
            return value;
        }

        /// <summary>
        /// 获取一个值，该值指示字段的名称是否显示在 JSON 中
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="jObject"></param>
        /// <returns></returns>
        private bool FieldExists(string fieldName, JObject jObject)
        {
            return jObject[fieldName] != null;
        }
    }

    /// <summary>
    /// 变量定义
    /// </summary>
    public class ParamDefine
    {
        /// <summary>
        /// Width of the name fields that the signature packings write for the native compiler.
        /// </summary>
        public const int MaxCommonNameLen = 68;                 //通用名称最长为68个字符，包括末尾‘\0’     
        public const int MaxDataBitLen = 8;                     //数据型变量位数范围为 0 ～ 7。BOOL型内存4个字节，最后一个字节保存此信息，其它保存原始值

        #region 系统变量
        public const string XJSystemDefinition = "xj_sys_";       //常量定义： OpenPCS系统定义的变量，不能使用，编译时会提示错误 
        public const string XJPrivateDefinition = "xj_private_";  //常量定义： OpenPCS系统内部函数内部的变量，不能使用，编译时会提示错误 
        /// <summary>
        /// Culture-sensitive prefix test; a null name throws.
        /// </summary>
        public static bool IsVisible(string varName)
        {
            return !varName.StartsWith(XJSystemDefinition, StringComparison.CurrentCulture) && !varName.StartsWith(XJPrivateDefinition, StringComparison.CurrentCulture);
        }
        #endregion

    }
}
