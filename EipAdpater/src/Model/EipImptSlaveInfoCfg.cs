/*
 * Describes one EipAdpaterData input or output entry as ICfgData, with label, instance id, map
 * address, length and use settings.
 */
using Interface.ConfigModule;

namespace EipAdpater.Model
{
  public class EipImptSlaveInfoCfg : ICfgData
  {
    /// <summary>
    /// Field defaults: empty strings for the text, a data length of 1, and use set to true.
    /// </summary>
    private string lableName = "";
    private string instanceId = "";
    private string mapAddresses = "";
    private int dataLength = 1;
    private bool use = true;

    public string LableName
    {
      get => null;
      set { }
    }

    public string InstanceId
    {
      get => null;
      set { }
    }

    public string MapAddresses
    {
      get => null;
      set { }
    }

    public int DataLength
    {
      get => 0;
      set { }
    }

    public bool Use
    {
      get => true;
      set { }
    }

    public ushort DataVersion => 0;

    public ushort DataType => 0;
  }
}
