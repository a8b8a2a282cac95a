/*
 * Defines PLC access by register name: coil and register writes and reads take a count, return a
 * string result, and reads pass data back through out arrays.
 */
using AxisConfigController.AxisCfg;
using System;

namespace AxisConfigController.Comm
{
    public interface ICommApi
    {
        string WritePLCCoil(string regName, bool value);
        string WritePLCCoil(string regName, int CoilNum, bool[] Val);
        string WritePLCReg(string regName, int regNum, byte[] Val);
        string WritePLCReg(string regName, int regNum, short[] Val);
        string ReadPLCReg(String regName, int regNum, out short[] Val);
        string ReadPLCCoil(string regName, int coilNum, out bool[] Val);
        AxisRegType GetAxisRegType(string regName);
    }
}
