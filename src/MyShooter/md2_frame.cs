/*
 * Stores three scale floats, three translate floats and a 16-byte name as inline fixed buffers.
 */
namespace MyShooter
{
    struct md2_frame
    {
        public unsafe fixed float scale[3];
        public unsafe fixed float translate[3];
        public unsafe fixed byte name[16];
    };
}
