/*
 * Declares get and set accessors for a command type held as a byte.
 */
namespace MyShooter
{
    interface IGLCommand
    {
        byte getType();
        void setType(byte pt);
    }
}
