using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage; 
using System.IO;

namespace ValvaRio
{
    /// <summary>
    /// Stores a player-made level: a 1280x720 buffer of four bytes per pixel, a name, a base level
    /// index and a made flag. It is saved to and loaded from created_level, in the same container
    /// that holds the scores.
    /// </summary>
    public class customLevel
    {
        public int baseLevel;
        public byte[] bgCol;
        public string name;
        public bool made;

        public customLevel()
        {
            name = "new level";
            // 3,686,400 bytes.
            bgCol = new byte[1280*720*4];
            baseLevel = 0;
            made = false;
        }

        public void SaveData(StorageDevice Device)
        {
            if (Device != null && Device.IsConnected)
            {
                StorageContainer container = Device.OpenContainer("The_Lords_Personal_Data");

                string filename = Path.Combine(container.Path, "created_level");

                // Clears the previous file so the rewrite starts empty.
                File.Delete(filename);

                FileStream fs = File.Open(filename, FileMode.OpenOrCreate);

                BinaryWriter writer = new BinaryWriter(fs);

                // BinaryWriter writes a byte array raw, without a length prefix. LoadData
                // therefore reads back exactly 1280*720*4 bytes, and changing the buffer size
                // would misalign every field after it.
                writer.Write(bgCol);
                // Strings are written with a length prefix, which ReadString relies on.
                writer.Write(name);
                writer.Write(baseLevel);
                writer.Write(made);

                writer.Flush();
                fs.Close();

                container.Dispose();
            }
        }

        public void LoadData(StorageDevice Device)
        {
            if (Device != null && Device.IsConnected)
            {
                StorageContainer container = Device.OpenContainer("The_Lords_Personal_Data");

                string filename = Path.Combine(container.Path, "created_level");

                if (File.Exists(filename))
                {
                    FileStream fs = File.Open(filename, FileMode.OpenOrCreate, FileAccess.Read);
                    BinaryReader reader = new BinaryReader(fs);

                    // The field order must match SaveData: buffer, name, baseLevel, made.
                    bgCol = reader.ReadBytes(1280 * 720 * 4);
                    name = reader.ReadString();
                    baseLevel = reader.ReadInt32();
                    made = reader.ReadBoolean();

                    reader.Close();
                    fs.Close();
                }
                container.Dispose();
            }
        }
    }
}
