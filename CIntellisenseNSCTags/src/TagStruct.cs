/*
 * Records a tag's name, file, kind, definition text and line number, plus a parent's type and
 * name.
 */
namespace CIntellisenseNS.CTags
{
    public struct TagInfo
    {
        public string TagName;
        public string File;
        public TagType TagType;
        public string TagDefine;

        public int TagLineNum;

        public TagParentSt TagParent;
    }

    public struct TagParentSt
    {
        public string ParentType;

        public string ParentName;
    }
}
