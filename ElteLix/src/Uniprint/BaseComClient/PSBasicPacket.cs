namespace Evritro.Umf.Library.Generic.Com
{
    using ElteLix.Com;

    /// <summary>
    /// The parameters of the licence messages, one field each (see ElteLix.Com.PSComPacket).
    /// </summary>
    [global::System.Runtime.InteropServices.ComVisible(true)]
    public static class PSBasicPacket
    {
        public static void SetParam(PSComEncodePacket packet, short value) { packet.EncodeSignedInt(value); }
        public static void SetParam(PSComEncodePacket packet, bool value) { packet.EncodeUint8(value ? (byte)1 : (byte)0); }
        public static void SetParam(PSComEncodePacket packet, int value) { packet.EncodeInteger32(value, false); }
        public static void SetParam(PSComEncodePacket packet, uint value) { packet.EncodeUInteger32(value, false); }
        public static void GetParam(PSComDecodePacket packet, out ushort value) { packet.DecodeUnsignedInt(out value); }
    }

    public static class PSUmfCommunicationConstants
    {
        public const string stUniprintDBService = "UniprintDBService";
    }
}

namespace Evritro.Library.Shared
{
    public static class PSReply
    {
        public const int UnknownID = -1;
    }
}

// Named by the licence files' using directives; nothing of them is used.
namespace Evritro.Shared.Library.Utility
{
}

namespace Uniprint.Licence
{
}
