// AiO.dll's company, product and file version (GenerateAssemblyInfo is off): the crash-dump
// folder and the save folders of the parts are named from them.
[assembly: System.Reflection.AssemblyCompany("Velneto")]
[assembly: System.Reflection.AssemblyProduct("AiO")]
[assembly: System.Reflection.AssemblyFileVersion("1.0.0.0")]
