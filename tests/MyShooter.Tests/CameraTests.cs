/*
 * Checks two small pieces of geometry: where the first-person camera moves after a turn, and when
 * two bounding spheres count as overlapping. Each test builds its own objects.
 */
using Xunit;

namespace MyShooter.Tests
{
    public class CameraTests
    {
        private static void AssertAt(float x, float z, Vector3 p)
        {
            Assert.Equal(x, p.X, 3);
            Assert.Equal(z, p.Z, 3);
        }

        [Fact]
        public void AfterATurnLeftTheMovesGoTheWayTheCameraFaces()
        {
            FirstPersonCamera camera = new FirstPersonCamera(0.0f, 0.0f, 1.0f, 0.0f, 0.0f, 0.0f, 0.0f, 1.0f, 0.0f);
            // The expected points imply a start at x 0, z 1. After the 90-degree yaw, forward
            // heads toward -X and right heads toward -Z, so one step forward lands at (-1, 1).
            camera.Yaw(90);
            camera.MoveForward(1);
            AssertAt(-1, 1, camera.P);
            camera.MoveBackward(1);
            AssertAt(0, 1, camera.P);
            camera.MoveRight(1);
            AssertAt(0, 0, camera.P);
            camera.MoveLeft(1);
            AssertAt(0, 1, camera.P);
        }

        [Fact]
        public void SpheresCollideOnlyWhenTheyOverlap()
        {
            BoundingSphere a = BoundingSphere.FromSphere(1);
            BoundingSphere b = BoundingSphere.FromSphere(1.5f);
            // The radii sum to 2.5. Centres 2.4 apart overlap, but after the extra 0.2 they are
            // 2.6 apart and do not. The second check is asked from b's side, so both directions of
            // the test are covered.
            b.Translate(0, 2.4f, 0);
            Assert.True(a.CollidesWith(b));
            b.Translate(0, 0.2f, 0);
            Assert.False(b.CollidesWith(a));
        }
    }
}
