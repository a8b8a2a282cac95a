/*
 * Holds the connections that a model's communication function supports as a list of MVIConnection
 * entries, with constant Type and Version.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UtilityModule.FileProtocol;
using ModelFuncVersionManager.Model.Enum;
using ModelFuncVersionManager.Model.ModelRW;

namespace ModelFuncVersionManager.Model.ModelInfo
{
    [Serializable]
    public class Commu:FuncSupportInfo
    {
        /// <summary>
        /// Because there is no wrapper element, XmlSerializer writes each list item as its own
        /// sibling Connection element and reads them back the same way.
        /// </summary>
        [XmlElement("Connection")]
        public List<MVIConnection> ConnectionLst;

        public override SupportFunctionTypeEnum Type
        {
            get
            {
                return SupportFunctionTypeEnum.Commu;
            }
        }

        /// <summary>
        /// Always 0.
        /// </summary>
        public override ushort Version
        {
            get
            {
                return 0;
            }
        }

        public override GereralSupportInfo_Native TransToNativeData(FileProtocolWriter fpw)
        {
            return null;
        }

        public override bool TransFromNativeData(FileProtocolReader fpr, GereralSupportInfo_Native native)
        {
            return true;
        }
    }
}
