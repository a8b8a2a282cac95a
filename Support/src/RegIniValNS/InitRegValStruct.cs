/*
 * Stores initial values for a contiguous register range, naming its ends from the register kind
 * and numbers and keeping one short per register in ValArr. InitRegVal sets up a range, and
 * InitRegValUpdate moves the range while carrying each value for a register in both ranges to its
 * new index. Both methods change the struct in place, so calling them on a copy, such as a List
 * indexer's result, leaves the stored value unchanged.
 */
using System;
using Support.InstInfoNS;

namespace Support.RegIniValNS
{
    /// <summary>
    /// 寄存器初始值，在用户界面上手动更改
    /// </summary>
    [Serializable]
    public struct InitRegValStruct
    {
        public string BeginReg;
        public string EndReg;
        public int BeginNum;
        public int Num;
        public string Comment;
        public InternalRegTypeEnum InternalRegType;
        public short[] ValArr;


        /// <summary>
        /// 初始化寄存器初始值
        /// </summary>
        /// <param name="Begin">开始序号</param>
        /// <param name="Len">长度</param>
        /// <param name="UserRegT">寄存器类型</param>
        public void InitRegVal(int Begin, int Len, InternalRegTypeEnum UserRegT)
        {
            // The end is inclusive: Begin 100 with Len 10 on D gives BeginReg "D100" and EndReg
            // "D109".
            int End = Begin + Len - 1;

            this.BeginNum = Begin;
            this.BeginReg = UserRegT.ToString() + Begin.ToString();
            this.EndReg = UserRegT.ToString() + End.ToString();

            this.Num = Len;
            this.InternalRegType = UserRegT;

            this.Comment = "";

            // Array.Resize keeps existing values by index, not by register number, and creates a
            // zeroed array when ValArr is null.
            Array.Resize(ref ValArr, Num);
        }


        /// <summary>
        /// 更新数据
        /// 保留原来的数据
        /// </summary>
        /// <param name="Begin"></param>
        /// <param name="Len"></param>
        /// <param name="UserRegT"></param>
        public void InitRegValUpdate(int Begin, int Len, InternalRegTypeEnum UserRegT, int oldBegin, int oldLen)
        {
            int End = Begin + Len - 1;

            this.BeginNum = Begin;
            this.BeginReg = UserRegT.ToString() + Begin.ToString();
            this.EndReg = UserRegT.ToString() + End.ToString();

            this.Num = Len;
            this.InternalRegType = UserRegT;

            this.Comment = "";

            if (ValArr == null)
            {
                Array.Resize(ref this.ValArr, Num);
                return;
            }

            //temp
            short[] temp = new short[Len];

            int tempLen = 0;
            int tempValArrLen = 0;
            int beginIndex = 0;
            int oldEnd = oldBegin + oldLen - 1;
            bool bDone = false;

            // The new range starts before the old one and ends inside it. For old 10..19 and new
            // 5..14, beginIndex is 4, so old indexes 4..0 fill temp[9]..temp[5].
            if (End >= oldBegin && Begin < oldBegin && End < oldEnd)
            {
                //开始地址偏移或结束地址偏移
                beginIndex = End - oldBegin;

                for (int i = beginIndex; i >= 0; i--)
                {
                    temp[temp.Length - 1 - tempValArrLen] = this.ValArr[i];
                    tempValArrLen++;
                }
                bDone = true;
            }
            else if (Begin <= oldEnd && End > oldEnd && Begin > oldBegin)
            {
                beginIndex = oldEnd - Begin;

                for (int i = beginIndex; i >= 0; i--)
                {
                    temp[i] = this.ValArr[this.ValArr.Length - 1 - tempValArrLen];
                    tempValArrLen++;

                }
                bDone = true;
            }

            if (!bDone)
            {
                if (this.ValArr.Length > Num)
                {
                    // This handles shrinking inside the old range: for old 10..19 and new 12..15,
                    // old indexes 2..5 are copied into temp[0..3].
                    if (Begin >= oldBegin && End <= oldEnd)
                    {
                        //范围操作
                        beginIndex = Begin - oldBegin;
                        for (int i = 0; i < this.ValArr.Length; i++)
                        {
                            if (i >= beginIndex)
                            {
                                temp[tempLen] = this.ValArr[i];
                                if (tempLen == Len - 1)
                                {
                                    break;
                                }
                                tempLen++;
                            }
                        }
                    }
                }
                else if (this.ValArr.Length < Num)
                {
                    // This handles growing around the old range: for old 10..19 and new 5..24, all
                    // old values land at temp[5..14].
                    if (Begin <= oldBegin && End >= oldEnd)
                    {
                        //范围操作
                        beginIndex = oldBegin - Begin;
                        for (int i = 0; i < this.ValArr.Length; i++)
                        {
                            temp[beginIndex + tempLen] = this.ValArr[i];
                            if (tempLen == oldLen - 1)
                            {
                                break;
                            }
                            tempLen++;
                        }
                    }
                }
                else
                {
                    if (Begin <= oldBegin && End >= oldEnd)
                    {
                        // Equal length plus full coverage means the same range, so the old array
                        // is kept as is.
                        temp = this.ValArr;
                    }
                }
            }


            // Ranges that do not overlap reach here with temp still all zeros.
            this.ValArr = temp;
        }
    }
}
