/*
 * Reads an MD2 model file into public lists that other code reads directly. loadMD2 checks the
 * header, then seeks to each block's offset to read texture coordinates, triangles, frames and GL
 * commands, and finally groups consecutive frames into named animations. Triangles must be loaded
 * before frames, because ReadFrame builds each frame's vertex normals from trianglePool. loadMD2
 * only appends to the lists and never clears them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace MyShooter
{
    // A Quake II MD2 model: its animations, frames, triangles, texture coordinates and GL commands.
    public class Mesh
    {
        private const int MD2_IDENT = 0x32504449; // "IDP2"
        private const int MD2_VERSION = 8;

        public List<Range> animationPool = new List<Range>();
        public List<Frame> framePool = new List<Frame>();
        public List<Triangle> trianglePool = new List<Triangle>();
        public List<TexCoord> texcoordPool = new List<TexCoord>();
        public List<GLCommand> glCommandPool = new List<GLCommand>();

        public void loadMD2(string path)
        {
            using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
            {
                // The header is 17 consecutive ints; the indices below pick out the counts and
                // byte offsets that are needed.
                int[] header = new int[17];
                for (int i = 0; i < header.Length; i++)
                    header[i] = reader.ReadInt32();
                if (header[0] != MD2_IDENT || header[1] != MD2_VERSION)
                    throw new InvalidDataException(path + " is not an MD2 file");
                int skinWidth = header[2], skinHeight = header[3], frameSize = header[4];
                int numVertices = header[6], numTexCoords = header[7], numTriangles = header[8], numFrames = header[10];
                int texCoordsOffset = header[12], trianglesOffset = header[13], framesOffset = header[14], glCommandsOffset = header[15];

                reader.BaseStream.Seek(texCoordsOffset, SeekOrigin.Begin);
                for (int i = 0; i < numTexCoords; i++)
                {
                    md2_compressed_texture st = Read<md2_compressed_texture>(reader);
                    // Dividing the integer pixel position by the skin size gives a 0 to 1 value,
                    // e.g. s = 64 on a 256-wide skin gives 0.25.
                    texcoordPool.Add(new TexCoord((float)st.s / skinWidth, (float)st.t / skinHeight));
                }

                reader.BaseStream.Seek(trianglesOffset, SeekOrigin.Begin);
                for (int i = 0; i < numTriangles; i++)
                    trianglePool.Add(new Triangle(Read<md2_triangle>(reader)));

                for (int i = 0; i < numFrames; i++)
                {
                    // Each frame is found by its fixed size, so where the previous frame's reading
                    // stopped does not matter.
                    reader.BaseStream.Seek(framesOffset + i * frameSize, SeekOrigin.Begin);
                    framePool.Add(ReadFrame(reader, numVertices));
                }

                reader.BaseStream.Seek(glCommandsOffset, SeekOrigin.Begin);
                // Signed counts, each followed by that many packets, end at a zero count; a
                // positive count becomes type 1, a negative one type 2, e.g. -5 gives type 2 with
                // five packets.
                for (int count = reader.ReadInt32(); count != 0; count = reader.ReadInt32())
                {
                    GLCommand command = new GLCommand((byte)(count > 0 ? 1 : 2));
                    for (int i = 0; i < Math.Abs(count); i++)
                        command.packets.Add(Read<md2_glcommand>(reader));
                    glCommandPool.Add(command);
                }
            }

            // an animation is a run of frames whose names differ only in their trailing digits
            int start = 0;
            // i runs one past the last frame so the final run is closed; e.g. stand01, stand02,
            // run01 give stand from 0 to 2 and run from 2 to 3, and no frames give no animations.
            for (int i = 1; i <= framePool.Count; i++)
            {
                if (i == framePool.Count || AnimationName(framePool[i]) != AnimationName(framePool[start]))
                {
                    animationPool.Add(new Range(AnimationName(framePool[start]), start, i));
                    start = i;
                }
            }
        }

        /// <summary>
        /// Returns the index of the first animation whose name matches exactly, or -1.
        /// </summary>
        public int findAnim(string name)
        {
            for (int i = 0; i < animationPool.Count; i++)
            {
                if (animationPool[i].getName() == name)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Only trailing digits go, so "run01" becomes "run" but "run1a" stays whole.
        /// </summary>
        private static string AnimationName(Frame frame)
        {
            return frame.getName().TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9');
        }

        private unsafe Frame ReadFrame(BinaryReader reader, int numVertices)
        {
            md2_frame header = Read<md2_frame>(reader);
            byte[] name = new byte[16];
            for (int i = 0; i < 16; i++)
                name[i] = header.name[i];
            // The name field is NUL-padded; everything from the first NUL on is dropped.
            Frame frame = new Frame(Encoding.ASCII.GetString(name).Split('\0')[0]);
            for (int i = 0; i < numVertices; i++)
            {
                md2_vertex packed = Read<md2_vertex>(reader);
                Vertex vertex = new Vertex();
                // Each coordinate is scale * packed + translate, e.g. 0.5 * 10 + -3 gives 2.
                vertex.setXYZ(header.scale[0] * packed.coords[0] + header.translate[0],
                    header.scale[1] * packed.coords[1] + header.translate[1],
                    header.scale[2] * packed.coords[2] + header.translate[2]);
                frame.vertexPool.Add(vertex);
                frame.normalsPool.Add(new Vector3());
            }

            // the file's normal indices point into a table that the project lacks: sum the faces' normals instead
            foreach (Triangle t in trianglePool)
            {
                Vector3 a = GetVector(frame.vertexPool[t.getA()]);
                // The unnormalised cross product grows with face area, so larger faces weigh more
                // in each summed vertex normal.
                Vector3 faceNormal = Vector3.CrossProduct(GetVector(frame.vertexPool[t.getB()]) - a, GetVector(frame.vertexPool[t.getC()]) - a);
                frame.normalsPool[t.getA()] += faceNormal;
                frame.normalsPool[t.getB()] += faceNormal;
                frame.normalsPool[t.getC()] += faceNormal;
            }
            // Vector3 is a class, so this changes the stored normals; a vertex in no triangle
            // keeps a zero normal.
            foreach (Vector3 normal in frame.normalsPool)
                normal.Normalize();
            return frame;
        }

        private static Vector3 GetVector(Vertex v)
        {
            return new Vector3(v.getX(), v.getY(), v.getZ());
        }

        private static unsafe T Read<T>(BinaryReader reader) where T : struct
        {
            // Reads exactly the struct's marshalled size and pins the buffer so PtrToStructure can
            // copy the fields from it.
            byte[] data = reader.ReadBytes(Marshal.SizeOf(typeof(T)));
            fixed (byte* p = data)
            {
                return (T)Marshal.PtrToStructure((IntPtr)p, typeof(T));
            }
        }
    }
}
