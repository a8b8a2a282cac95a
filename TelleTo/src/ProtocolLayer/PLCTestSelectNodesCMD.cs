/*
 * Holds ladder points given as row and column, a node-selection request, and a request naming
 * where to write the node info file.
 */
using CommandHandling;
using TelleTo;
using DataCodec;
using DataErrors;

namespace TelleTo.ProtocolLayer
{
    public struct Point
    {
        public int Row;
        public int Col;
    }

    /// <summary>
    /// 选中梯形图中节点，以行和列的格式
    /// </summary>    
    public struct SelectNodesCMD
    {
        public int ID;
        /// <summary>
        /// This is one string, while IPLCTestServer.SelectNodes takes a List of Point.
        /// </summary>
        public string PointLst;
    }    

    /// <summary>
    /// 生成梯形图节点信息文件
    /// </summary>
    public struct Create_Lad_NodesInfo_FileCMD
    {
        public int ID;
        public string Path;
    }
}
