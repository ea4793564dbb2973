/*
 * Builds and exposes the protobuf reflection descriptor for the client message file, linking each
 * generated client message class to its parser and property names. A static constructor decodes
 * embedded Base64 text into descriptor bytes and passes them to FileDescriptor.FromGeneratedCode
 * with type info for ten message classes. The result is cached in a static field and read through
 * the Descriptor property. The runtime runs the static constructor before the first member access,
 * so callers need no setup call.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace protobuf {

  /// <summary>Holder for reflection information generated from message_client.proto</summary>
  public static class MessageClientReflection {
    #region Descriptor
    /// <summary>File descriptor for message_client.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // The static constructor assigns the field before this getter can run. If that constructor
      // throws, every access fails with TypeInitializationException.
      get { return descriptor; }
    }
    /// <summary>
    /// Only the static constructor writes this field.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    static MessageClientReflection() {
      // The Base64 pieces are joined before decoding. Malformed text makes FromBase64String throw
      // FormatException, which aborts type initialization.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChRtZXNzYWdlX2NsaWVudC5wcm90byIcCgZDX1BpbmcSEgoKY2xpZW50Rmxh",
            "ZxgBIAEoEiKWAQoHQ19Mb2dpbhIQCghwYXNzcG9ydBgBIAEoCRIPCgd2ZXJz",
            "aW9uGAIgASgJEg8KB2NoYW5uZWwYAyABKAkSEAoIcGxhdGZvcm0YBCABKAkS",
            "EAoIbGFuZ3VhZ2UYBSABKAkSEgoKZGV2aWNlZmxhZxgGIAEoCRINCgV0b2tl",
            "bhgHIAEoCRIQCghpZGVudGl0eRgIIAEoCSIKCghDX0xvZ291dCIiCg5DX05l",
            "dFJlQ29ubmVjdBIQCghwbGF5ZXJJZBgBIAEoAyIMCgpDX01haWxMaXN0IhgK",
            "CkNfTWFpbFJlYWQSCgoCaWQYASABKAMiGQoLQ19NYWlsRmV0Y2gSCgoCaWQY",
            "ASABKAMiFwoJQ19NYWlsRGVsEgoKAmlkGAEgASgDIhEKD0NfTWFpbE9uZUtl",
            "eURlbCITChFDX01haWxPbmVLZXlGZXRjaEIVCghwcm90b2J1ZqoCCHByb3Rv",
            "YnVmYgZwcm90bzM="));
      // The empty array means the file imports no other descriptors. Nested type entries must
      // follow the descriptor's message order, and property names map to fields by position. A
      // null name list marks a message without fields, and the trailing nulls supply none of the
      // optional oneof or nested data.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::protobuf.C_Ping), global::protobuf.C_Ping.Parser, new[]{ "ClientFlag" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::protobuf.C_Login), global::protobuf.C_Login.Parser, new[]{ "Passport", "Version", "Channel", "Platform", "Language", "Deviceflag", "Token", "Identity" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::protobuf.C_Logout), global::protobuf.C_Logout.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::protobuf.C_NetReConnect), global::protobuf.C_NetReConnect.Parser, new[]{ "PlayerId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::protobuf.C_MailList), global::protobuf.C_MailList.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::protobuf.C_MailRead), global::protobuf.C_MailRead.Parser, new[]{ "Id" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::protobuf.C_MailFetch), global::protobuf.C_MailFetch.Parser, new[]{ "Id" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::protobuf.C_MailDel), global::protobuf.C_MailDel.Parser, new[]{ "Id" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::protobuf.C_MailOneKeyDel), global::protobuf.C_MailOneKeyDel.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::protobuf.C_MailOneKeyFetch), global::protobuf.C_MailOneKeyFetch.Parser, null, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
