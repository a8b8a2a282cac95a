/*
 * Pairs one register type with its list of numeric ranges.
 */
using System.Collections.Generic;
using Support.InstInfoNS;

namespace AnonAddress.Datas
{
	public struct AnonRegCfgItem
	{
		public InternalRegTypeEnum RegType;

		public List<RegCfgRange> RegGroup;
	}
}
