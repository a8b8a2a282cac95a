namespace UtilityModule.CanOpenEds
{
    /// <summary>
    /// Specifies the permitted read/write access control for CANopen Object Dictionary parameters.
    /// </summary>
    public enum AccessTypeEnum
    {
        /// <summary>
        /// Values are implicit ordinals from 0, so NULL is the default; inserting members renumbers
        /// later ones.
        /// </summary>
        NULL,
        RW,
        WO,
        RO,
        RWR,
        RWW,
        CONST
    }

    /// <summary>
    /// Lists CANopen bus transmission baud rates.
    /// </summary>
    public enum SupportBaudRateEnum
    {
        /// <summary>
        /// Implicit ordinals run 0 to 8 and are not ordered by speed, since BaudRate_800 is last at
        /// 8.
        /// </summary>
        BaudRate_1000,
        BaudRate_500,
        BaudRate_250,
        BaudRate_125,
        BaudRate_100,
        BaudRate_50,
        BaudRate_20,
        BaudRate_10,
        BaudRate_800
    }
}
