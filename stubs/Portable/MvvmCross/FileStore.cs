// Stand-in for the MvvmCross File plugin: IMvxFileStore over files in the stand-in device's storage folder.
using System.IO;

namespace MvvmCross.Plugin.File
{
    /// <summary>
    /// Has only part of MvvmCross's IMvxFileStore, which also offers members such as FolderExists,
    /// GetFilesIn, TryMove and TryReadBinaryFile.
    /// </summary>
    public interface IMvxFileStore
    {
        bool Exists(string path);
        Stream OpenRead(string path);
        bool TryReadTextFile(string path, out string contents);
        void WriteFile(string path, string contents);
        bool DeleteFile(string path);
        void EnsureFolderExists(string folderPath);
        string NativePath(string path);
    }

    // Relative paths are taken inside StandIn.DeviceStorage.Folder.
    public class MvxFileStore : IMvxFileStore
    {
        static string FullPath(string path) => Path.Combine(StandIn.DeviceStorage.Folder, path);

        public string NativePath(string path) => FullPath(path);

        public void EnsureFolderExists(string folderPath) => Directory.CreateDirectory(FullPath(folderPath));

        public bool Exists(string path) => System.IO.File.Exists(FullPath(path));

        public Stream OpenRead(string path)
        {
            var full = FullPath(path);
            return System.IO.File.Exists(full) ? System.IO.File.OpenRead(full) : null;
        }

        public bool TryReadTextFile(string path, out string contents)
        {
            var full = FullPath(path);
            contents = System.IO.File.Exists(full) ? System.IO.File.ReadAllText(full) : null;
            return contents != null;
        }

        public void WriteFile(string path, string contents)
        {
            var full = FullPath(path);
            Directory.CreateDirectory(Path.GetDirectoryName(full));
            System.IO.File.WriteAllText(full, contents);
        }

        public bool DeleteFile(string path)
        {
            var full = FullPath(path);
            if (!System.IO.File.Exists(full))
                return false;
            System.IO.File.Delete(full);
            return true;
        }
    }
}
