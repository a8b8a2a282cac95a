using System;
using System.Xml.Serialization;

namespace UtilityModule.EtherCATInfo
{
     #region  从站设备过滤信息
    /// <summary>
    /// 从站设备过滤信息
    /// </summary>
    public class LimitDevices : System.Collections.Generic.List<LimitDevice>
    {

    }

    //从站设备
    public class LimitDevice 
    {
        //名称
        public System.String Name;
        //制造商
        public System.String VenderID;
        //产品类型
        public System.String ProductCode;
        //版本号
        public System.String RevisionNo;
        //是否是伺服
        public Boolean IsLimitServo;
        //是否是非过滤伺服(伺服范围内，过滤掉此类型的伺服,但添加到Other组内)
        public Boolean IsUnlimitServo;
    }
    #endregion
}
