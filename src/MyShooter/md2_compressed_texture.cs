/*
 * Holds an s and t coordinate pair as two 16-bit signed integers.
 */
namespace MyShooter
{
    struct md2_compressed_texture
    {
        public short s;
        public short t;
    };
}
