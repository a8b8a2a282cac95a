using System.Collections.Generic;
using FM_Update.Data;

namespace FM_Update.Common
{
    /// <summary>
    /// 界面提示文字；带 {n} 的是格式串
    /// </summary>
    public static class UpdateNotify
    {
        public static string InitInfo = "固件升级工具";
        public static string StartUpdate = "开始升级";
        public static string Stop = "停止升级";
        public static string UpdateSuccess = "升级成功";
        public static string UpdateFail = "升级失败";
        public static string Product = "产品";
        public static string Online = "在线";
        public static string Offline = "离线";
        public static string Notify = "提示";
        public static string PLCSoftReset = "PLC在线，升级前需要软复位PLC。";
        public static string PLCSoftRestore = "是否复位？";
        public static string StartSetIP = "正在设置本机IP，请稍候……";
        public static string EndSetIP = "本机IP设置完成";
        public static string FactoryMode = "工厂模式";
        public static string UserMode = "用户模式";
        public static string ExpertMode = "专家模式";
        public static string ConfigCommPortName = "请先配置从站站号";
        /// <summary>{0} 通讯口，{1} 波特率</summary>
        public static string CommComParas = "通讯口:{0}  波特率:{1}";
        /// <summary>{0} 通讯口，{1} IP</summary>
        public static string CommEthParas = "通讯口:{0}  IP:{1}";
        /// <summary>{0} 站号，{1} 通讯口，{2} 波特率</summary>
        public static string CommComParasV2 = "站号:{0}  通讯口:{1}  波特率:{2}";
        /// <summary>{0} 网卡名称</summary>
        public static string EtherCATSlaveCommPara = "网卡:{0}";
    }

    /// <summary>
    /// 名称和错误的显示文字
    /// </summary>
    public static class MultiLanguage
    {
        /// <summary>
        /// Keyed by the enum member's name, so callers pass the ToString() text, which is also the
        /// form Appconfig.Tool holds.
        /// </summary>
        private static readonly Dictionary<string, string> _info = new Dictionary<string, string>
        {
            { E_ProgressType.PLC.ToString(), "PLC" },
            { E_ProgressType.Servo.ToString(), "伺服" },
            { E_ProgressType.EtherCATSlave.ToString(), "EtherCAT从站" },
        };

        private static readonly Dictionary<UpdateErr, string> _err = new Dictionary<UpdateErr, string>
        {
            { UpdateErr.Success, "成功" },
            { UpdateErr.UnSupportFileType, "不支持的文件类型" },
            { UpdateErr.UnsupportedComm, "该固件不支持此通讯方式下载" },
            { UpdateErr.SoftResetFail, "PLC软复位失败" },
            { UpdateErr.ConnectFail, "连接设备失败" },
            { UpdateErr.NoResponse, "设备无应答" },
            { UpdateErr.DeviceRefused, "设备拒绝了数据" },
            { UpdateErr.CheckFail, "校验失败" },
            { UpdateErr.Stopped, "升级已停止" },
        };

        public static string InfoString(string key)
        {
            string text;
            // A key with no entry is shown as itself, e.g. "LD" stays "LD".
            return _info.TryGetValue(key, out text) ? text : key;
        }

        public static string ErrString(UpdateErr err)
        {
            string text;
            // A result with no entry is shown by its enum name, so adding an UpdateErr member
            // never fails here.
            return _err.TryGetValue(err, out text) ? text : err.ToString();
        }
    }
}
