// Stands in for the EasyStorage library (save devices over the console's storage), which no
// registry serves: only the members the game calls. The device is a folder on this machine: the
// folder named by the environment variable OTD_SAVE_DIR if it is set, else the user's own data
// folder (Environment.SpecialFolder.LocalApplicationData), with a subfolder per container. The
// device is chosen on the component's first Update after PromptForDevice, which raises
// DeviceSelected. Saves and loads run at once on the caller's thread, before they return.
using System;
using System.IO;
using Microsoft.Xna.Framework;

namespace EasyStorage
{
    /// <summary>
    /// Writes or reads a file's contents through the stream it is handed.
    /// </summary>
    public delegate void FileAction(Stream stream);

    public enum SaveDeviceEventResponse
    {
        Nothing,
        Force
    }

    public class SaveDeviceEventArgs : EventArgs
    {
        public SaveDeviceEventResponse Response { get; set; }
    }

    public interface IAsyncSaveDevice
    {
        void SaveAsync(string containerName, string fileName, FileAction saveAction);
        void LoadAsync(string containerName, string fileName, FileAction loadAction);
        bool FileExists(string containerName, string fileName);
    }

    public class SharedSaveDevice : GameComponent, IAsyncSaveDevice
    {
        bool prompted;

        /// <summary>
        /// Raised on the Update after PromptForDevice, once the device is ready.
        /// </summary>
        public event EventHandler DeviceSelected;

        // A folder is never cancelled or disconnected: these are never raised.
        public event EventHandler<SaveDeviceEventArgs> DeviceSelectorCanceled
        {
            add { }
            remove { }
        }

        public event EventHandler<SaveDeviceEventArgs> DeviceDisconnected
        {
            add { }
            remove { }
        }

        public SharedSaveDevice()
            : base(null)
        {
        }

        public void PromptForDevice()
        {
            prompted = true;
        }

        public override void Update(GameTime gameTime)
        {
            if (prompted)
            {
                prompted = false;
                DeviceSelected?.Invoke(this, EventArgs.Empty);
            }
        }

        public void SaveAsync(string containerName, string fileName, FileAction saveAction)
        {
            string path = PathOf(containerName, fileName);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (FileStream stream = File.Create(path))
            {
                saveAction(stream);
            }
        }

        public void LoadAsync(string containerName, string fileName, FileAction loadAction)
        {
            using (FileStream stream = File.OpenRead(PathOf(containerName, fileName)))
            {
                loadAction(stream);
            }
        }

        public bool FileExists(string containerName, string fileName)
        {
            return File.Exists(PathOf(containerName, fileName));
        }

        static string PathOf(string containerName, string fileName)
        {
            string root = Environment.GetEnvironmentVariable("OTD_SAVE_DIR");
            if (string.IsNullOrEmpty(root))
                root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            return Path.Combine(root, containerName, fileName);
        }
    }
}
