/*
 * Declares a generic Copy method that returns T, which each implementer chooses.
 */
using Support.ConstDef;
using Support.InstInfoNS;
using Support.RegIniValNS;
using Support.ModelVersionInfo;
using System.Windows.Forms;

namespace Support.POUInfoNS
{
    #region Interface

    public interface ISelfDeepCopy<T>
    {
        T Copy();
    }

    #endregion
}
