/*
 * Holds rule-check errors as a list of ErrInfoStruct values, with helpers to test, display,
 * compare and copy them. RC_Result and ToShowString treat an entry whose ErrField is None as no
 * error. IsAlarm checks the error codes against a fixed set of eight.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System;
using Support.Common;

namespace Support.POUInfoNS
{
    [Serializable]
    public struct ErrInfoStruct
    {
        public ErrFieldEnum ErrField;

        public int ErrDescription;
       /// <summary>
        /// 比较是否相等
       /// </summary>
       /// <param name="err"></param>
       /// <returns></returns>
        public bool CompareTo(ErrInfoStruct err)
        {
            // Equality requires both the field and the code to match.
            if (ErrField != err.ErrField)
                return false;
            if (ErrDescription != err.ErrDescription)
                return false;
            return true;
        }
    }


    [Serializable]
    public class RuleCheckErrResult : List<ErrInfoStruct>
    {
        /// <summary>
        /// Codes accepted by IsAlarm; they are only ever compared against ErrDescription.
        /// </summary>
        private const int IEC_ObjectForbidIniValue = 0x5fb;            //变量必须被初始化

        private const int IEC_ObjectIllegalIniValue = 0x5fc;           //此初始化值非法

        private const int IEC_ObjectBITTypeMap = 0x5f5;

        private const int IEC_ObjectBITTypeMap2 = 0x5f6;

        private const int MapAlign = 0x60f;

        private const int MappedAddressCrossErr = 0x610;

        private const int IEC_ObjectBITTypeMapAnon = 0x616;

        private const int IEC_ObjectBITTypeMapAnonMan = 0x617;
        /// <summary>
        /// 有错误则返回false
        /// </summary>
        public bool RC_Result
        {
            // True for an empty list, or when every entry has ErrField None.
            get
            {
                if (this.Count == 0)
                {
                    return true;
                }
                foreach (ErrInfoStruct info in this)
                {
                    if (info.ErrField != ErrFieldEnum.None)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// 存在错误
        /// </summary>
        public bool ExistsError(ErrFieldEnum ErrField)
        {
            foreach (ErrInfoStruct info in this)
            {
                if (info.ErrField == ErrField)
                {
                    return true;
                }
            }
            return false;
        }

        public string ToShowString()
        {
            if (this.Count == 0)
            {
                return "";
            }
            StringBuilder sb = new StringBuilder();
            foreach (ErrInfoStruct info in this)
            {
                if (info.ErrField != ErrFieldEnum.None)
                {
                    // Descriptions are joined with commas and the trailing comma is trimmed, so
                    // two errors give "a,b" and a list holding only None entries gives an empty
                    // string.
                    sb.Append(Utility.GetErrDescription(info.ErrDescription) + ",");
                }
            }
            return sb.ToString().TrimEnd(',');
        }
        public bool IsAlarm
        {
            get
            {
                // TrueForAll is also true for an empty list, so a list with no errors counts as an
                // alarm; a single code outside the eight makes it false.
                return this.TrueForAll((ErrInfoStruct err) =>
                {
                    return err.ErrDescription == IEC_ObjectForbidIniValue
                   || err.ErrDescription == IEC_ObjectIllegalIniValue
                   || err.ErrDescription == MappedAddressCrossErr
                   || err.ErrDescription == MapAlign
                   || err.ErrDescription == IEC_ObjectBITTypeMap
                   || err.ErrDescription == IEC_ObjectBITTypeMapAnon
                   || err.ErrDescription == IEC_ObjectBITTypeMapAnonMan
                   || err.ErrDescription == IEC_ObjectBITTypeMap2
                   ;
                });
            }
        }
        /// <summary>
        /// 比较是否相等
        /// </summary>
        /// <param name="err"></param>
        /// <returns></returns>
        public bool CompareTo(RuleCheckErrResult err)
        {
            // Order matters: the same entries in a different order compare as unequal.
            if (this.Count != err.Count)
                return false;
            for (int i = 0; i < Count; i++)
            {
                if (!this[i].CompareTo(err[i]))
                {
                    return false;
                }
            }
            return true;
        }
        public RuleCheckErrResult DeepCopy()
        {
            RuleCheckErrResult errResult = new RuleCheckErrResult();
            // ErrInfoStruct is a value type, so the copy holds its own entries rather than sharing
            // them with this list.
            errResult.AddRange(this);
            return errResult;
        }

    }
}
