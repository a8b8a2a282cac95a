using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using UtilityModule.EtherCATInfo;
using Xunit;

namespace Tests.UtilityModule
{
    /// <summary>
    /// Reads one hand-written ESI document through XmlSerializer and checks the PdoInfo, slot and
    /// dictionary helpers against values worked out from that document.
    /// </summary>
    public class EsiFileTests
    {
        private const string Esi = @"<?xml version=""1.0"" encoding=""utf-8""?>
<EtherCATInfo>
  <Vendor><Id>#x00000099</Id></Vendor>
  <Descriptions>
    <Devices>
      <Device>
        <Type ProductCode=""#x00001234"" RevisionNo=""#x00000001"">Drive1</Type>
        <Sm>Outputs</Sm>
        <RxPdo Fixed=""1"" Sm=""2""><Index>#x1600</Index><Name>Outputs</Name>
          <Entry><Index>#x6040</Index><SubIndex>0</SubIndex><BitLen>16</BitLen><Name>Control</Name><DataType>UINT</DataType></Entry>
          <Entry><Index>#x607A</Index><SubIndex>0</SubIndex><BitLen>32</BitLen><Name>Target</Name><DataType>DINT</DataType></Entry>
          <Entry><Index>#x0</Index><SubIndex>0</SubIndex><BitLen>3</BitLen><Name>Gap</Name></Entry>
        </RxPdo>
        <TxPdo Sm=""#x3""><Index>#x1A00</Index><Name>Inputs</Name>
          <Entry><Index>#x6041</Index><SubIndex>0</SubIndex><BitLen>16</BitLen><Name>Status</Name><DataType>UINT</DataType></Entry>
        </TxPdo>
        <Slots SlotPdoIncrement=""#x10"">
          <Slot><ModuleIdent>#x100</ModuleIdent><ModuleIdent Default=""1"">#x200</ModuleIdent></Slot>
          <Slot><ModuleIdent>#x300</ModuleIdent></Slot>
        </Slots>
        <Profile>
          <Dictionary>
            <DataTypes>
              <DataType><Name>BOOL</Name><BitSize>1</BitSize></DataType>
              <DataType><Name>STRING(8)</Name><BitSize>64</BitSize><BaseType>STRING(8)</BaseType></DataType>
              <DataType><Name>OnOff</Name><BitSize>1</BitSize><BaseType>BOOL</BaseType>
                <EnumInfo><Text>Off</Text><Enum>0</Enum></EnumInfo></DataType>
              <DataType><Name>Level</Name><BitSize>16</BitSize><BaseType>UINT</BaseType>
                <EnumInfo><Text>Low</Text><Enum>0</Enum></EnumInfo></DataType>
            </DataTypes>
          </Dictionary>
        </Profile>
      </Device>
    </Devices>
  </Descriptions>
</EtherCATInfo>";

        [Fact]
        public void DeviceDescriptionIsReadWithPdosSlotsAndTypes()
        {
            string path = Path.Combine(TestDir.Make(), "drive.xml");
            File.WriteAllText(path, Esi);
            EtherCATInfo info;
            using (var stream = File.OpenRead(path))
                info = (EtherCATInfo)new XmlSerializer(typeof(EtherCATInfo)).Deserialize(stream);

            DeviceInfo device = info.Descriptions.Devices.Single();
            Assert.Equal("#x00001234", device.DevType.ProductCode);
            PdoInfo rx = device.RxPdos.Single();
            // The entry widths add up to 16 + 32 + 3 = 51 bits, and the padding entry with index
            // #x0 counts toward that total.
            Assert.Equal(51, rx.TotalSize.BitLen);
            // The 51 bits split into 6 whole bytes plus 3 leftover bits.
            Assert.Equal(6, rx.TotalSize.ByteSize);
            Assert.Equal(3, rx.TotalSize.BitCount);
            // Only entries ahead of the given one are summed, so this is just the 16-bit Control
            // entry that sits before Target.
            Assert.Equal(16, rx.TotalSizeBefore(rx.Entrys[1]).BitLen);
            Assert.True(rx.IsAssignedSm(2));
            // Sm="#x3" is read as hex 3, so a list that holds 3 matches, while 2 on its own does
            // not.
            Assert.True(device.TxPdos[0].IsAssignedSm(new List<int> { 1, 3 }));
            Assert.False(device.TxPdos[0].IsAssignedSm(2));
            PdoInfo copy = rx.CopyThis();
            // Changing the copy leaves the original entry at 16 bits, which shows CopyThis does
            // not share entries with the source.
            copy.Entrys[0].BitLen = 8;
            Assert.Equal(16, rx.Entrys[0].BitLen);

            Assert.True(device.Slots.TryGetDefaultModuleIdent(out List<string> idents));
            // Only the ModuleIdent marked Default="1" is returned; the slot that has no default
            // adds nothing.
            Assert.Equal(new[] { "#x200" }, idents);
            // SlotPdoIncrement "#x10" is hex, so the value is 16.
            Assert.Equal(16, device.Slots.GetSlotPdoIncrement());

            DictionaryInfo dictionary = device.Profile.Dictionary;
            // The names are sorted ordinally before comparing, so the order GetAllBaseTypes
            // returns them in does not matter. BOOL and Level are expected to be left out.
            Assert.Equal(new[] { "OnOff", "STRING(8)" }, dictionary.GetAllBaseTypes().Select(t => t.Name).OrderBy(n => n, System.StringComparer.Ordinal).ToArray());
            // Having EnumInfo is not enough: OnOff has one yet is expected to be false, while
            // Level is expected to be true.
            Assert.False(dictionary.DataTypes.Single(t => t.Name == "OnOff").IsEnum);
            Assert.True(dictionary.DataTypes.Single(t => t.Name == "Level").IsEnum);
        }
    }
}
