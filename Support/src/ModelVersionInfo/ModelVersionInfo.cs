/*
 * Device identifiers with custom equality, with versions written as VersionId.SubVersionId.
 * ModelInfoID matches when DeviceId, SerialId and ModelId agree and the versions match, except
 * that version 0.0 also matches 1.0. SerialNameID compares DeviceId and SerialId, and ModelNameID
 * adds ModelId. No type compares GroupId, and each != returns the negation of its ==.
 */
using System;

namespace Support.ModelVersionInfo
{
    /// <summary>
    /// Only the operators apply these rules; Equals, and so hash-based collections, still use
    /// ValueType's field-by-field equality, which includes GroupId and exact versions.
    /// </summary>
    [Serializable]
    public struct ModelInfoID
    {
        public UInt16 DeviceId;
        /// <summary>
        /// Ignored by == and !=, so models differing only here compare equal.
        /// </summary>
        public UInt16 GroupId;
        public UInt16 SerialId;
        public UInt16 ModelId;
        public UInt16 VersionId;
        public UInt16 SubVersionId;
        /// <summary>
        /// 比较CPU型号是否一样，若VersionId和SubVersionId都为0，则与版本号为00.01的CPU相等
        /// </summary>
        /// <returns>CPU型号是否一样</returns>
        public static bool operator == (ModelInfoID a, ModelInfoID b)
        {
            //设备ID  系列ID  型号ID不同必定不同
            if (a.DeviceId != b.DeviceId || a.SerialId != b.SerialId || a.ModelId != b.ModelId)
                return false;
            else
            {
                //VersionId和SubVersionId其中一个为真时，同时另一个也必须为真。全部为假时做特殊处理
                if(a.VersionId == 0 && a.SubVersionId == 0)
                {
                    //00.00 == 00.00 是true
                    if (b.VersionId == 0 && b.SubVersionId == 0)
                        return true;
                    //00.00 == 00.01 是true
                    if (b.VersionId == 1 && b.SubVersionId == 0)
                        return true;
                    // Here a is 0.0 and b is neither 0.0 nor 1.0; e.g. 0.0 against 2.0 is unequal.
                    return false;
                }
                else if(b.VersionId == 0 && b.SubVersionId == 0)
                {
                    //00.00 == 00.00 是true
                    if (a.VersionId == 0 && a.SubVersionId == 0)
                        return true;
                    //00.00 == 00.01 是true
                    if (a.VersionId == 1 && a.SubVersionId == 0)
                        return true;
                    // Mirror case with b at 0.0: a at 1.0 matches, and anything else does not.
                    return false;
                }
                else
                {
                    // With neither side at 0.0, both parts must match exactly, so 1.0 against 1.1
                    // is unequal.
                    if (a.VersionId == b.VersionId && a.SubVersionId == b.SubVersionId)
                        return true;
                    else
                        return false;
                }
            }                
        }
        /// <summary>
        /// 比较CPU型号是不一样，若VersionId和SubVersionId都为0，则与版本号为00.01的CPU相等
        /// </summary>
        /// <returns>CPU型号是否不一样</returns>
        public static bool operator !=(ModelInfoID a, ModelInfoID b)
        {
            //设备ID 系列ID 型号ID不同必定不同
            if (a.DeviceId != b.DeviceId || a.SerialId != b.SerialId || a.ModelId != b.ModelId)
                return true;
            else
            {
                //VersionId和SubVersionId其中一个为真时，同时另一个也必须为真。全部为假时做特殊处理
                if (a.VersionId == 0 && a.SubVersionId == 0)
                {
                    //00.00 != 00.00 是false
                    if (b.VersionId == 0 && b.SubVersionId == 0)
                        return false;
                    //00.00 != 00.01 是false
                    if (b.VersionId == 1 && b.SubVersionId == 0)
                        return false;
                    // Same branch as in ==, with the result inverted.
                    return true;
                }
                else if (b.VersionId == 0 && b.SubVersionId == 0)
                {
                    //00.00 != 00.00 是false
                    if (a.VersionId == 0 && a.SubVersionId == 0)
                        return false;
                    //00.00 != 00.01 是false
                    if (a.VersionId == 1 && a.SubVersionId == 0)
                        return false;
                    return true;
                }
                else
                {
                    if (a.VersionId == b.VersionId && a.SubVersionId == b.SubVersionId)
                        return false;
                    else
                        return true;
                }
            }
        }
    }

    /// <summary>
    /// GroupId takes no part in == or !=.
    /// </summary>
    [Serializable]
    public struct SerialNameID
    {
        public UInt16 DeviceId;
        public UInt16 GroupId;
        public UInt16 SerialId;
        /// <summary>
        /// 比较CPU型号系列DeviceId 和 SerialId 是否都一样
        /// </summary>
        /// <returns>是否相同</returns>
        public static bool operator ==(SerialNameID a, SerialNameID b)
        {
            return a.DeviceId == b.DeviceId &&
                a.SerialId == b.SerialId;
        }
        /// <summary>
        /// 比较CPU型号系列DeviceId 和 SerialId 是否不同
        /// </summary>
        /// <returns>是否不同</returns>
        public static bool operator !=(SerialNameID a, SerialNameID b)
        {
            return a.DeviceId != b.DeviceId || a.SerialId != b.SerialId;
        }
    }

    /// <summary>
    /// Two IDs that differ only in GroupId compare equal.
    /// </summary>
    [Serializable]
    public struct ModelNameID
    {
        public ushort DeviceId;
        public ushort GroupId;
        public ushort SerialId;
        public ushort ModelId;
        /// <summary>
        /// 比较CPU型号系列DeviceId, SerialId 和 ModelId是否都一样
        /// </summary>
        /// <returns>是否相同</returns>
        public static bool operator ==(ModelNameID a, ModelNameID b)
        {
            return a.DeviceId == b.DeviceId &&
                a.SerialId == b.SerialId && a.ModelId == b.ModelId;
        }
        /// <summary>
        /// 比较CPU型号系列DeviceId, SerialId 和 ModelId是否不同
        /// </summary>
        /// <returns>是否不同</returns>
        public static bool operator !=(ModelNameID a, ModelNameID b)
        {
            return a.DeviceId != b.DeviceId || a.SerialId != b.SerialId ||
                a.ModelId != b.ModelId;
        }
    }
}
