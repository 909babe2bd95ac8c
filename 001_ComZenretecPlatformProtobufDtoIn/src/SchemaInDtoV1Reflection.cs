#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Com.Zenretec.Platform.Protobuf.Dto.Input {

  /// <summary>Holder for reflection information generated from plugin/dto/input/SchemaInDtoV1.proto</summary>
  public static class SchemaInDtoV1Reflection {
    #region Descriptor
    /// <summary>File descriptor for plugin/dto/input/SchemaInDtoV1.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Reading this property triggers the one-time build in the static constructor. Message
      // parsers and the reflection-based JSON formatter reach their field metadata through it.
      get { return descriptor; }
    }
    /// <summary>
    /// This field is assigned only by the static constructor and never changes afterwards, so every
    /// message type in this file shares one descriptor instance.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The static constructor runs once, on first access to Descriptor. A failure while decoding or
    /// building here surfaces as a TypeInitializationException, and every later access to this type
    /// throws the same way.
    /// </summary>
    static SchemaInDtoV1Reflection() {
      // The Base64 text is the serialized FileDescriptorProto for this file. Editing it by hand
      // breaks parsing or desynchronises it from the generated message classes, so regenerate it
      // from the proto instead.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CiRwbHVnaW4vZHRvL2lucHV0L1NjaGVtYUluRHRvVjEucHJvdG8SJ2NvbS5n",
            "dWVzdG1lLnBsYXRmb3JtLnByb3RvYnVmLmR0by5pbnB1dBojcGx1Z2luL2R0",
            "by9pbnB1dC9UYWJsZUluRHRvVjEucHJvdG8i2AwKDVNjaGVtYUluRHRvVjES",
            "CgoCaWQYASABKAkSDQoFd2lkdGgYAiABKAUSDgoGaGVpZ2h0GAMgASgFElcK",
            "BW1hcmtzGAQgAygLMkguY29tLmd1ZXN0bWUucGxhdGZvcm0ucHJvdG9idWYu",
            "ZHRvLmlucHV0LlNjaGVtYUluRHRvVjEuU2NoZW1hTWFya0luRHRvVjESWQoG",
            "aW1hZ2VzGAUgAygLMkkuY29tLmd1ZXN0bWUucGxhdGZvcm0ucHJvdG9idWYu",
            "ZHRvLmlucHV0LlNjaGVtYUluRHRvVjEuU2NoZW1hSW1hZ2VJbkR0b1YxElkK",
            "BnRhYmxlcxgGIAMoCzJJLmNvbS5ndWVzdG1lLnBsYXRmb3JtLnByb3RvYnVm",
            "LmR0by5pbnB1dC5TY2hlbWFJbkR0b1YxLlNjaGVtYVRhYmxlSW5EdG9WMRJg",
            "CgpyZWN0YW5nbGVzGAcgAygLMkwuY29tLmd1ZXN0bWUucGxhdGZvcm0ucHJv",
            "dG9idWYuZHRvLmlucHV0LlNjaGVtYUluRHRvVjEuU2NoZW1hRHJhd0l0ZW1J",
            "bkR0b1YxEl4KCGVsbGlwc2VzGAggAygLMkwuY29tLmd1ZXN0bWUucGxhdGZv",
            "cm0ucHJvdG9idWYuZHRvLmlucHV0LlNjaGVtYUluRHRvVjEuU2NoZW1hRHJh",
            "d0l0ZW1JbkR0b1YxGkAKElNjaGVtYUNvbG9yRHRvSW5WMRIJCgFyGAEgASgF",
            "EgkKAWcYAiABKAUSCQoBYhgDIAEoBRIJCgFhGAQgASgBGv0BChFTY2hlbWFG",
            "b250SW5EdG9WMRISCgpmb250RmFtaWx5GAEgASgJEgwKBHNpemUYAiABKAES",
            "ZQoJZm9udFN0eWxlGAMgASgOMlIuY29tLmd1ZXN0bWUucGxhdGZvcm0ucHJv",
            "dG9idWYuZHRvLmlucHV0LlNjaGVtYUluRHRvVjEuU2NoZW1hRm9udEluRHRv",
            "VjEuRm9udFN0eWxlIl8KCUZvbnRTdHlsZRIRCg1TVFlMRV9VTktOT1dOEAAS",
            "CwoHUkVHVUxBUhABEggKBEJPTEQQAhIKCgZJVEFMSUMQAxINCglVTkRFUkxJ",
            "TkUQBBINCglTVFJJS0VPVVQQBRqiAgoRU2NoZW1hTWFya0luRHRvVjESDAoE",
            "dGV4dBgBIAEoCRIJCgF4GAIgASgFEgkKAXkYAyABKAUSCQoBehgEIAEoBRIN",
            "CgVhbmdsZRgFIAEoARINCgV3aWR0aBgGIAEoBRIOCgZoZWlnaHQYByABKAUS",
            "WAoFY29sb3IYCCABKAsySS5jb20uZ3Vlc3RtZS5wbGF0Zm9ybS5wcm90b2J1",
            "Zi5kdG8uaW5wdXQuU2NoZW1hSW5EdG9WMS5TY2hlbWFDb2xvckR0b0luVjES",
            "VgoEZm9udBgJIAEoCzJILmNvbS5ndWVzdG1lLnBsYXRmb3JtLnByb3RvYnVm",
            "LmR0by5pbnB1dC5TY2hlbWFJbkR0b1YxLlNjaGVtYUZvbnRJbkR0b1YxGnUK",
            "ElNjaGVtYUltYWdlSW5EdG9WMRIQCghjaGVja3N1bRgBIAEoCRIJCgF4GAIg",
            "ASgFEgkKAXkYAyABKAUSCQoBehgEIAEoBRINCgVhbmdsZRgFIAEoARINCgV3",
            "aWR0aBgGIAEoBRIOCgZoZWlnaHQYByABKAUaqQEKElNjaGVtYVRhYmxlSW5E",
            "dG9WMRJECgV0YWJsZRgBIAEoCzI1LmNvbS5ndWVzdG1lLnBsYXRmb3JtLnBy",
            "b3RvYnVmLmR0by5pbnB1dC5UYWJsZUluRHRvVjESCQoBeBgCIAEoBRIJCgF5",
            "GAMgASgFEgkKAXoYBCABKAUSDQoFYW5nbGUYBSABKAESDQoFd2lkdGgYBiAB",
            "KAUSDgoGaGVpZ2h0GAcgASgFGsABChVTY2hlbWFEcmF3SXRlbUluRHRvVjES",
            "CQoBeBgBIAEoBRIJCgF5GAIgASgFEgkKAXoYAyABKAUSDQoFYW5nbGUYBCAB",
            "KAESDQoFd2lkdGgYBSABKAUSDgoGaGVpZ2h0GAYgASgFElgKBWNvbG9yGAcg",
            "ASgLMkkuY29tLmd1ZXN0bWUucGxhdGZvcm0ucHJvdG9idWYuZHRvLmlucHV0",
            "LlNjaGVtYUluRHRvVjEuU2NoZW1hQ29sb3JEdG9JblYxQikKJ2NvbS5ndWVz",
            "dG1lLnBsYXRmb3JtLmdycGMuYXBpLmR0by5pbnB1dGIGcHJvdG8z"));
      // The dependency array must list TableInDtoV1's descriptor because the table item embeds a
      // TableInDtoV1 message; its static constructor runs first, so that file is built before this
      // one links to it.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Com.Zenretec.Platform.Protobuf.Dto.Input.TableInDtoV1Reflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Zenretec.Platform.Protobuf.Dto.Input.SchemaInDtoV1), global::Com.Zenretec.Platform.Protobuf.Dto.Input.SchemaInDtoV1.Parser, new[]{ "Id", "Width", "Height", "Marks", "Images", "Tables", "Rectangles", "Ellipses" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Com.Zenretec.Platform.Protobuf.Dto.Input.SchemaInDtoV1.Types.SchemaColorDtoInV1), global::Com.Zenretec.Platform.Protobuf.Dto.Input.SchemaInDtoV1.Types.SchemaColorDtoInV1.Parser, new[]{ "R", "G", "B", "A" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Zenretec.Platform.Protobuf.Dto.Input.SchemaInDtoV1.Types.SchemaFontInDtoV1), global::Com.Zenretec.Platform.Protobuf.Dto.Input.SchemaInDtoV1.Types.SchemaFontInDtoV1.Parser, new[]{ "FontFamily", "Size", "FontStyle" }, null, new[]{ typeof(global::Com.Zenretec.Platform.Protobuf.Dto.Input.SchemaInDtoV1.Types.SchemaFontInDtoV1.Types.FontStyle) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Zenretec.Platform.Protobuf.Dto.Input.SchemaInDtoV1.Types.SchemaMarkInDtoV1), global::Com.Zenretec.Platform.Protobuf.Dto.Input.SchemaInDtoV1.Types.SchemaMarkInDtoV1.Parser, new[]{ "Text", "X", "Y", "Z", "Angle", "Width", "Height", "Color", "Font" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Zenretec.Platform.Protobuf.Dto.Input.SchemaInDtoV1.Types.SchemaImageInDtoV1), global::Com.Zenretec.Platform.Protobuf.Dto.Input.SchemaInDtoV1.Types.SchemaImageInDtoV1.Parser, new[]{ "Checksum", "X", "Y", "Z", "Angle", "Width", "Height" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Zenretec.Platform.Protobuf.Dto.Input.SchemaInDtoV1.Types.SchemaTableInDtoV1), global::Com.Zenretec.Platform.Protobuf.Dto.Input.SchemaInDtoV1.Types.SchemaTableInDtoV1.Parser, new[]{ "Table", "X", "Y", "Z", "Angle", "Width", "Height" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Zenretec.Platform.Protobuf.Dto.Input.SchemaInDtoV1.Types.SchemaDrawItemInDtoV1), global::Com.Zenretec.Platform.Protobuf.Dto.Input.SchemaInDtoV1.Types.SchemaDrawItemInDtoV1.Parser, new[]{ "X", "Y", "Z", "Angle", "Width", "Height", "Color" }, null, null, null, null)})
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
