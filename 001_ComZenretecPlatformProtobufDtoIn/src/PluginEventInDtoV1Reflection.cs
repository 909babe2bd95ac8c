#pragma warning disable 1591, 0612, 3021
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace Com.Zenretec.Platform.Protobuf.Dto.Input {
#region Designer generated code
/// <summary>Holder for reflection information generated from plugin/dto/input/PluginEventInDtoV1.proto</summary>
public static class PluginEventInDtoV1Reflection {
  #region Descriptor
  /// <summary>File descriptor for plugin/dto/input/PluginEventInDtoV1.proto</summary>
  public static pbr::FileDescriptor Descriptor {
    get { return descriptor; }
  }
  private static pbr::FileDescriptor descriptor;

  /// <summary>
  /// Runs once on first use of this type and builds the file descriptor from the serialized
  /// descriptor bytes below.
  /// </summary>
  static PluginEventInDtoV1Reflection() {
    byte[] descriptorData = global::System.Convert.FromBase64String(
        string.Concat(
            "CilwbHVnaW4vZHRvL2lucHV0L1BsdWdpbkV2ZW50SW5EdG9WMS5wcm90bxIn",
            "Y29tLmd1ZXN0bWUucGxhdGZvcm0ucHJvdG9idWYuZHRvLmlucHV0GiNwbHVn",
            "aW4vZHRvL2lucHV0L09yZGVySW5EdG9WMS5wcm90bxolcGx1Z2luL2R0by9p",
            "bnB1dC9Cb29raW5nSW5EdG9WMS5wcm90bxolcGx1Z2luL2R0by9pbnB1dC9N",
            "ZXNzYWdlSW5EdG9WMS5wcm90byKLAgoSUGx1Z2luRXZlbnRJbkR0b1YxEk0K",
            "DG9yZGVyQ2hhbmdlZBgBIAEoCzI1LmNvbS5ndWVzdG1lLnBsYXRmb3JtLnBy",
            "b3RvYnVmLmR0by5pbnB1dC5PcmRlckluRHRvVjFIABJRCg5ib29raW5nQ2hh",
            "bmdlZBgCIAEoCzI3LmNvbS5ndWVzdG1lLnBsYXRmb3JtLnByb3RvYnVmLmR0",
            "by5pbnB1dC5Cb29raW5nSW5EdG9WMUgAEkoKB21lc3NhZ2UYAyABKAsyNy5j",
            "b20uZ3Vlc3RtZS5wbGF0Zm9ybS5wcm90b2J1Zi5kdG8uaW5wdXQuTWVzc2Fn",
            "ZUluRHRvVjFIAEIHCgVldmVudEIpCidjb20uZ3Vlc3RtZS5wbGF0Zm9ybS5n",
            "cnBjLmFwaS5kdG8uaW5wdXRiBnByb3RvMw=="));
    // The dependency descriptors must be resolved first because the event message refers to
    // message types declared in those files.
    descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
        new pbr::FileDescriptor[] { OrderInDtoV1Reflection.Descriptor, BookingInDtoV1Reflection.Descriptor, MessageInDtoV1Reflection.Descriptor, },
        new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
          new pbr::GeneratedClrTypeInfo(typeof(PluginEventInDtoV1), PluginEventInDtoV1.Parser, new[]{ "OrderChanged", "BookingChanged", "Message" }, new[]{ "Event" }, null, null, null)
        }));
  }
  #endregion
}
#endregion Designer generated code
}
