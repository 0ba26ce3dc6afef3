using System.Reflection;

// Read back as the application version (splash, header, exports, firmware and import checks).
[assembly: AssemblyVersion("2.0.0.0")]
