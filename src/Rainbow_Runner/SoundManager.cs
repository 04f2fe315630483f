/*
 * Static front end to the XACT audio engine; Initialize must run before any other member. It loads
 * the engine, its wave and sound banks, the Music and Default categories and two name tables.
 * Sound effects and background tracks are then addressed by integer index into those tables, so
 * callers such as Bullet pass numbers like 9 for the hit cue. Update applies ToolSet's volume
 * settings and pumps the engine on each call, and CheckBGM starts a track only when the requested
 * index differs from the one last started.
 */
using Microsoft.Xna.Framework.Audio;

namespace Rainbow_Runner
{
    //Plays BGM and Sound Effects
    static class SoundManager
    {
        static AudioEngine audioEngine;
        static WaveBank waveBank;
        static WaveBank musicBank;
        static SoundBank soundBank;
        /// <summary>
        /// toggleSoundEffects gates both Play and Stop.
        /// </summary>
        static bool toggleSoundEffects = true;
        static bool toggleBGM = true;
        static AudioStopOptions stopOptions = AudioStopOptions.Immediate;
        static AudioCategory musicCategory, effectsCategory;
        /// <summary>
        /// Starts at 10, outside the 0–5 range of bgmNames, so the first CheckBGM with any valid
        /// index starts a track.
        /// </summary>
        public static int bGmIndex = 10;
        public static Cue bgm;

        static string[] soundNames;
        static string[] bgmNames;

        //Initialize the SFX thingy
        public static void Initialize()
        {
            audioEngine = new AudioEngine("Content/Audio/GameAudio.xgs");
            waveBank = new WaveBank(audioEngine, "Content/Audio/Wave Bank.xwb");
            // The four-argument constructor opens this bank for streaming, with offset 0 and
            // packet size 4.
            musicBank = new WaveBank(audioEngine, "Content/Audio/Music Bank.xwb", 0, 4);
            soundBank = new SoundBank(audioEngine, "Content/Audio/Sound Bank.xsb");

            musicCategory = audioEngine.GetCategory("Music");
            effectsCategory = audioEngine.GetCategory("Default");

            // This index order is what Play expects: 0 is confirm, 5 cancel, 9 hit.
            // ToolSet.SoundEffect and ToolSet.SNDindex name some of these numbers.
            soundNames = new string[13];
            soundNames[0] = "sfx_confirm";
            soundNames[1] = "sfx_select";
            soundNames[2] = "sfx_explosion";
            soundNames[3] = "sfx_explosion2";
            soundNames[4] = "sfx_gun";
            soundNames[5] = "sfx_cancel";
            soundNames[6] = "sfx_jump";
            soundNames[7] = "sfx_levelDown";
            soundNames[8] = "sfx_levelUp";
            soundNames[9] = "sfx_hit";
            soundNames[10] = "sfx_laser";
            soundNames[11] = "sfx_smashglass";
            soundNames[12] = "sfx_charge";

            // Same order as the labels ToolSet.BGMINDEX produces, so index 2 is the black sea
            // track in both.
            bgmNames = new string[6];
            bgmNames[0] = "bgm_rainbowrunner";
            bgmNames[1] = "bgm_shroudedinred";
            bgmNames[2] = "bgm_blacksea";
            bgmNames[3] = "bgm_bluesteel";
            bgmNames[4] = "bgm_whiteskies";
            bgmNames[5] = "bgm_auruminc";

            audioEngine.Update();
        }

        /// <summary>
        /// Update method to set volumes
        /// </summary>
        public static void Update()
        {
            // Volumes are read from ToolSet on every call, so a change there takes effect at the
            // next Update.
            musicCategory.SetVolume(ToolSet.musicVolume);
            effectsCategory.SetVolume(ToolSet.effectsVolume);
            audioEngine.Update();
        }

        /// <summary>
        /// Asking for the current index again does nothing. The cue previously held in bgm is not
        /// stopped here, and an index outside 0–5 throws when bgmNames is read.
        /// </summary>
        public static void CheckBGM(int bgmIndex)
        {
            if (toggleBGM)
            {             
                if (SoundManager.bGmIndex != bgmIndex)
                {
                    SoundManager.bGmIndex = bgmIndex;

                    bgm = soundBank.GetCue(bgmNames[SoundManager.bGmIndex]);
                    bgm.Play();
                }
            }
        }

        public static void Stop(Cue cue)
        {
            // Gated by toggleSoundEffects, whichever cue is passed in.
            if (toggleSoundEffects)
            {
                cue.Stop(stopOptions);
            }
        }
        public static void Play(int soundIndex)
        {
            if (toggleSoundEffects)
            {
                // Each call starts a separate cue from the sound bank; soundIndex must be 0–12.
                soundBank.PlayCue(soundNames[soundIndex]);
            }
        }
    }
}
