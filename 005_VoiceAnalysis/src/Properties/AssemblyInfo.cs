using System.Reflection;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("Voice Analysis")]
[assembly: AssemblyProduct("Voice Analysis")]
[assembly: AssemblyCompany("GarroTec")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: ComVisible(false)]
[assembly: Guid("b1f5341e-066c-45e6-8e76-35fa5ca13d73")]
