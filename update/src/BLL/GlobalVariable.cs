/*
 * Holds the updater's process-wide state as public static fields shared by GetLocalInfo,
 * RequestUpgrade and the rest of the program. GetLocalInfo.MapTagInfo fills clientUpgradeConfig
 * and versionPrefix, scanVersionNames fills localVersionNames, MapLocalVersions fills sVersions
 * and sVersionsBackup, and RequestUpgrade diffs sVersions against tVersions. Most fields start
 * null, so readers depend on those loading calls having run first.
 */
using System.Collections.Generic;
using Peltaro.Entity;

namespace update.BLL
{
    /// <summary>
    /// Path fields such as appPath and appParentPath are joined to file and folder names by plain
    /// concatenation, so they are expected to end with a directory separator.
    /// </summary>
    static class GlobalVariable
    {
        //自身识别方式
        public static appOpenMethod openMthod = appOpenMethod.normal;
        //自身版本
        public static string selfVersion = "0.9.12";
        //自身目录组织结构
        public static Dictionary<string, List<UpgradeFileInfo>> ownVersionFile = null;
        //通讯客户端配置
        public static ClientUpgradeConfig clientUpgradeConfig = null;
        //应用程序当前路径
        public static string appPath = null;
        //应用程序上级目录路径
        public static string appParentPath = null;
        //源头版本文件信息
        public static List<AppVersionFileInfo> sVersions = null;
        //本地地版本名统计列表
        public static List<LocalVersion> localVersionNames = null;
        //本地地目录树备份，供切换展示
        public static List<AppVersionFileInfo> sVersionsBackup = null;
        //目标版本文件信息
        public static List<AppVersionFileInfo> tVersions = null;
        //是否从服务端得到版本列表
        public static bool tVersionsConfirm = false;
        //外网地址
        public static string outIP = "203.0.113.10";
        //第一次打开客户端的状态值，-1未处理，1更新成功，2更新失败/取消更新
        public static int firstVersionStatus = -1;
        //远端版本过滤关键字
        public static string versionPrefix = "";
        //纠正软件版本号
        public static string appCVersion = null;
        //标签含有非法字符
        public static bool illegalTag = false;


        //以下为客户端版本升级相关
        //服务端 管理端版本号信息
        public static List<ClientVersionFileInfo> sClientVersions = null;
        public static List<ClientVersionFileInfo> tClientVersions = null;
        //目前本地的管理端客户端版本
        public static string localClientVersion = null;
        //是否升级管理端客户端
        public static bool isClientUpdate = false;
        //是否建立管理端客户端快捷方式
        public static bool isCreateShortCut = false;
        //登录是否正确
        public static bool isOnline = false;
        //展示的工具软件版本号
        public static List<AppVersionFileInfo> displayVersionFileInfo = null;
        //暂存文件
        public static string strBufferVersionInfo = FilePathConfig.strBufferVersionInfo;

        //XNet配置工具相关
        public static string localXNetConfigVersion = null;
        public static XNetConfigToolFileInfo serverXNetConfigVersion = null;
        //管理端本地版本获取失败标识
        public static bool downLoadClientFailed = false;
    }
}
