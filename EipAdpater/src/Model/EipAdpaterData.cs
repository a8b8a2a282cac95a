/*
 * Carries input and output lists of EipImptSlaveInfoCfg as one ICfgData; both lists are null until
 * assigned.
 */
using Interface.ConfigModule;
using System.Collections.Generic;

namespace EipAdpater.Model
{
  public class EipAdpaterData : ICfgData
  {
    public List<EipImptSlaveInfoCfg> InputSetting;
    public List<EipImptSlaveInfoCfg> OutputSetting;

    public ushort DataVersion => 0;

    public ushort DataType => 0;
  }
}
