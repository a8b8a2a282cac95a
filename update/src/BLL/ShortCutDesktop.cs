/*
 * Creates, replaces and deletes Windows desktop shortcuts through the WSH COM shell, one for the
 * updater itself and one per installed version of the program named by
 * clientUpgradeConfig.CallBackProgram. Only the names "XDPPro" and "Servo" produce program
 * shortcuts; other names leave the desktop unchanged. Each create path first writes an embedded
 * icon resource to disk with GetIco, builds the shortcut only if that succeeds, and then deletes
 * the icon file. Failures inside the create and change methods are caught and ignored, so callers
 * get no result.
 */
using System;




using System.IO;


using Peltaro.Util;

using Peltaro.Entity;



namespace update.BLL

{
    static class ShortCutDesktop

    {

        /// <summary>

        /// 创建更新软件的快捷方式

        /// </summary>

        static public void createUpdateShortCut()

        {

            string iconPath = GlobalVariable.appPath + "xj.ico";

            try

            {

                // The updater shortcut has a fixed name, so at most one of it exists on the
                // desktop.
                string filePath = Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.DesktopDirectory), "PLC编程软件升级工具.lnk");



                // An existing shortcut is kept as it is, so its target is not refreshed.
                if (File.Exists(filePath))

                {

                    return;

                }



                //把图片保存到本地

                if (GetIco(iconPath, 1))

                {

                    string path = GlobalVariable.appPath;



                    IWshRuntimeLibrary.IWshShell shell = new IWshRuntimeLibrary.WshShellClass();

                    IWshRuntimeLibrary.WshShortcut shortcut = (IWshRuntimeLibrary.WshShortcut)shell.CreateShortcut(filePath);

                    // Target is update.exe in the app folder, started with --ui.
                    shortcut.TargetPath = path + "\\update.exe"; //目标exe存放路径

                    shortcut.Arguments = "--ui";

                    shortcut.Description = "";

                    shortcut.WorkingDirectory = path;

                    shortcut.WindowStyle = 1;

                    shortcut.Save();



                    //删除ICO

                    FileHelper.delFile(iconPath);

                }

            }

            catch

            {



            }

        }



        /// <summary>
        /// Makes a version-specific shortcut whose name and target folder both use
        /// CommCall.GetVersionName(version) with spaces turned into underscores.
        /// </summary>
        static public void createAppUpdateShortCut(string version)

        {

            // A null or blank program name means there is no program shortcut to manage.
            if (GlobalVariable.clientUpgradeConfig.CallBackProgram == null ||

                GlobalVariable.clientUpgradeConfig.CallBackProgram.Trim() == "")

            {

                return;

            }



            string iconPath = GlobalVariable.appPath + GlobalVariable.clientUpgradeConfig.CallBackProgram + ".ico";

            try

            {

                string filePath = "";

                bool isSaveIco = false;

                if ("XDPPro".Equals(GlobalVariable.clientUpgradeConfig.CallBackProgram))

                {

                    filePath = Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.DesktopDirectory), "PLC编程工具软件"

                        + CommCall.GetVersionName(version).Replace(" ", "_") + ".lnk");

                    isSaveIco = GetIco(iconPath, 2);

                }

                else if ("Servo".Equals(GlobalVariable.clientUpgradeConfig.CallBackProgram))

                {

                    filePath = Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.DesktopDirectory), "Servo"

                        + CommCall.GetVersionName(version).Replace(" ", "_") + ".lnk");

                    isSaveIco = GetIco(iconPath, 3);

                }





                // For an unrecognised program name, filePath is still empty and no icon was saved,
                // so nothing is created below.
                if (File.Exists(filePath))

                {

                    return;

                }



                //把图片保存到本地

                if (isSaveIco)

                {

                    // If CommCall.GetVersionName returns "A B" for Servo, the shortcut is
                    // "ServoA_B.lnk" and targets appParentPath + "A_B\Servo.exe".
                    string path = GlobalVariable.appParentPath + CommCall.GetVersionName(version).Replace(" ", "_");



                    IWshRuntimeLibrary.IWshShell shell = new IWshRuntimeLibrary.WshShellClass();

                    IWshRuntimeLibrary.WshShortcut shortcut = (IWshRuntimeLibrary.WshShortcut)shell.CreateShortcut(filePath);

                    shortcut.TargetPath = path + "\\" + GlobalVariable.clientUpgradeConfig.CallBackProgram + ".exe"; //目标exe存放路径                

                    shortcut.Arguments = "";



                    if ("XDPPro".Equals(GlobalVariable.clientUpgradeConfig.CallBackProgram))

                    {

                        shortcut.Description = "PLC编程工具软件";

                    }

                    else if ("Servo".Equals(GlobalVariable.clientUpgradeConfig.CallBackProgram))

                    {

                        shortcut.Description = "伺服上位机软件";

                    }



                    // The working directory is appPath, not the version folder the target sits in.
                    shortcut.WorkingDirectory = GlobalVariable.appPath;

                    // The icon is taken from the target executable, so the saved .ico file only
                    // decides whether the shortcut is made.
                    shortcut.IconLocation = path + "\\" + GlobalVariable.clientUpgradeConfig.CallBackProgram + ".exe";

                    shortcut.WindowStyle = 1;

                    shortcut.Save();



                    //删除ICO

                    FileHelper.delFile(iconPath);

                }

            }

            catch

            {



            }

        }



        /// <summary>

        /// 更改桌面快捷方式的版本号，重新指向到版本路径下。

        /// </summary>

        static public void changeDesktopShortCut(string version)

        {

            // Rebuilds the fixed-name shortcut for the folder appParentPath + version, using
            // version as given, unlike createAppUpdateShortCut, which converts it through
            // CommCall.GetVersionName.
            if (GlobalVariable.clientUpgradeConfig.CallBackProgram == null ||

                GlobalVariable.clientUpgradeConfig.CallBackProgram.Trim() == "")

            {

                return;

            }



            string iconPath = GlobalVariable.appPath + GlobalVariable.clientUpgradeConfig.CallBackProgram + ".ico";

            try

            {

                string filePath = "";

                bool isSaveIco = false;

                if ("XDPPro".Equals(GlobalVariable.clientUpgradeConfig.CallBackProgram))

                {

                    filePath = Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.DesktopDirectory), "PLC编程工具软件.lnk");

                    isSaveIco = GetIco(iconPath, 2);

                }

                else if ("Servo".Equals(GlobalVariable.clientUpgradeConfig.CallBackProgram))

                {

                    filePath = Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.DesktopDirectory), "Servo.lnk");

                    isSaveIco = GetIco(iconPath, 3);

                }

                else

                {

                    // Unknown program names return before any icon is written or any shortcut
                    // touched.
                    return;

                }



                // If the icon cannot be written, the old shortcut stays in place.
                if (isSaveIco && File.Exists(filePath))

                {

                    // The fixed-name shortcut is replaced so it points at the given version
                    // folder.
                    File.Delete(filePath);

                }



                //把图片保存到本地

                if (isSaveIco)

                {

                    string path = GlobalVariable.appParentPath + version;



                    IWshRuntimeLibrary.IWshShell shell = new IWshRuntimeLibrary.WshShellClass();

                    IWshRuntimeLibrary.WshShortcut shortcut = (IWshRuntimeLibrary.WshShortcut)shell.CreateShortcut(filePath);

                    shortcut.TargetPath = path + "\\" + GlobalVariable.clientUpgradeConfig.CallBackProgram + ".exe"; //目标exe存放路径                

                    shortcut.Arguments = "";



                    if ("XDPPro".Equals(GlobalVariable.clientUpgradeConfig.CallBackProgram))

                    {

                        shortcut.Description = "PLC编程工具软件";

                    }

                    else if ("Servo".Equals(GlobalVariable.clientUpgradeConfig.CallBackProgram))

                    {

                        shortcut.Description = "伺服上位机软件";

                    }





                    shortcut.WorkingDirectory = GlobalVariable.appPath;

                    shortcut.IconLocation = path + "\\" + GlobalVariable.clientUpgradeConfig.CallBackProgram + ".exe";

                    shortcut.WindowStyle = 1;

                    shortcut.Save();



                    //删除ICO

                    FileHelper.delFile(iconPath);

                }

            }

            catch

            {



            }





        }



        /// <summary>

        /// 删除升级的客户端软件的快捷方式

        /// </summary>

        static public void delAppUpdateShortCut(string version, bool VersionConvert = true)

        {

            if (GlobalVariable.clientUpgradeConfig.CallBackProgram == null ||

                GlobalVariable.clientUpgradeConfig.CallBackProgram.Trim() == "")

            {

                return;

            }



            string filePath = "";



            // With VersionConvert true, the name is built as in createAppUpdateShortCut, so this
            // removes those shortcuts; false uses the version text directly.
            string version1 = version;

            if (VersionConvert)

            {

                version1 = CommCall.GetVersionName(version).Replace(" ", "_");

            }



            if ("XDPPro".Equals(GlobalVariable.clientUpgradeConfig.CallBackProgram))

            {

                filePath = Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.DesktopDirectory), "PLC编程工具软件" + version1 + ".lnk");

            }

            else if ("Servo".Equals(GlobalVariable.clientUpgradeConfig.CallBackProgram))

            {

                filePath = Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.DesktopDirectory), "Servo" + version1 + ".lnk");

            }

            else

            {

                return;

            }





            // There is no catch here, so a failure from FileHelper reaches the caller.
            if (FileHelper.ExistsFile(filePath))

            {

                FileHelper.delFile(filePath);

            }





        }



        /// <summary>
        /// Writes one embedded image resource to path: type 1 for the updater, 2 and 3 for the two
        /// programs. An existing file counts as success and is not rewritten.
        /// </summary>
        static public bool GetIco(string path, int type)

        {

            //判断图标文件是否存在，存在后返回true

            if (FileHelper.ExistsFile(path))

            {

                return true;

            }

            try

            {

                // FileMode.Create truncates any existing content; a type outside 1 to 3 leaves an
                // empty file and still returns true.
                using (FileStream fs = new FileStream(path, FileMode.Create))

                {

                    switch (type)

                    {

                        case 1:

                            update.Properties.Resources.xj.Save(fs);//把图片保存到本地

                            break;

                        case 2:

                            update.Properties.Resources.XDPPro.Save(fs);//把图片保存到本地

                            break;

                        case 3:

                            update.Properties.Resources.Servo.Save(fs);//把图片保存到本地

                            break;

                    }

                }



                FileHelper.SetFileVisiable(path);

                return true;

            }

            catch

            {

                // Any write failure returns false, which makes the callers skip the shortcut.
                return false;

            }



        }

    }

}
