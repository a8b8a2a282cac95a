/*
 * A variable name paired with its register type and byte address.
 */
using Support.InstInfoNS;
using System;

namespace Support.POUInfoNS
{
    public class AnonVarAddrInfoStruct
    {
        public String VarName;
        public InternalRegTypeEnum RegType;
        public Int32 AddressByByte;
    }
}
