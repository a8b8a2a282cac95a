/*
 * Declares a Windows Forms view that shows and collects configuration data.
 */
namespace Interface.ConfigModule {
    public interface IConfigView {
        bool DataToUi(ICfgData data);
        bool UiToData(out ICfgData data);
        System.Windows.Forms.Control GetView();
    }
}
