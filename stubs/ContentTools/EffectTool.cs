// Stand-in for MonoGame's effect compiler: packs each OpenGL pixel shader Effects/<name>.glsl into
// the effect XNB that MonoGame 3.8.3 loads (MGFX version 10, OpenGL profile). The shader keeps
// SpriteBatch's vertex shader. The effects it makes, its parameters, in index order, and its
// samplers are declared in its comments (without an effects line, the effect takes the file's name):
//   // effects <name> <name> ...
//   // param <name> <bool|int|float|vec2|vec3|texture>
//   // sampler <GLSL uniform> <texture slot> <texture parameter>
// Every parameter but a texture takes one register of the uniform array ps_uniforms_vec4.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ContentTools
{
    static class EffectTool
    {
        // EffectParameterClass and EffectParameterType values, rows and columns of each kind.
        static readonly Dictionary<string, byte[]> kinds = new Dictionary<string, byte[]>
        {
            { "bool", new byte[] { 0, 1, 1, 1 } },
            { "int", new byte[] { 0, 2, 1, 1 } },
            { "float", new byte[] { 0, 3, 1, 1 } },
            { "vec2", new byte[] { 1, 3, 1, 2 } },
            { "vec3", new byte[] { 1, 3, 1, 3 } },
            { "texture", new byte[] { 3, 7, 0, 0 } },
        };

        public static void Write(string sourceFolder, string folder)
        {
            Directory.CreateDirectory(folder);
            foreach (string source in Directory.GetFiles(sourceFolder, "*.glsl"))
            {
                string glsl = File.ReadAllText(source);
                List<string> names = new List<string>();
                foreach (string line in glsl.Split('\n'))
                    if (line.StartsWith("// effects "))
                        names.AddRange(line.Substring(11).Split(' ', StringSplitOptions.RemoveEmptyEntries));
                if (names.Count == 0)
                    names.Add(Path.GetFileNameWithoutExtension(source));
                foreach (string name in names)
                    File.WriteAllBytes(Path.Combine(folder, name + ".xnb"), Xnb(Mgfx(name, glsl)));
            }
        }

        static byte[] Mgfx(string name, string glsl)
        {
            List<string[]> parameters = new List<string[]>(), samplers = new List<string[]>();
            foreach (string line in glsl.Split('\n'))
            {
                string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 4 && words[0] == "//" && words[1] == "param")
                    parameters.Add(words);
                else if (words.Length == 5 && words[0] == "//" && words[1] == "sampler")
                    samplers.Add(words);
            }
            List<int> registers = new List<int>();
            for (int i = 0; i < parameters.Count; i++)
                if (parameters[i][3] != "texture")
                    registers.Add(i);

            MemoryStream stream = new MemoryStream();
            BinaryWriter w = new BinaryWriter(stream);
            w.Write(Encoding.ASCII.GetBytes("MGFX"));
            w.Write((byte)10); w.Write((byte)0);                         // version, OpenGL profile
            w.Write(Key(name));

            w.Write(registers.Count > 0 ? 1 : 0);                        // constant buffers
            if (registers.Count > 0)
            {
                w.Write("ps_uniforms_vec4");
                w.Write((short)(16 * registers.Count));
                w.Write(registers.Count);
                for (int r = 0; r < registers.Count; r++)
                {
                    w.Write(registers[r]);
                    w.Write((ushort)(16 * r));
                }
            }

            w.Write(1);                                                  // one shader, the pixel shader
            w.Write(false);
            byte[] code = Encoding.ASCII.GetBytes(glsl);
            w.Write(code.Length);
            w.Write(code);
            w.Write((byte)samplers.Count);
            foreach (string[] sampler in samplers)
            {
                byte slot = byte.Parse(sampler[3]);
                w.Write((byte)0); w.Write(slot); w.Write(slot);          // 2D, texture and sampler slot
                w.Write(false);                                          // no sampler state of its own
                w.Write(sampler[2]);
                w.Write((byte)parameters.FindIndex(p => p[2] == sampler[4]));
            }
            w.Write((byte)(registers.Count > 0 ? 1 : 0));
            if (registers.Count > 0)
                w.Write((byte)0);
            w.Write((byte)0);                                            // no vertex attributes

            w.Write(parameters.Count);
            foreach (string[] parameter in parameters)
            {
                byte[] kind = kinds[parameter[3]];
                w.Write(kind[0]); w.Write(kind[1]);
                w.Write(parameter[2]); w.Write("");                      // name, semantic
                w.Write(0);                                              // annotations
                w.Write(kind[2]); w.Write(kind[3]);
                w.Write(0); w.Write(0);                                  // elements, struct members
                for (int i = 0; i < kind[2] * kind[3]; i++)
                    w.Write(0f);
            }

            w.Write(1);                                                  // one technique with one pass
            w.Write("Technique1"); w.Write(0);
            w.Write(1);
            w.Write("Pass1"); w.Write(0);
            w.Write(-1); w.Write(0);                                     // vertex shader, pixel shader
            w.Write(false); w.Write(false); w.Write(false);              // no blend, depth or rasterizer state
            w.Write(Encoding.ASCII.GetBytes("MGFX"));
            return stream.ToArray();
        }

        // The device caches effects by their key, so each effect needs its own.
        static int Key(string name)
        {
            uint hash = 2166136261;
            foreach (char c in name)
                hash = (hash ^ c) * 16777619;
            return (int)hash;
        }

        static byte[] Xnb(byte[] mgfx)
        {
            MemoryStream body = new MemoryStream();
            BinaryWriter w = new BinaryWriter(body);
            w.Write7BitEncodedInt(1);                                    // one type reader
            w.Write("Microsoft.Xna.Framework.Content.EffectReader");
            w.Write(0);
            w.Write7BitEncodedInt(0);                                    // no shared resources
            w.Write7BitEncodedInt(1);                                    // the effect, read by reader 1
            w.Write(mgfx.Length);
            w.Write(mgfx);

            MemoryStream file = new MemoryStream();
            BinaryWriter x = new BinaryWriter(file);
            x.Write(Encoding.ASCII.GetBytes("XNBd"));
            x.Write((byte)5); x.Write((byte)0);                          // version, no compression
            x.Write((uint)(10 + body.Length));
            x.Write(body.ToArray());
            return file.ToArray();
        }
    }
}
