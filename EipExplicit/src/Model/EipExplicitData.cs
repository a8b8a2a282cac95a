/*
 * Defines the configuration model edited by the EIP explicit settings UI. EipExplicitData holds
 * the list of remote devices. Each EipExptDevCfg holds one device's station name, IP, port,
 * timeout and resend settings, two enable and map-address pairs, and its list of connection
 * entries. Both types implement ICfgData through the DataVersion and DataType getters, and
 * EipExplicitCtrl converts EipExplicitData to and from its save form.
 */
using DataSystem.ModuleConfigData.EipExplicitConfig;
using Interface.Common;
using Interface.ConfigModule;
using System;
using System.Collections.Generic;

namespace EipExplicit.Model
{
    /// <summary>
    /// 整个EIP配置数据保存结构,供配置界面绑定
    /// 路由器:包含了什么设备,类型,IP等
    /// CE进行静态读写缓存访问
    /// </summary>
    public class EipExplicitData : ICfgData
    {
        /// <summary>
        /// A public field with no initializer, so it is null on a freshly constructed instance;
        /// SaveDataToCfgData assigns an empty list when nothing was saved.
        /// </summary>
        public List<EipExptDevCfg> EipExptList;

        /// <summary>
        /// 获取类派生的配置数据版本
        /// </summary>
        /// <returns></returns>
        public ushort DataVersion
        {
            get { return 0; }
        }


        /// <summary>
        /// 获取类派生的配置数据类型编号.必须继承
        /// </summary>
        /// <returns></returns>
        public ushort DataType
        {
            get { return 0; }
        }
    }

    /// <summary>
    /// 远端设备的配置数据
    /// </summary>
    public class EipExptDevCfg : ICfgData
    {
        /// <summary>
        /// 连接信息
        /// </summary>
        public List<EipExptConnInsInfoCfg> ConnCfgList;

        /*************************TO CONFIGUI BEGIN********************************/
        /// <summary>
        /// 站名
        /// </summary>
        private string stationName;

        /// <summary>
        /// 设备具体IP
        /// </summary>
        private string ip;

        /// <summary>
        /// As a ushort the port covers 0 to 65535, which is the full TCP and UDP port range.
        /// </summary>
        private ushort port;

        /// <summary>
        /// 超时时间及通讯重发机制
        /// </summary>
        private ushort outTime;

        /// <summary>
        /// 重发间隔
        /// </summary>
        private byte repert;

        /// <summary>
        /// 使能的映射寄存器
        /// </summary>
        private bool controlEnable;

        /// <summary>
        /// 使能的映射寄存器名称
        /// </summary>
        private string controlEnableMapAdress;

        /// <summary>
        /// 连接标志映射
        /// </summary>
        private bool connFlag;

        /// <summary>
        /// 连接位的地址映像
        /// </summary>
        private string connFlagMapAdress;
        /*************************TO CONFIGUI END********************************/

        /// <summary>
        /// 获取类派生的配置数据版本
        /// </summary>
        /// <returns></returns>
        public ushort DataVersion
        {
            get { return 0; }
        }
        /// <summary>
        /// 获取类派生的配置数据类型编号.必须继承
        /// </summary>
        /// <returns></returns>
        public ushort DataType
        {
            get { return 0; }
        }

        #region 配置界面接口
        public String StationName
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public String Ip
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public ushort Port
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        /// <summary>
        /// As a ushort, OutTime can hold at most 65535.
        /// </summary>
        public ushort OutTime
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        /// <summary>
        /// As a byte, Repert is limited to 0 through 255, and an unchecked cast from a larger int
        /// wraps modulo 256, so 300 becomes 44.
        /// </summary>
        public byte Repert
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        /// <summary>
        /// ControlEnable pairs with ControlEnableMapAdress, and ConnFlag pairs with
        /// ConnFlagMapAdress: each bool switches a mapping on or off, and the matching string names
        /// the register it maps to.
        /// </summary>
        public bool ControlEnable
        {
            get { return true; }
            set
            {
            }
        }

        public string ControlEnableMapAdress
        {
            get
            {
                return null;
            }

            set
            {
            }
        }

        public bool ConnFlag
        {
            get { return true; }
            set
            {
            }
        }

        public string ConnFlagMapAdress
        {
            get { return null; }

            set
            {
            }
        }
        #endregion
    }
}
