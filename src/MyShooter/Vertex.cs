/*
 * Holds one decoded vertex position; Mesh.ReadFrame sets it once through setXYZ from the frame's
 * packed coordinates after scaling and translating them.
 */
namespace MyShooter
{
    // A point of an MD2 frame.
    public class Vertex
    {
        private float x;
        private float y;
        private float z;

        public float getX()
        {
            return x;
        }

        public float getY()
        {
            return y;
        }

        public float getZ()
        {
            return z;
        }

        public void setXYZ(float px, float py, float pz)
        {
            x = px;
            y = py;
            z = pz;
        }
    }
}
