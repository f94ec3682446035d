/*
 * Stores one MD2 triangle as three vertex indices into a frame's vertexPool and three indices into
 * texcoordPool; the constructor copies them out of the file struct into its own arrays, and the
 * getters widen the shorts to int.
 */
namespace MyShooter
{
    public class Triangle
    {
        private short[] vertexIndices = new short[3];
        private short[] texCoordIndices = new short[3];

        internal unsafe Triangle(md2_triangle t)
        {
            for (int i = 0; i < 3; i++)
            {
                vertexIndices[i] = t.index_xyz[i];
                texCoordIndices[i] = t.index_st[i];
            }
        }

        public int getA()
        {
            return vertexIndices[0];
        }

        public int getB()
        {
            return vertexIndices[1];
        }

        public int getC()
        {
            return vertexIndices[2];
        }

        public int getTA()
        {
            return texCoordIndices[0];
        }

        public int getTB()
        {
            return texCoordIndices[1];
        }

        public int getTC()
        {
            return texCoordIndices[2];
        }
    }
}
