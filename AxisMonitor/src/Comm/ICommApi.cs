using System.Net.Sockets;
using System.Windows.Forms;
namespace AxisMonitor.Comm
{
    /// <summary>
    /// Every read and write returns a string, and the two reads pass their values back through out
    /// arrays.
    /// </summary>
    public interface ICommApi
    {
        string WritePLCCoil(string regName, bool value);
        /// <summary>
        /// This overload takes a register name, a coil count and an array of values.
        /// </summary>
        string WritePLCCoil(string regName, int CoilNum, bool[] Val);
        string WritePLCReg(string regName, int regNum, byte[] Val);
        string WritePLCReg(string regName, int regNum, short[] Val);
        string ReadPLCReg(string regName, int regNum, out short[] Val);
        string ReadPLCCoil(string regName, int coilNum, out bool[] Val);
        /// <summary>
        /// Maps a register name to an AxisRegType.
        /// </summary>
        AxisRegType GetAxisRegType(string regName);
    }
}
