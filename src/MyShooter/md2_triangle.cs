/*
 * Holds two inline arrays of three 16-bit indices each: index_xyz and index_st.
 */
namespace MyShooter
{
    struct md2_triangle
    {
        public unsafe fixed short index_xyz[3];
        public unsafe fixed short index_st[3];
    };
}
