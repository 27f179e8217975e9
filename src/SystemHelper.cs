/*
 * Restarts the machine at once by running the shutdown utility.
 */
using System.Diagnostics;

public class SystemHelper
{
    public void PerformReboot()
    {
        // "-r" asks for a restart and "-t 0" sets no delay.
        Process.Start("shutdown.exe", "-r -t 0");
    }
}
