// Stand-ins for two content tools that can't be had on these machines: Microsoft's XACT tool,
// which made the game's audio files, and MonoGame's effect compiler (mgfxc), which needs Wine and
// Microsoft's d3dcompiler on Linux. The game's build runs this program:
//   ContentTools <effect source folder> <content output folder>
// It writes Audio/GameAudio.xgs, Audio/Wave Bank.xwb, Audio/Music Bank.xwb, Audio/Sound Bank.xsb
// (XactTool.cs) and Effects/<name>.xnb for each Effects/<name>.glsl (EffectTool.cs).
using System.IO;

namespace ContentTools
{
    static class Program
    {
        static int Main(string[] args)
        {
            string effectSource = args[0], output = args[1];
            XactTool.Write(Path.Combine(output, "Audio"));
            EffectTool.Write(effectSource, Path.Combine(output, "Effects"));
            return 0;
        }
    }
}
