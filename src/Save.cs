/*
 * Keeps three 11-entry score tables and a music flag, and writes them to or reads them from a file
 * named savefile in a storage container. The write order must match the read order exactly: score,
 * mscore and iscore interleaved per index, then the music bool. Both methods do nothing when the
 * device is null or disconnected.
 */
using System.IO;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Graphics;

namespace ValvaRio
{
    public class Save
    {
        public int[] score;
        public int[] mscore;
        public int[] iscore;
        public bool music;

        public Save()
        {
            score = new int[11];
            mscore = new int[11];
            iscore = new int[11];
            for (int i = 0; i < 11; i++)
            {
                score[i] = 0;
                iscore[i] = 0;
                mscore[i] = 0;
            }

            // Music is on until a save file says otherwise.
            music = true;
        }

        public void SaveData(StorageDevice Device)
        { 
            if (Device != null && Device.IsConnected)
            {
                StorageContainer container = Device.OpenContainer("The_Lords_Personal_Data");

                string filename = Path.Combine(container.Path, "savefile");

                // Removes any earlier file first, so no stale trailing bytes remain after the new,
                // shorter-or-equal write.
                File.Delete(filename);

                FileStream fs = File.Open(filename, FileMode.OpenOrCreate);

                BinaryWriter writer = new BinaryWriter(fs);

                // Writes 33 four-byte ints plus one bool byte, 133 bytes in all.
                for (int i = 0; i < 11; i++)
                {
                    writer.Write(score[i]);
                    writer.Write(mscore[i]);
                    writer.Write(iscore[i]); 
                }
                writer.Write(music);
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

                string filename = Path.Combine(container.Path, "savefile");

                // Without a save file, the fields keep their constructor defaults.
                if (File.Exists(filename))
                {
                    FileStream fs = File.Open(filename, FileMode.OpenOrCreate, FileAccess.Read);
                    BinaryReader reader = new BinaryReader(fs);
                    for (int i = 0; i < 11; i++)
                    {
                        score[i] = reader.ReadInt32();
                        mscore[i] = reader.ReadInt32();
                        iscore[i] = reader.ReadInt32();
                    }
                    music = reader.ReadBoolean();
                    reader.Close();
                    fs.Close();
                }
                // The container is released whether or not a file was found.
                container.Dispose();
            }
        }

        public void Draw(SpriteBatch SB, SpriteFont font)
        { 
        }
    }
}
