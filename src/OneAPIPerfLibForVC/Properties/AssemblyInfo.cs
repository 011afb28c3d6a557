using System.Reflection;
using System.Resources;
using Intel.Dpcpp.Ide;

[assembly: AssemblyConfiguration(CIDVersion.AssemblyConfiguration)]
[assembly: AssemblyCompany(CIDVersion.AssemblyCompany)]
[assembly: AssemblyProduct(CIDVersion.OneAPIPerfLibForVCProduct)]
[assembly: AssemblyCopyright(CIDVersion.AssemblyCopyright)]
[assembly: AssemblyTrademark(CIDVersion.AssemblyTrademark)]
[assembly: AssemblyCulture(CIDVersion.AssemblyCulture)]
[assembly: NeutralResourcesLanguage(CIDVersion.NeutralResourcesLanguage)]

[assembly: AssemblyVersion(CIDVersion.Assembly)]
[assembly: AssemblyFileVersion(CIDVersion.File)]
