using System.DirectoryServices;

namespace GALHider
{
    /// <summary>
    /// One result of ConfirmNames' Continue: the entry and the text that Results shows for it.
    /// </summary>
    public struct m_ErrorStruct
    {
        public DirectoryEntry de;
        public string strResult;
    }
}
