using EthercatSlave;
using BrightIdeasSoftware;
using System.Windows.Forms;
using Support;
namespace EthercatSlave
{
    /// <summary>
    /// 数据方向
    /// </summary>
    public enum DirectionComm
    {
        /// <summary>
        /// 主站数据
        /// </summary>
        MasterToSlave,
        /// <summary>
        /// 从站数据
        /// </summary>
        SlaveToMaster
    }
}
