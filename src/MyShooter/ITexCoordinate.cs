/*
 * Declares accessors that read and write a texture coordinate's U and V floats.
 */
namespace MyShooter
{
    interface ITexCoordinate
    {
        float getU();
        float getV();
        void setU(float pu);
        void setV(float pv);
    }
}
