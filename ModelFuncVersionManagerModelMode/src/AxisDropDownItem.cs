/*
 * Pairs a numeric Index with a text name; both are public fields that default to 0 and null until
 * assigned.
 */
using System;

using System.Xml.Serialization;

namespace ModelFuncVersionManager.Model.ModelInfo
{
    [Serializable]
    public class AxisDropDownItem
    {
        public int Index;
        public string NameStr;
    }
}
