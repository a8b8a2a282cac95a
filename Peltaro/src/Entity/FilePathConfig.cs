/*
 * Holds public, assignable static strings that name folders and files: the three folder names end
 * in a backslash so a file name can be appended directly, and the four file names have none.
 */
namespace Peltaro.Entity
{
    public static class FilePathConfig
    {
        //编译临时目录
        public static string tmpDirectory = "autoUpdatetmp\\";
        //备份目录
        public static string backupDirectory = "backup\\";
        //历史备份目录
        public static string historyBackupDirectory = "HistoryBackup\\";
        //升级程序配置文件
        public static string selfUpgradeIniFile = "selfupgradeconfig.ini";
        //版本信息配置路径
        public static string strBufferVersionInfo = "tmpVersionInfo.txt";
        //SelfUpgrade程序文件名
        public static string SelfUpgradeName = "SelfUpgrade.exe";
        //OEM临时文件名
        public static string OemInfo = "oem.ini";
    }
}
