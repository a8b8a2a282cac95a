/*
 * Models a three-level PLC catalog of groups, series and models, where each child holds a Parent
 * reference back up. Constructors set Parent but do not add the new object to the parent's Serials
 * or Models list, so adding it there is a separate step. Groups sort by Id, while series and
 * models sort by Name.UserSeeName.
 */
using System;
using System.Collections.Generic;
using Support.ModelVersionInfo;
using System.Windows.Forms;

//用户架构
namespace Support.Serial
{/// <summary>
 /// 固件组
 /// </summary>
    public class PLCNewGroup : IComparable<PLCNewGroup>
    {
        public ushort Id;
        public string Name;
        public List<PLCNewSerial> Serials;
        /// <summary>
        /// This is a WinForms CheckState, so a group can also be Indeterminate, unlike
        /// PLCNewModel's bool.
        /// </summary>
        public CheckState CheckedState;







        public PLCNewGroup(ushort id, string groupName)
        {


            this.Id = id;
            this.Name = groupName;
            this.Serials = new List<PLCNewSerial>();

            this.CheckedState = CheckState.Unchecked;

        }

        #region IComparable<PLCGroup> Members

        public int CompareTo(PLCNewGroup other)
        {
            return this.Id.CompareTo(other.Id);
        }

        #endregion

    }
    /// <summary>
    /// 
    /// 系列
    /// </summary>
    public class PLCNewSerial : IComparable<PLCNewSerial>
    {
        public SerialName Name;

        public CheckState CheckedState;
        public PLCNewGroup Parent;
        public List<PLCNewModel> Models;

        public PLCNewSerial(SerialName name, PLCNewGroup parent)
        {
            this.Name = name;
            this.Parent = parent;
            this.CheckedState = CheckState.Unchecked;
            this.Models = new List<PLCNewModel>();
        }



        #region IComparable<PLCSerial> Members

        public int CompareTo(PLCNewSerial other)
        {
            // string.CompareTo is culture-sensitive, and a null UserSeeName on this instance
            // throws NullReferenceException.
            return this.Name.UserSeeName.CompareTo(other.Name.UserSeeName);
        }

        #endregion
    }

    /// <summary>
    /// 型号
    /// </summary>
    public class PLCNewModel : IComparable<PLCNewModel>
    {
        public ModelName Name;
        public bool CheckedState;

        public PLCNewSerial Parent;
        /// <summary>
        /// The constructor overwrites this default with hw, which may be null.
        /// </summary>
        public string HW = "";


        public PLCNewModel(ModelName name, PLCNewSerial parent, string hw)
        {
            this.Name = name;
            this.CheckedState = false;
            this.Parent = parent;
            this.HW = hw;
        }



        #region IComparable<PLCSerial> Members

        /// <summary>
        /// Uses the same culture-sensitive UserSeeName ordering as PLCNewSerial.
        /// </summary>
        public int CompareTo(PLCNewModel other)
        {
            return this.Name.UserSeeName.CompareTo(other.Name.UserSeeName);
        }

        #endregion




    }

}
