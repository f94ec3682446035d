/*
 * Loads the chaingunner head MD2 and checks what the loader reads from it: frames and normals,
 * texture coordinates, strip and fan commands, and animation ranges. It then checks how MyMd2
 * picks the next frame and advances frames over time.
 */
using System;
using System.IO;
using Xunit;

namespace MyShooter.Tests
{
    public class ModelTests
    {
        /// <summary>
        /// The path is relative, so the model must be present under the test run's working
        /// directory.
        /// </summary>
        private const string Head = "Models/Chaingunner/chaingunner_head.md2";

        private static void AssertVertex(float x, float y, float z, Vertex v)
        {
            Assert.Equal(x, v.getX(), 3);
            Assert.Equal(y, v.getY(), 3);
            Assert.Equal(z, v.getZ(), 3);
        }

        [Fact]
        public void LoadingAnMd2FileGivesItsFramesTexturesStripsFansAndAnimations()
        {
            Mesh mesh = new Mesh();
            mesh.loadMD2(Head);

            // the placeholder head is a box from (-5, -5, 18) to (5, 5, 30), squashed down in its "die" frames
            Assert.Equal(4, mesh.framePool.Count);
            AssertVertex(-5, -5, 18, mesh.framePool[0].vertexPool[0]);
            AssertVertex(5, 5, 30, mesh.framePool[0].vertexPool[7]);
            // Frame 2 is the first "die" frame: corner 7 keeps its x and y but drops from z 30 to
            // z 3.
            AssertVertex(5, 5, 3, mesh.framePool[2].vertexPool[7]);
            Vector3 corner = mesh.framePool[0].normalsPool[7];
            // The box's corner 7 should have a unit normal pointing outward into the all-positive
            // direction.
            Assert.True(corner.X > 0 && corner.Y > 0 && corner.Z > 0);
            Assert.Equal(1, corner.Magnitude, 3);

            Assert.Equal(12, mesh.trianglePool.Count);
            Assert.Equal(1.0f, mesh.texcoordPool[3].getU());
            Assert.Equal(1.0f, mesh.texcoordPool[3].getV());
            Assert.Equal(0.0f, mesh.texcoordPool[2].getU());

            Assert.Equal(1, mesh.glCommandPool[0].getType());
            // The strip holds 10 packets; in the fan, the second packet uses vertex 5.
            Assert.Equal(10, mesh.glCommandPool[0].packets.Count);
            Assert.Equal(2, mesh.glCommandPool[1].getType());
            Assert.Equal(5, mesh.glCommandPool[1].packets[1].getVertex());

            Range fire = mesh.animationPool[mesh.findAnim("fire")];
            Range die = mesh.animationPool[mesh.findAnim("die")];
            // Ranges end before their end frame, so "fire" is frames 0 and 1 and "die" is frames 2
            // and 3. A name that is not found gives -1.
            Assert.Equal(new[] { 0, 2, 2, 4 }, new[] { fire.getStart(), fire.getEnd(), die.getStart(), die.getEnd() });
            Assert.Equal(-1, mesh.findAnim("run"));
        }

        [Fact]
        public void AFileOtherThanMd2IsRefused()
        {
            Assert.Throws<InvalidDataException>(() => new Mesh().loadMD2("Crate.bmp"));
        }

        [Fact]
        public void AnimateLoopsWithinTheRange()
        {
            MyMd2 model = new MyMd2(Head, 0, 0, 0);
            // With start 2 and end 4: from frame 2 the next is 3; from 3 it wraps back to 2; from
            // 0, outside the range, it goes to 2.
            Assert.Equal(3, model.Animate(2, 4, 2));
            Assert.Equal(2, model.Animate(2, 4, 3));
            Assert.Equal(2, model.Animate(2, 4, 0));

            // a third of a second a frame: time already counted is not counted again, and a slow frame still advances
            model.Endanime = 3;
            // At a third of a second per frame, two updates 0.2 s after the last frame both stay
            // at frame 0. After a full second, three frame times have passed, so the index goes
            // from 0 to 3.
            model.PrevFrameTime = DateTime.Now.AddSeconds(-0.2);
            model.UpdateModels();
            model.UpdateModels();
            Assert.Equal(0, model.CurrFrameIndex);
            model.PrevFrameTime = DateTime.Now.AddSeconds(-1);
            model.UpdateModels();
            Assert.Equal(3, model.CurrFrameIndex);
        }
    }
}
