using System;
using System.Windows.Forms;

namespace com.bridara.scapp.bugreport {
    static class Program {
        // Started by com.bridara.common.Diagnostics.GenericExceptionHandler with five arguments.
        [STAThread]
        static void Main(string[] args) {
            Application.Run(new MainForm(args));
        }
    }
}
