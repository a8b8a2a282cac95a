/*
 * Coil kinds with explicit codes 1 through 13, then SEM jumps to 18.
 */
namespace XNetClient
{
    public enum XNetCoils
    {
        X = 1,
        Y = 2,
        M = 3,
        S = 4,
        T = 5,
        C = 6,
        ET = 7,
        HM = 8,
        HS = 9,
        HT = 10,
        HC = 11,
        HSC = 12,
        SM = 13,
        SEM = 18
    }
}
