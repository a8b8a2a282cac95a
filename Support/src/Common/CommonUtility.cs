/*
 * Limits instruction comment text to CommentMaxLength characters. CheckCommentLength cuts longer
 * text down, while the IsCommentOutOfRange overloads only report whether any given string is
 * longer; the single-string form wraps its argument in a one-item list.
 */
using System.Collections.Generic;
using System.Threading;

namespace Support.Common
{
    public class CommonUtility
    {
        public const int CommentMaxLength = 1000;

        /// <summary>
        /// A named semaphore with one slot, so every user of the name "AccDataFolder" on the
        /// machine, in this process or another, waits on the same count.
        /// </summary>
        public static Semaphore AccDataSemaphore = new Semaphore(1, 1, "AccDataFolder");
        public static string CheckCommentLength(string instComment)
        {
            if (!string.IsNullOrEmpty(instComment) && instComment.Length > CommentMaxLength)
            {
                // Null and empty text pass through unchanged; e.g. 1200 characters come back as
                // the first 1000.
                return instComment.Substring(0, CommentMaxLength);
            }
            return instComment;
        }
        public static bool IsCommentOutOfRange(string comment)
        {
            return IsCommentOutOfRange(new List<string> { comment });
        }
        public static bool IsCommentOutOfRange(IEnumerable<string> comment)
        {
            foreach (string com in comment)
            {
                if (com.Length > CommentMaxLength)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
