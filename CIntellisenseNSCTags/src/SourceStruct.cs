/*
 * Holds one source file and its header files, each as a file name and text.
 */
using System.Collections.Generic;

namespace CIntellisenseNS.CTags
{
    public struct CSourceStruct
    {
        public CFileContent SourceFile;
        public List<CFileContent> IncHeadFiles;
    }
    public struct CFileContent
    {
        public string FileName;
        public string FileText;
    }
}
