// Stand-in for Windows Script Host's shortcut objects (the IWshRuntimeLibrary COM interop that
// the updater uses). Save writes the shortcut as a plain text file of its properties.
using System.IO;

namespace IWshRuntimeLibrary
{
    public interface IWshShell
    {
        object CreateShortcut(string pathLink);
    }

    public interface WshShortcut
    {
        string TargetPath { get; set; }
        string Arguments { get; set; }
        string Description { get; set; }
        string WorkingDirectory { get; set; }
        string IconLocation { get; set; }
        int WindowStyle { get; set; }
        void Save();
    }

    public class WshShellClass : IWshShell
    {
        public object CreateShortcut(string pathLink)
        {
            return new Shortcut(pathLink);
        }

        private class Shortcut : WshShortcut
        {
            private readonly string _path;

            internal Shortcut(string path)
            {
                _path = path;
            }

            public string TargetPath { get; set; }
            public string Arguments { get; set; }
            public string Description { get; set; }
            public string WorkingDirectory { get; set; }
            public string IconLocation { get; set; }
            public int WindowStyle { get; set; }

            public void Save()
            {
                Directory.CreateDirectory(Path.GetDirectoryName(_path));
                File.WriteAllLines(_path, new[]
                {
                    "TargetPath=" + TargetPath, "Arguments=" + Arguments, "Description=" + Description,
                    "WorkingDirectory=" + WorkingDirectory, "IconLocation=" + IconLocation, "WindowStyle=" + WindowStyle
                });
            }
        }
    }
}
