// Stand-in for Microsoft.Xna.Framework.Storage, the Xbox 360 storage device, which MonoGame does not
// have: a container is a folder under RootPath on this machine (the user's local application data
// folder unless a test points it elsewhere).
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        public static string RootPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);

        public bool IsConnected
        {
            get { return true; }
        }

        public StorageContainer OpenContainer(string titleName)
        {
            return new StorageContainer(Directory.CreateDirectory(System.IO.Path.Combine(RootPath, titleName)).FullName);
        }
    }

    public class StorageContainer : IDisposable
    {
        public string Path;

        public StorageContainer(string path)
        {
            Path = path;
        }

        public void Dispose() { }
    }
}
