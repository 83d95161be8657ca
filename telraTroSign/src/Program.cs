/*
 * Starts the main form with the first command-line argument, or null when no argument is given.
 */
using System;
using System.Windows.Forms;

namespace telraTro
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.Run(new SignForm(args.Length > 0 ? args[0] : null));
        }
    }
}
