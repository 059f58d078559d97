// Stand-in for Microsoft.Xna.Framework.Storage (XNA 3.1), which MonoGame does not have:
// a storage device is a folder of this machine, a container a folder in it named after the title.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        // the folder that holds the containers; a setting, by default the user's local application data
        public static string RootPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

        public bool IsConnected { get { return Directory.CreateDirectory(RootPath).Exists; } }

        public StorageContainer OpenContainer(string titleName)
        {
            return new StorageContainer(Path.Combine(RootPath, titleName), titleName);
        }
    }

    public class StorageContainer : IDisposable
    {
        public static string TitleLocation { get { return AppContext.BaseDirectory; } }

        public string Path { get; private set; }
        public string TitleName { get; private set; }

        public StorageContainer(string path, string titleName)
        {
            Path = path;
            TitleName = titleName;
            Directory.CreateDirectory(path);
        }

        public void Delete()
        {
            Directory.Delete(Path, true);
        }

        public void Dispose() { }
    }
}
