/*
 * Lists tag kinds numbered 0 to 13, with InvalidValue set apart at 101.
 */
namespace CIntellisenseNS.CTags
{
    public enum TagType { Class, Define, Enumerator, Function, Enum, Local, Member, Namespace, Prototype, Struct, Typedef, Union, Variable, ExternVariable, InvalidValue = 101 };
}
