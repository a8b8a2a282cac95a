namespace Interface.Common {
    /// <summary>
    /// Settings data in the form the project stores it.
    /// </summary>
    public interface ISaveData {
    }
}

namespace Interface.Communication {
    /// <summary>
    /// A communication link to the device.
    /// </summary>
    public interface IComm {
    }
}
