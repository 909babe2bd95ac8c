/*
 * Builds the protobuf file descriptor for the generated message class PluginInfoInDtoV1 and
 * exposes it through Descriptor for reflection. The work happens once, in the static constructor.
 * The embedded Base64 text is the serialized descriptor. It is decoded to bytes and passed in
 * together with CLR type info, which binds the message class, its parser and its ten property
 * names to the message in that descriptor.
 */
#pragma warning disable 1591, 0612, 3021
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace Com.Zenretec.Platform.Protobuf.Dto.Input {
#region Designer generated code
/// <summary>Holder for reflection information generated from plugin/dto/input/PluginInfoInDtoV1.proto</summary>
public static class PluginInfoInDtoV1Reflection {
  #region Descriptor
  /// <summary>File descriptor for plugin/dto/input/PluginInfoInDtoV1.proto</summary>
  public static pbr::FileDescriptor Descriptor {
    get { return descriptor; }
  }
  private static pbr::FileDescriptor descriptor;

  /// <summary>
  /// The runtime runs this static constructor before the first use of the class, so Descriptor is
  /// set before its getter can be reached.
  /// </summary>
  static PluginInfoInDtoV1Reflection() {
    byte[] descriptorData = global::System.Convert.FromBase64String(
        string.Concat(
            "CihwbHVnaW4vZHRvL2lucHV0L1BsdWdpbkluZm9JbkR0b1YxLnByb3RvEihj",
            "b20uemVucmV0ZWMucGxhdGZvcm0ucHJvdG9idWYuZHRvLmlucHV0Iu0BChFQ",
            "bHVnaW5JbmZvSW5EdG9WMRITCgtjb21wYW55TmFtZRgBIAEoCRIYChBob3N0",
            "TWFqb3JWZXJzaW9uGAIgASgFEhgKEGhvc3RNaW5vclZlcnNpb24YAyABKAUS",
            "FwoPYXNzZW1ibHlWZXJzaW9uGAQgASgJEh0KFWxvYWRlckFzc2VtYmx5VmVy",
            "c2lvbhgFIAEoCRILCgN1aWQYBiABKAkSEQoJdGF4TnVtYmVyGAcgASgJEg0K",
            "BWNybUlkGAggASgJEg8KB2FkZHJlc3MYCSABKAkSFwoPY3VycmVuY3lJc29O",
            "YW1lGAogASgJYgZwcm90bzM="));
    // The empty dependency array means this descriptor imports no other proto files. The property
    // names bind to the message's fields in the order they are listed.
    descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
        new pbr::FileDescriptor[] { },
        new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
          new pbr::GeneratedClrTypeInfo(typeof(PluginInfoInDtoV1), PluginInfoInDtoV1.Parser, new[]{ "CompanyName", "HostMajorVersion", "HostMinorVersion", "AssemblyVersion", "LoaderAssemblyVersion", "Uid", "TaxNumber", "CrmId", "Address", "CurrencyIsoName" }, null, null, null, null)
        }));
  }
  #endregion
}
#endregion Designer generated code
}
