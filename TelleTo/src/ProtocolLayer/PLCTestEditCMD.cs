using CommandHandling;
using TelleTo;
using DataCodec;
using DataErrors;

namespace TelleTo.ProtocolLayer
{
    /// <summary>
    /// 编辑梯形图操作
    /// </summary>   
    public struct EditLadCMD
    {
        public int ID;
        /// <summary>
        /// Opt is an EditOptEnum value such as Copy, Paste or Undo.
        /// </summary>
        public int Opt;
    }

    #region 节点编辑结构类型
    /// <summary>
    /// 编辑对象类型定义(节点编辑 注释编辑)
    /// </summary>
    public enum EditOptEnum
    {
        //操作类型
        Copy = 1,    //复制
        Paste = 2,   //粘贴
        Cut = 3,    //剪切
        Del = 4,    //删除
        Redo = 5,   //重做
        Undo = 6,   //撤销
        InsertOneRow = 7,   //插入一行
        /// <summary>
        /// Value 8 is not used; keep the numbers unchanged, since clients send them as int.
        /// </summary>
        DelOneRow = 9,

        /// <summary>
        /// Values from 50 and from 100 form separate groups, so operation codes and target codes do
        /// not overlap.
        /// </summary>
        LadExp = 50,     //图形化模式

        //编辑对象类型
        Edit_Node = 100,        //操作对象为节点    
        /// <summary>
        /// Implicitly 101.
        /// </summary>
        Edit_Comment,          //操作对象为注释 

    }
    #endregion

    /// <summary>
    /// 梯形图编辑参数
    /// </summary>
    public struct EditLadNodeCMD
    {
        public int ID;
        /// <summary>
        /// Opt picks the operation, and Row and Col pick the ladder cell it acts on.
        /// </summary>
        public int Opt;
        public int Row;
        public int Col;
        public string InstStr;
    }

    /// <summary>
    /// 梯形图编辑注释参数
    /// </summary>
    public struct EditRegCommentCMD
    {
        public int ID;
        /// <summary>
        /// Expected to be an EditOptEnum value.
        /// </summary>
        public int Opt;
        public string RegName;
        public string CommentStr;
    }

    /// <summary>
    /// 切换注释显示开关
    /// </summary>
    public  struct SwitchCommentCMD
    {
        public int ID;
        public bool Open_Close;
    }

    /// <summary>
    /// 切换监视开关
    /// </summary>
    public struct SwitchMonitorCMD
    {
        public int ID;
        public bool Open_Close;
    }


    /// <summary>
    /// 梯形图展开
    /// </summary>
    public struct LadExpCMD 
    {
        public int ID;
        public int Opt;
        public int Row;
    }
}
