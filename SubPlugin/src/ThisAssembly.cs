using System;

/// <summary>
/// Provides information about this assembly, and the build environment it were built on.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.7.115.8147")]
[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
internal static class ThisAssembly
{
	/// <summary>
	/// The informational version of the assembly.
	/// </summary>
	internal const string AssemblyInformationalVersion = "8.1.12-beta+321703d50e";
	/// <summary>
	/// The configuration of the assembly.
	/// </summary>
	internal const string AssemblyConfiguration = "Release";
	/// <summary>
	/// The version of the assembly.
	/// </summary>
	internal const string AssemblyVersion = "8.1.12.12823";
	/// <summary>
	/// The file version of the assembly.
	/// </summary>
	internal const string AssemblyFileVersion = "8.1.12.12823";
	/// <summary>
	/// The title of the assembly.
	/// </summary>
	internal const string AssemblyTitle = "SubPlugin";
	/// <summary>
	/// The name of the assembly.
	/// </summary>
	internal const string AssemblyName = "SubPlugin";
	/// <summary>
	/// The root namespace of the assembly.
	/// </summary>
	internal const string RootNamespace = "SubPlugin";

	/// <summary>
	/// The git commit ID from whence the assembly was built.
	/// </summary>
	internal const string GitCommitId = "321703d50eeafa71068cd1e13707c903482e92d2";
	/// <summary>
	/// The date of the git commit from whence the assembly was built.
	/// </summary>
	internal static readonly DateTime GitCommitDate = new DateTime(2025, 8, 12, 18, 2, 22, DateTimeKind.Utc);
	/// <summary>
	/// The author date of the git commit from whence the assembly was built.
	/// </summary>
	internal static readonly DateTime GitCommitAuthorDate = new DateTime(2025, 8, 12, 18, 2, 22, DateTimeKind.Utc);

	/// <summary>
	/// Gets a value indicating whether this is a public release.
	/// </summary>
	internal const bool IsPublicRelease = true;
	/// <summary>
	/// Gets a value indicating whether this is a prerelease version.
	/// </summary>
	internal const bool IsPrerelease = true;
}
