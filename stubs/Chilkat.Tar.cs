/*
 * Stand-in for Chilkat.Tar (a licensed library, not served). The archive work is done with
 * SharpZipLib. UnlockComponent is the library's licence check: no code unlocks this stand-in.
 */
using System.IO;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Tar;

namespace Chilkat
{
    public class Tar
    {
        private string root;

        public string WriteFormat { get; set; }

        public bool UnlockComponent(string unlockCode)
        {
            return false;
        }

        public bool AddDirRoot(string path)
        {
            root = path;
            return Directory.Exists(path);
        }

        public bool WriteTarGz(string path)
        {
            using (Stream gzip = new GZipOutputStream(File.Create(path)))
            using (TarArchive archive = TarArchive.CreateOutputTarArchive(gzip, TarBuffer.DefaultBlockFactor, System.Text.Encoding.UTF8))
            {
                archive.RootPath = Path.GetDirectoryName(Path.GetFullPath(root)).Replace('\\', '/');
                foreach (string file in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
                    archive.WriteEntry(TarEntry.CreateEntryFromFile(file), false);
            }
            return true;
        }
    }
}
