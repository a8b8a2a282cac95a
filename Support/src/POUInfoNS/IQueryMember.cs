/*
 * Exposes a tree of named, typed members: GetMembers returns children of the same interface, so
 * callers can walk nested members recursively.
 */
using System.Collections.Generic;
using Support.ConstDef;
using Support.InstInfoNS.Announce;
using Support.InstInfoNS;
using Support.LadNodeNS;

namespace Support.POUInfoNS
{
    public interface IQueryMember
    {
        string Comment { get; set; }
        List<IQueryMember> GetMembers();

        int MemberCount
        {
            get;
        }

        string Name
        {
            get;
        }

        /// <summary>
        /// Returns Common, Pointer or Array.
        /// </summary>
        DataTypeKindEnum DataTypeKind
        {
            get;
        }

        string TypeName
        {
            get;
        }
    }
}
