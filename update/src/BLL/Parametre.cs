using System.Collections.Generic;



using Peltaro.Entity;



namespace update.BLL

{
    /// <summary>

    /// 软件升级参数类

    /// </summary>

    public class Parametre

    {

        /// <summary>

        /// 源版本

        /// </summary>

        public string sVersion { get; set; }



        /// <summary>

        /// 源版本路径

        /// </summary>

        public string sVersionPath { get; set; }



        /// <summary>

        /// 目的版本

        /// </summary>

        public string tVersion { get; set; }



        /// <summary>

        /// 需要比较的不同文件；返回值

        /// </summary>

        public List<OperateFileInfo> compDiffFileInfos { get; set; }



        /// <summary>

        /// 需要下载文件列表

        /// </summary>

        public List<OperateFileInfo> downloadList { get; set; }



        /// <summary>

        /// 删除文件列表

        /// </summary>

        public List<OperateFileInfo> delList { get; set; }



        /// <summary>

        /// 操作类型：1：增量升级，2正常升级

        /// </summary>

        public int operateVersionType { get; set; }



        /// <summary>

        /// 如果是增量升级，则必须要比较版本文件，返回值

        /// </summary>

        public FileCompareStatus fileCompareStatus { get; set; }



      

    }

}
