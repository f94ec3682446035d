/*
 * Declares a getter and setter pair for a frame's name string.
 */
namespace MyShooter
{
    interface IFrame
    {
        string getName();
        void setName(string pn);
    }
}
