/*
 * Stores three byte coordinates in an inline fixed buffer, followed by one light byte.
 */
namespace MyShooter
{
    struct md2_vertex
    {        
        public unsafe fixed byte coords[3];
        public byte light;
    };
}
