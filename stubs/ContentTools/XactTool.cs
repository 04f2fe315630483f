// Stand-in for Microsoft's XACT tool: writes the XACT project's four files in the form MonoGame's
// AudioEngine (.xgs), WaveBank (.xwb) and SoundBank (.xsb) read them. The game's sounds and songs
// are missing, so every wave is silence (16-bit mono PCM): short for an effect, longer for a song.
// Categories are Default and Music; the cues are the names SoundManager plays. Each song cue loops
// its wave. MonoGame's DesktopGL does not stream XACT wave banks (a streamed wave throws when
// played), so the song cues play copies of the songs in the in-memory Wave Bank, while
// Music Bank.xwb, which SoundManager opens streamed, holds the songs themselves.
using System.IO;
using System.Text;

namespace ContentTools
{
    static class XactTool
    {
        static readonly string[] soundNames = { "sfx_confirm", "sfx_select", "sfx_explosion", "sfx_explosion2", "sfx_gun",
            "sfx_cancel", "sfx_jump", "sfx_levelDown", "sfx_levelUp", "sfx_hit", "sfx_laser", "sfx_smashglass", "sfx_charge" };
        static readonly string[] bgmNames = { "bgm_rainbowrunner", "bgm_shroudedinred", "bgm_blacksea",
            "bgm_bluesteel", "bgm_whiteskies", "bgm_auruminc" };
        static readonly string[] categoryNames = { "Default", "Music" };

        const int SampleRate = 22050;
        const int EffectBytes = SampleRate / 10 * 2; // 0.1 s
        const int SongBytes = SampleRate * 2 * 2;    // 2 s
        const byte ZeroDecibels = 0xb4;

        public static void Write(string folder)
        {
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(Path.Combine(folder, "GameAudio.xgs"), Settings());

            int[] waveBank = new int[soundNames.Length + bgmNames.Length];
            int[] musicBank = new int[bgmNames.Length];
            for (int i = 0; i < waveBank.Length; i++)
                waveBank[i] = i < soundNames.Length ? EffectBytes : SongBytes;
            for (int i = 0; i < musicBank.Length; i++)
                musicBank[i] = SongBytes;
            File.WriteAllBytes(Path.Combine(folder, "Wave Bank.xwb"), WaveBank("Wave Bank", waveBank));
            File.WriteAllBytes(Path.Combine(folder, "Music Bank.xwb"), WaveBank("Music Bank", musicBank));
            File.WriteAllBytes(Path.Combine(folder, "Sound Bank.xsb"), SoundBank());
        }

        // Global settings: the categories, no variables, curves or reverb.
        static byte[] Settings()
        {
            const int headerSize = 77, categorySize = 10;
            MemoryStream stream = new MemoryStream();
            BinaryWriter w = new BinaryWriter(stream);
            w.Write(Encoding.ASCII.GetBytes("XGSF"));
            w.Write((ushort)0); w.Write((ushort)42); w.Write((ushort)0); // tool version, format, crc
            // XACT stamps the build time here; writing zero instead makes every build give the
            // same bytes.
            w.Write(0); w.Write(0); w.Write((byte)3);                    // last modified, platform
            w.Write((ushort)categoryNames.Length); w.Write((ushort)0);   // categories, variables
            w.Write((ushort)0); w.Write((ushort)0);
            w.Write((ushort)0); w.Write((ushort)0); w.Write((ushort)0);  // curves, DSP presets and parameters
            w.Write(headerSize); w.Write(0);                             // categories, variables
            w.Write(0); w.Write(0); w.Write(0); w.Write(0);
            w.Write(headerSize + categorySize * categoryNames.Length); w.Write(0); // category names, variable names
            w.Write(0); w.Write(0); w.Write(0);                          // curves, DSP presets and parameters
            for (int i = 0; i < categoryNames.Length; i++)
            {
                bool music = categoryNames[i] == "Music";                // one song: a new one replaces the oldest
                w.Write((byte)(music ? 1 : 0xff));                       // instance limit, none for Default
                w.Write((ushort)0); w.Write((ushort)0); w.Write((byte)(music ? 2 << 3 : 0)); w.Write((ushort)0);
                w.Write(ZeroDecibels);
                w.Write((byte)(music ? 3 : 2));                          // public, background music
            }
            foreach (string name in categoryNames)
            {
                w.Write(Encoding.ASCII.GetBytes(name));
                w.Write((byte)0);
            }
            return stream.ToArray();
        }

        // A bank of silent waves, one entry a wave, in the order of the lengths given.
        static byte[] WaveBank(string name, int[] lengths)
        {
            const int dataOffset = 52, dataSize = 96, entryOffset = dataOffset + dataSize, entrySize = 24;
            int playRegion = entryOffset + entrySize * lengths.Length, total = 0;
            foreach (int length in lengths)
                total += length;

            MemoryStream stream = new MemoryStream();
            BinaryWriter w = new BinaryWriter(stream);
            w.Write(Encoding.ASCII.GetBytes("WBND"));
            w.Write(46); w.Write(44);                                    // version, header version
            w.Write(dataOffset); w.Write(dataSize);
            w.Write(entryOffset); w.Write(entrySize * lengths.Length);
            // XACT can also write entry names; without them a wave is found only by its index,
            // which is how the cues name it.
            w.Write(0); w.Write(0); w.Write(0); w.Write(0);             // no seek tables, no entry names
            w.Write(playRegion); w.Write(total);
            w.Write(0); w.Write(lengths.Length);                         // flags, entries
            byte[] bankName = new byte[64];
            Encoding.ASCII.GetBytes(name).CopyTo(bankName, 0);
            w.Write(bankName);
            w.Write(entrySize); w.Write(0); w.Write(4);                  // entry size, name size, alignment
            w.Write(new byte[dataSize - 84]);
            int format = (1 << 2) | (SampleRate << 5) | (2 << 23) | (1 << 31); // PCM, mono, 16-bit
            int offset = 0;
            foreach (int length in lengths)
            {
                w.Write((length / 2) << 4);                              // duration in samples
                w.Write(format); w.Write(offset); w.Write(length);
                w.Write(0); w.Write(0);                                  // no loop region
                offset += length;
            }
            w.Write(new byte[total]);
            return stream.ToArray();
        }

        // One simple cue a name: effects are simple sounds in Default, songs are looping one-clip
        // sounds in Music.
        static byte[] SoundBank()
        {
            const int headerSize = 74, bankNamesOffset = headerSize, cueNamesOffset = bankNamesOffset + 2 * 64;
            const int effectSoundSize = 12, songSoundSize = 10 + 9 + 17;
            int cueCount = soundNames.Length + bgmNames.Length;
            StringBuilder cueNames = new StringBuilder();
            foreach (string name in soundNames) cueNames.Append(name).Append('\0');
            foreach (string name in bgmNames) cueNames.Append(name).Append('\0');
            int cuesOffset = cueNamesOffset + cueNames.Length;
            int soundsOffset = cuesOffset + 5 * cueCount;

            MemoryStream stream = new MemoryStream();
            BinaryWriter w = new BinaryWriter(stream);
            w.Write(Encoding.ASCII.GetBytes("SDBK"));
            w.Write((ushort)0); w.Write((ushort)43); w.Write((ushort)0); // tool version, format, crc
            w.Write(0); w.Write(0); w.Write((byte)1);                    // last modified, platform
            w.Write((ushort)cueCount); w.Write((ushort)0);               // simple cues, complex cues
            w.Write((ushort)0); w.Write((ushort)cueCount);
            w.Write((byte)2);                                            // wave banks
            w.Write((ushort)cueCount); w.Write((ushort)cueNames.Length); w.Write((ushort)0);
            w.Write(cuesOffset); w.Write(0); w.Write(cueNamesOffset); w.Write(0);
            w.Write(0); w.Write(0); w.Write(bankNamesOffset);            // variation tables, wave bank names
            w.Write(0); w.Write(0); w.Write(soundsOffset);               // name hashes, sounds
            foreach (string bank in new[] { "Wave Bank", "Music Bank" })
            {
                byte[] bankName = new byte[64];
                Encoding.ASCII.GetBytes(bank).CopyTo(bankName, 0);
                w.Write(bankName);
            }
            w.Write(Encoding.ASCII.GetBytes(cueNames.ToString()));
            for (int i = 0; i < cueCount; i++)
            {
                w.Write((byte)0);
                w.Write(i < soundNames.Length ? soundsOffset + effectSoundSize * i
                    : soundsOffset + effectSoundSize * soundNames.Length + songSoundSize * (i - soundNames.Length));
            }
            for (int i = 0; i < soundNames.Length; i++)
            {
                SoundHeader(w, 0, 0);
                w.Write((ushort)i); w.Write((byte)0);                    // track, wave bank
            }
            for (int i = 0; i < bgmNames.Length; i++)
            {
                SoundHeader(w, 1, 1);
                w.Write((byte)1);                                        // clips
                w.Write(ZeroDecibels); w.Write((int)stream.Position + 8);
                w.Write((ushort)0); w.Write((ushort)0);                  // no filter
                w.Write((byte)1);                                        // events
                w.Write(1); w.Write((ushort)0);                          // play wave at 0 ms
                w.Write((byte)0); w.Write((byte)0);
                w.Write((ushort)(soundNames.Length + i)); w.Write((byte)0);
                w.Write((byte)255);                                      // loop for ever
                w.Write((ushort)0); w.Write((ushort)0);                  // pan
            }
            return stream.ToArray();
        }

        static void SoundHeader(BinaryWriter w, byte flags, ushort category)
        {
            w.Write(flags); w.Write(category); w.Write(ZeroDecibels);
            w.Write((short)0); w.Write((byte)0); w.Write((ushort)0);    // pitch, priority, filter
        }
    }
}
