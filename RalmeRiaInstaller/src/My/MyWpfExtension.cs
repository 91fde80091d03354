/*
 * Gives Kernal the Computer object whose Registry.CurrentUser it uses to write and delete the
 * add-in's key.
 */
namespace RalmeRiaInstaller.My
{
    [Microsoft.VisualBasic.CompilerServices.StandardModule()]
    [Microsoft.VisualBasic.HideModuleName()]
    internal sealed class MyWpfExtension
    {
        private static readonly MyProject.ThreadSafeObjectProvider<Microsoft.VisualBasic.Devices.Computer> s_Computer = new MyProject.ThreadSafeObjectProvider<Microsoft.VisualBasic.Devices.Computer>();

        internal static Microsoft.VisualBasic.Devices.Computer Computer
        {
            // Hands out whatever s_Computer's GetInstance returns.
            get { return s_Computer.GetInstance; }
        }
    }
}
