// The program projects that reach AiO.dll's internal classes (their resources, settings and
// entry-point helpers). GenerateAssemblyInfo is off, so the InternalsVisibleTo items in
// AiO.csproj are written here.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("AiOHostDirector")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Quavilor.statistics")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("AutomationService")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("TorraTo")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("AiOPrinterTools")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("AiOHomeCenter")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("NetworkPrinterDiscovery")]
