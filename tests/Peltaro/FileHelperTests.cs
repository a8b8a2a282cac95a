using System.Collections.Generic;
using System.Linq;
using System.IO;
using Peltaro.Util;
using Xunit;

namespace Tests.Peltaro
{
    public class FileHelperTests
    {
        [Fact]
        public void Md5OfFileIsLowerCaseHexAndMissingFileGivesNull()
        {
            string dir = TestDir.Make();
            string file = Path.Combine(dir, "a.txt");
            File.WriteAllText(file, "abc");
            // The expected value is the lower-case hex MD5 digest of the three bytes "abc".
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", FileHelper.GetMD5HashFromFile(file));
            // A missing file gives null rather than an exception.
            Assert.Null(FileHelper.GetMD5HashFromFile(Path.Combine(dir, "missing.txt")));
        }

        [Fact]
        public void VersionNameTurnsInternalNameIntoDisplayName()
        {
            // Name_Vversion becomes "Vversion Name". With four version parts the last one goes
            // onto the name, and text already in display form is returned unchanged.
            Assert.Equal("V3.7 XDPPro", FileHelper.GetVersionName("XDPPro_V3.7"));
            Assert.Equal("V3.7.4 XDPPro.1", FileHelper.GetVersionName("XDPPro_V3.7.4.1"));
            Assert.Equal("V3.7 XDPPro", FileHelper.GetVersionName("V3.7 XDPPro"));
        }

        [Fact]
        public void CopyOldToNewCopiesOnlyUnchangedServerFiles()
        {
            // The trailing separator is needed because paths below are built by concatenation.
            string root = TestDir.Make() + Path.DirectorySeparatorChar;
            // Old files live under the display-form folder, although the call passes the internal
            // name.
            string oldDir = Path.Combine(root, "V1.0_XDPPro");
            Directory.CreateDirectory(oldDir);
            foreach (string name in new[] { "deleted.txt", "changed.txt", "same.txt", "local.txt" })
                File.WriteAllText(Path.Combine(oldDir, name), name);
            string sep = Path.DirectorySeparatorChar.ToString();
            // The delete and change lists use backslashes, while the server list uses the platform
            // separator.
            var delList = new List<string> { root + "XDPPro_V1.0\\deleted.txt" };
            var changed = new List<string> { root + "XDPPro_V2.0\\changed.txt" };
            var svrFiles = new List<string> { sep + "deleted.txt", sep + "changed.txt", sep + "same.txt" };

            Assert.True(FileHelper.CopyOldToNew(root + "XDPPro_V1.0", root + "XDPPro_V2.0", delList, "XDPPro_V1.0", "XDPPro_V2.0", changed, svrFiles));

            string newDir = Path.Combine(root, "V2.0_XDPPro");
            // Deleted and changed files are skipped, and local.txt is not copied because it is not
            // in the server list.
            Assert.Equal(new[] { "same.txt" }, Directory.GetFiles(newDir).Select(Path.GetFileName).ToArray());

            // A subfolder whose files cannot be copied (its name is taken by a file) fails the whole copy.
            Directory.CreateDirectory(Path.Combine(oldDir, "sub"));
            File.WriteAllText(Path.Combine(oldDir, "sub", "inner.txt"), "inner");
            // A file named sub in the target blocks creating the folder.
            File.WriteAllText(Path.Combine(newDir, "sub"), "file");
            svrFiles.Add(sep + "sub" + sep + "inner.txt");
            Assert.False(FileHelper.CopyOldToNew(root + "XDPPro_V1.0", root + "XDPPro_V2.0", delList, "XDPPro_V1.0", "XDPPro_V2.0", changed, svrFiles));
        }
    }
}
