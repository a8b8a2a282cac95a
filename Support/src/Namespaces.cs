// Namespaces that this part's files import; the types they hold live in other parts of the suite
// and none of them is used here.
namespace Support.UI { }
namespace Support.Project { }
namespace Support.ConstDef { }
namespace Support.InstInfoNS.Announce { }
namespace Ast { }
namespace Ast.DataTypeObj { }
namespace Ast.OPS_Inst { }
