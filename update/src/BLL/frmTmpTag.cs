/*
 * Loads and saves Config.xml in GlobalVariable.appPath as a ClientUpgradeConfig, and checks that a
 * tag string is 1 to 96 ASCII letters or digits. Loading also rewrites the Tag field in memory.
 */
using System.IO;

using System.Windows.Forms;

using Peltaro.Entity;

using Peltaro.Util;

using System.Text.RegularExpressions;



namespace update.BLL

{

    public class frmTmpTag

    {



        /// <summary>

        /// 加载修改Config.xml文件的tag标签对应的值。

        /// </summary>

        public ClientUpgradeConfig MapConfigInfo()

        {

            string path = GlobalVariable.appPath + "Config.xml";

            if (File.Exists(path))

            {

                try

                {

                    ClientUpgradeConfig clientUpgradeConfig = XmlHelper.DeserializeXMLFile<ClientUpgradeConfig>(path);

                    if (clientUpgradeConfig == null)

                    {

                        return null;

                    }



                    // Each space-separated token is cut before its first '('; for example, "A(1)
                    // B(2)" becomes "A B". A token with no '(', including the empty tokens from an
                    // empty Tag or doubled spaces, makes Substring throw, and the catch returns
                    // null.
                    string[] tmpArrays = clientUpgradeConfig.Tag.Split(' ');

                    string str = "";



                    foreach (var t in tmpArrays)

                    {

                        str += t.Substring(0, t.IndexOf('(')) + " ";

                    }



                    if (!string.IsNullOrEmpty(str))

                    {

                        // Drops the trailing space added after the last token.
                        str = str.Substring(0, str.Length - 1);

                    }



                    clientUpgradeConfig.Tag = str;



                    return clientUpgradeConfig;



                }

                catch

                {

                    return null;

                }

            }

            else

            {

                return null;

            }





        }



        /// <summary>

        /// 写入Config.xml文件。

        /// </summary>

        public bool SaveConfig(ClientUpgradeConfig clientUpgradeConfig = null)

        {

            string path = GlobalVariable.appPath + "Config.xml";

            // Only an existing file is overwritten; a missing Config.xml returns false without
            // being created.
            if (FileHelper.ExistsFile(path))

            {

                try

                {

                    if (clientUpgradeConfig == null)

                    {

                        // With no argument, the global configuration is saved.
                        XmlHelper.SerializeXMLFile(GlobalVariable.clientUpgradeConfig, path);



                    }

                    else

                    {

                        XmlHelper.SerializeXMLFile(clientUpgradeConfig, path);

                    }



                    return true;

                }

                catch

                {

                    return false;

                }



            }

            else

            {

                return false;

            }





        }





        /// <summary>

        /// 检验tag输入的合法性，允许大小写：A-Za-z0-9

        /// </summary>

        public bool checkIllegalTag(string clientTag)

        {

            if (!string.IsNullOrEmpty(clientTag))

            {

                // Null or empty input has already returned false before the pattern is tried.
                Regex re = new Regex("^[A-Za-z0-9]{1,96}$");

                return re.IsMatch(clientTag);

            }



            return false;

        }

    }



}
