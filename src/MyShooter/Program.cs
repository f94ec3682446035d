/*
 * Runs a MyShooter form as the application's main window.
 */
using System;
using System.Windows.Forms;

namespace MyShooter
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new MyShooter());
        }
    }
}
