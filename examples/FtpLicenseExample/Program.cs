// A short program that uses the FTP licence provider of 006_Licensing: asking whether this
// machine is activated shows the activation form when it is not.
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Licensing;

[assembly: AssemblyCompany("GarroTec")]
[assembly: Guid("e3738f5a-df3e-4c36-9f6f-098632e1eda3")]

namespace FtpLicenseExample
{
    internal static class Program
    {
        [STAThread]
        private static int Main()
        {
            ILicenceProvider provider = new FtpLicenseProvider();
            bool activated = provider.IsActivated;
            Console.WriteLine(activated ? "Activated." : "Not activated.");
            return activated ? 0 : 1;
        }
    }
}
