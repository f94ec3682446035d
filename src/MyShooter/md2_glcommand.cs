/*
 * Pairs float s and t coordinates with an int vertex index, exposed through getU (s), getV (t) and
 * getVertex (index).
 */
namespace MyShooter
{
    public struct md2_glcommand
    {
        public float s, t;
        public int index;

        public float getU()
        {
            return s;
        }

        public float getV()
        {
            return t;
        }

        public int getVertex()
        {
            return index;
        }
    };
}
