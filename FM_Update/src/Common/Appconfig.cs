using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace FM_Update.Common
{
    /// <summary>
    /// 程序设置：启动时从 exe 旁的 FM_Update.config.xml 读入（没有文件时用默认值），关闭时写回。
    /// 每个公共静态字段是文件中的一个同名元素；"Eth" 作为串口名表示网口。
    /// </summary>
    public static class Appconfig
    {
        /// <summary>
        /// Kept out of Settings, so the file path itself is never read from or written to the file.
        /// </summary>
        public static string ConfigFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FM_Update.config.xml");

        public static string Tool = "PLC";
        public static string File = "";
        public static int PLC_DownloadMode = 1;
        public static int LogMode = 0;

        public static string PLCCOMPort = "Eth";
        public static int PLCBaudrate = 115200;
        public static int PLCBootBaudRate = 115200;
        public static string PLCBootIP = "127.0.0.1";
        public static string RemoteIP = "127.0.0.1";
        public static string LocalIP = "127.0.0.1";

        public static string ServoCOMPort = "COM1";
        public static int ServoBaudrate = 115200;
        public static int ServoCPUCount = 1;
        public static string LDCOMPort = "Eth";
        public static string LDIP = "127.0.0.1";
        public static string SDCOMPort = "COM1";
        public static int SDBaudrate = 19200;
        public static string FCCOMPort = "COM1";
        public static int FCBaudrate = 19200;
        public static string VfdCanOpenComPort = "COM1";
        public static int VfdCanOpenBaudrate = 19200;
        public static string ServoMotorComPort = "COM1";
        public static int ServoMotorBaudRate = 19200;
        public static string ServoPanelComPort = "COM1";
        public static int ServoPanelBaudRate = 19200;
        public static string VFDComPort = "COM1";
        public static int VFDBaudRate = 19200;
        public static string AllInOneServoComPort = "COM1";
        public static int AllInOneServoBaudRate = 19200;
        public static int AllInOneServoStationNo = 1;

        public static string EtherCATSlaveAdapter = "";
        public static ushort[] EtherCATSlaveStationId = new ushort[0];

        /// <summary>
        /// 服务模式：隐藏窗口，在 ServiceIp:ServicePort 上接收下载命令，就绪后通知 senderIp:senderPort
        /// </summary>
        public static bool IsServiceCommand = false;
        public static string ServiceIp = "127.0.0.1";
        public static int ServicePort = 9200;
        public static string senderIp = "127.0.0.1";
        public static int senderPort = 9201;

        private static FieldInfo[] Settings
        {
            // Every other public static field is a setting, matched to an XML element by its exact
            // name. Renaming a field loses its saved value, and a new public static field is saved
            // without further code.
            get { return typeof(Appconfig).GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.Name != "ConfigFile").ToArray(); }
        }

        /// <summary>
        /// 读设置文件；缺少的元素保持默认值，文件不存在时写出默认设置
        /// </summary>
        public static void LoadConfigFromFile()
        {
            // On a first run this writes a file holding all the default values, so it can be
            // edited by hand.
            if (!System.IO.File.Exists(ConfigFile))
            {
                SaveConfigToFile();
                return;
            }
            XElement root = XElement.Load(ConfigFile);
            foreach (FieldInfo field in Settings)
            {
                XElement node = root.Element(field.Name);
                if (node == null) continue;
                // Station ids are stored comma separated, e.g. "1,2,5", and an empty element gives
                // an empty array. Other types go through Convert.ChangeType, which throws on text
                // that doesn't parse, such as "abc" for an int.
                if (field.FieldType == typeof(ushort[]))
                    field.SetValue(null, node.Value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(ushort.Parse).ToArray());
                else
                    field.SetValue(null, Convert.ChangeType(node.Value, field.FieldType));
            }
        }

        public static void SaveConfigToFile()
        {
            var root = new XElement("Appconfig");
            foreach (FieldInfo field in Settings)
            {
                object value = field.GetValue(null);
                // Arrays are joined with commas to match the reader. Other values are written as
                // their text form.
                root.Add(new XElement(field.Name, value is ushort[] ids ? string.Join(",", ids) : value));
            }
            // Rewrites the whole file, so any element without a matching field is dropped.
            root.Save(ConfigFile);
        }
    }
}
