/*
 * Stores one texture coordinate pair; Mesh builds each by dividing the file's integer s and t by
 * the skin size, so values inside the skin fall between 0 and 1.
 */
namespace MyShooter
{
    public class TexCoord : ITexCoordinate
    {
        private float u;
        private float v;

        public TexCoord(float pu, float pv)
        {
            u = pu;
            v = pv;
        }

        public float getU()
        {
            return u;
        }

        public float getV()
        {
            return v;
        }

        public void setU(float pu)
        {
            u = pu;
        }

        public void setV(float pv)
        {
            v = pv;
        }
    }
}
