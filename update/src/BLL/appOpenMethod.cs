/*
 * Two ways the main program can be launched.
 */
using System.IO.Compression;
using System.IO.Pipes;
using System.Security.Principal;

namespace update.BLL
{
    // 启动程序的方式
    enum appOpenMethod
    {
        normal,
        menu
    }
}
