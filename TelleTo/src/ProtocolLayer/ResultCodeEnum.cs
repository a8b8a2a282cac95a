/*
 * Result codes: 0 is Success, and 1 to 3 are Error, UnknownCMD and IsBusy.
 */
namespace TelleTo.ProtocolLayer
{
    public enum ResultCodeEnum
    {
        Success = 0,
        Error = 1,
        UnknownCMD = 2,
        IsBusy = 3,
    }
}
