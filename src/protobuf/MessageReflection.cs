/*
 * Builds the protobuf reflection descriptor for a file whose one message type, NetMsg, is
 * described by embedded bytes, and exposes it through a read-only property. The static constructor
 * decodes those bytes and links them to the client and server descriptors this file depends on. It
 * then maps NetMsg to its CLR type and parser, its sixteen field property names and one oneof
 * named Data.
 */
using Google.Protobuf.Reflection;

namespace protobuf
{
    public static class MessageReflection
    {
        /// <summary>
        /// Assigned only by the static constructor, which the runtime runs before the first read of
        /// Descriptor.
        /// </summary>
        private static FileDescriptor descriptor;
        public static FileDescriptor Descriptor => descriptor;

        static MessageReflection()
        {
            // Decodes the embedded serialized descriptor; a malformed string would throw
            // FormatException from the type initializer and leave the class unusable.
            var bytes = System.Convert.FromBase64String(
                "Cg1tZXNzYWdlLnByb3RvGhRtZXNzYWdlX2NsaWVudC5wcm90bxoUbWVzc2FnZV9zZXJ2ZXIucHJvdG8i" +
                "xgQKBk5ldE1zZxIZCgZjX3BpbmcYASABKAsyBy5DX1BpbmdIABIZCgZzX3BpbmcYAiABKAsyBy5TX1Bp" +
                "bmdIABIdCgdzX2dyb3VwGAMgASgLMgouU19TX0dyb3VwSAASGwoHY19sb2dpbhgUIAEoCzIILkNfTG9n" +
                "aW5IABIpCg5jX25ldFJlQ29ubmVjdBgVIAEoCzIPLkNfTmV0UmVDb25uZWN0SAASHQoIY19sb2dvdXQY" +
                "FiABKAsyCS5DX0xvZ291dEgAEiYKDHNfcGxheWVySW5pdBiXASABKAsyDS5TX1BsYXllckluaXRIABIi" +
                "CgpjX21haWxMaXN0GKAGIAEoCzILLkNfTWFpbExpc3RIABIiCgpjX3JlYWRNYWlsGKEGIAEoCzILLkNf" +
                "TWFpbFJlYWRIABIkCgtjX21haWxGZXRjaBiiBiABKAsyDC5DX01haWxGZXRjaEgAEiAKCWNfbWFpbERl" +
                "bBijBiABKAsyCi5DX01haWxEZWxIABIsCg9jX21haWxPbmVLZXlEZWwYpAYgASgLMhAuQ19NYWlsT25l" +
                "S2V5RGVsSAASMAoRY19tYWlsT25lS2V5RmV0Y2gYpQYgASgLMhIuQ19NYWlsT25lS2V5RmV0Y2hIABIi" +
                "CgpzX21haWxMaXN0GNIGIAEoCzILLlNfTWFpbExpc3RIABIaCgZzX21haWwY0wYgASgLMgcuU19NYWls" +
                "SAASIAoJc19tYWlsRGVsGNQGIAEoCzIKLlNfTWFpbERlbEgAQgYKBGRhdGFCFQoIcHJvdG9idWaqAghw" +
                "cm90b2J1ZmIGcHJvdG8z");
            // Reading the two dependency Descriptor properties runs their static initializers
            // first, so they exist before this file is linked to them.
            descriptor = FileDescriptor.FromGeneratedCode(bytes,
                new FileDescriptor[] { MessageClientReflection.Descriptor, MessageServerReflection.Descriptor },
                new GeneratedClrTypeInfo(null, null, new GeneratedClrTypeInfo[]
                {
                    new GeneratedClrTypeInfo(typeof(protobuf.NetMsg), protobuf.NetMsg.Parser,
                        new[]
                        {
                            "CPing", "SPing", "SGroup", "CLogin", "CNetReConnect", "CLogout", "SPlayerInit",
                            "CMailList", "CReadMail", "CMailFetch", "CMailDel", "CMailOneKeyDel", "CMailOneKeyFetch",
                            "SMailList", "SMail", "SMailDel"
                        }, new[] { "Data" }, null, null, null)
                }));
        }
    }
}
