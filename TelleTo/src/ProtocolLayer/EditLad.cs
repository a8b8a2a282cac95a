/*
 * Handles EditLad. It picks an action from the request's Opt value and deserializes the same JSON
 * again into the type that action needs. The server's result string is then wrapped as the reply.
 */
using Newtonsoft.Json;

namespace TelleTo.ProtocolLayer
{
    class EditLad : IPLCTestCMD
    {
        public PLCTestCMDType CMDType
        {
            get { return PLCTestCMDType.EditLad; }
        }

        /// <summary>
        /// 处理命令
        /// </summary>
        public string HandleCMD(string jsonStr, IPLCTestServer server)
        {
            var cmd = JsonConvert.DeserializeObject<EditLadCMD>(jsonStr);
            // Any Opt matched by no branch below, e.g. 10 or 60, leaves result empty, and that
            // empty string is what gets wrapped and returned.
            string result = "";

            // 梯形图编辑基础操作
            if (cmd.Opt <= 9)
            {
                // Every Opt of 9 or less, negatives included, takes this branch.
                result = server.EditLad(cmd.Opt);
            }
            // 梯形图展开
            else if (cmd.Opt == 50)
            {
                var ladExpcmd =JsonConvert.DeserializeObject<LadExpCMD>(jsonStr);

                result = server.LadExpand(ladExpcmd.Row);
            }
            // 梯形图节点编辑
            else if (cmd.Opt == 100)
            {
                var cmdEditLadNode=JsonConvert.DeserializeObject<EditLadNodeCMD>(jsonStr);
                result=server.EditLadNode(cmdEditLadNode.Row,cmdEditLadNode.Col,cmdEditLadNode.InstStr);
            }
            // 梯形图批注
            else if (cmd.Opt == 101)
            {
                var cmdEditRegComment = JsonConvert.DeserializeObject<EditRegCommentCMD>(jsonStr);
                result = server.EditRegComment(cmdEditRegComment.RegName,cmdEditRegComment.CommentStr);
            }

            string json = JsonConvert.SerializeObject(PLCTestCMDHandler.GetResultString(result));
            return json;
        }

    }
}
