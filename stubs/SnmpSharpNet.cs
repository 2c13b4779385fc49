// Stand-in for the SnmpSharpNet library, which no registry here serves: a small SNMP v2c client
// with only the members that the modulator drivers call. It BER-encodes a GetRequest or SetRequest,
// sends it by UDP, waits for the GetResponse with the same request id and decodes it.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace SnmpSharpNet
{
    /// <summary>
    /// This stub has only Ver2. SnmpSharpNet's SnmpVersion also has Ver1 and Ver3.
    /// </summary>
    public enum SnmpVersion { Ver2 = 1 }

    /// <summary>
    /// Only Get, Response and Set exist in this stub. SnmpSharpNet's PduType also has GetNext,
    /// GetBulk, Inform, Report and the trap types.
    /// </summary>
    public enum PduType { Get = 0xA0, Response = 0xA2, Set = 0xA3 }

    /// <summary>
    /// A value in a variable binding: its BER tag and contents.
    /// </summary>
    public abstract class AsnType
    {
        internal byte Tag;
        internal byte[] Data;

        internal byte[] Encode() => Ber.Tlv(Tag, Data);

        internal static AsnType Decode(byte tag, byte[] data)
        {
            switch (tag)
            {
                case 0x02: return new Integer32(Ber.ToInteger(data));
                case 0x04: return new OctetString(data);
                case 0x06: return new Oid(data);
                case 0x05: case 0x80: case 0x81: case 0x82: return new NullValue(tag);
                // This stub throws on any other tag, such as Counter32, Gauge32, TimeTicks,
                // IpAddress or Counter64. SnmpSharpNet decodes those types into their own classes.
                default: throw new InvalidDataException("Unsupported SNMP value type 0x" + tag.ToString("X2"));
            }
        }
    }

    public class Integer32 : AsnType
    {
        private readonly int value;

        public Integer32(int value)
        {
            this.value = value;
            Tag = 0x02;
            Data = Ber.FromInteger(value);
        }

        public override string ToString() => value.ToString();
    }

    public class OctetString : AsnType
    {
        public OctetString(string text) : this(Encoding.UTF8.GetBytes(text)) { }

        internal OctetString(byte[] data)
        {
            Tag = 0x04;
            Data = data;
        }

        public override string ToString() => Encoding.UTF8.GetString(Data);
    }

    /// <summary>
    /// NULL, and v2c's noSuchObject, noSuchInstance and endOfMibView, which carry no contents.
    /// </summary>
    internal class NullValue : AsnType
    {
        internal NullValue(byte tag)
        {
            Tag = tag;
            Data = new byte[0];
        }

        public override string ToString() =>
            Tag == 0x80 ? "noSuchObject" : Tag == 0x81 ? "noSuchInstance" : Tag == 0x82 ? "endOfMibView" : "Null";
    }

    public class Oid : AsnType
    {
        private readonly uint[] parts;

        /// <summary>
        /// Dotted form, with or without a leading dot, e.g. ".1.3.6.1.4.1.5835.5.2.800.1.1.0".
        /// </summary>
        public Oid(string dotted)
        {
            parts = dotted.TrimStart('.').Split('.').Select(uint.Parse).ToArray();
            var data = new List<byte>();
            Base128(data, parts[0] * 40 + parts[1]);
            foreach (uint part in parts.Skip(2))
                Base128(data, part);
            Tag = 0x06;
            Data = data.ToArray();
        }

        internal Oid(byte[] data)
        {
            var decoded = new List<uint>();
            uint part = 0;
            foreach (byte b in data)
            {
                part = part << 7 | (uint)(b & 0x7F);
                if (b >= 0x80)
                    continue;
                if (decoded.Count == 0)
                    decoded.AddRange(part < 80 ? new[] { part / 40, part % 40 } : new[] { 2u, part - 80 });
                else
                    decoded.Add(part);
                part = 0;
            }
            parts = decoded.ToArray();
            Tag = 0x06;
            Data = data;
        }

        private static void Base128(List<byte> data, uint value)
        {
            int shift = 28;
            while (shift > 0 && value >> shift == 0)
                shift -= 7;
            for (; shift > 0; shift -= 7)
                data.Add((byte)(0x80 | (value >> shift) & 0x7F));
            data.Add((byte)(value & 0x7F));
        }

        public override string ToString() => string.Join(".", parts);
    }

    public class IpAddress
    {
        private readonly IPAddress address;

        public IpAddress(string address) => this.address = IPAddress.Parse(address);

        public static explicit operator IPAddress(IpAddress ip) => ip.address;
    }

    public class AgentParameters
    {
        internal readonly OctetString Community;

        public AgentParameters(OctetString community) : this(SnmpVersion.Ver2, community) { }

        public AgentParameters(SnmpVersion version, OctetString community)
        {
            Version = version;
            Community = community;
        }

        public SnmpVersion Version { get; set; }
    }

    public class Vb
    {
        internal readonly Oid Oid;

        internal Vb(Oid oid, AsnType value)
        {
            Oid = oid;
            Value = value;
        }

        public AsnType Value { get; }
    }

    public class VbCollection : List<Vb>
    {
        /// <summary>
        /// Adds the OID with a NULL value, as a GET asks for it.
        /// </summary>
        public void Add(string oid) => Add(new Oid(oid), new NullValue(0x05));

        public void Add(Oid oid, AsnType value) => Add(new Vb(oid, value));
    }

    public class Pdu
    {
        internal readonly PduType Type;

        public Pdu(PduType type) => Type = type;

        public int ErrorStatus { get; internal set; }

        public int ErrorIndex { get; internal set; }

        public VbCollection VbList { get; } = new VbCollection();
    }

    public abstract class SnmpPacket
    {
        public Pdu Pdu { get; internal set; }
    }

    public class SnmpV2Packet : SnmpPacket { }

    public class UdpTarget
    {
        private static readonly Random RequestIds = new Random();
        private readonly IPEndPoint peer;
        private readonly int timeout;
        private readonly int retry;

        /// <summary>
        /// Timeout in milliseconds for each try; retry is the number of tries after the first.
        /// </summary>
        public UdpTarget(IPAddress peer, int port, int timeout, int retry)
        {
            this.peer = new IPEndPoint(peer, port);
            this.timeout = timeout;
            this.retry = retry;
        }

        public UdpTarget(IPAddress peer) : this(peer, 161, 2000, 1) { }

        /// <summary>
        /// Sends the request and returns the response that carries its request id; throws a
        /// TimeoutException when none comes after all tries.
        /// </summary>
        public SnmpPacket Request(Pdu pdu, AgentParameters param)
        {
            int requestId;
            lock (RequestIds)
                requestId = RequestIds.Next(1, int.MaxValue);
            byte[] varbinds = pdu.VbList.SelectMany(vb => Ber.Tlv(0x30, vb.Oid.Encode().Concat(vb.Value.Encode()).ToArray())).ToArray();
            byte[] body = new[]
            {
                Ber.Tlv(0x02, Ber.FromInteger(requestId)), Ber.Tlv(0x02, Ber.FromInteger(0)),
                Ber.Tlv(0x02, Ber.FromInteger(0)), Ber.Tlv(0x30, varbinds),
            }.SelectMany(part => part).ToArray();
            byte[] message = Ber.Tlv(0x30, new Integer32((int)param.Version).Encode()
                .Concat(param.Community.Encode()).Concat(Ber.Tlv((byte)pdu.Type, body)).ToArray());

            var buffer = new byte[65535];
            using (var socket = new Socket(peer.AddressFamily, SocketType.Dgram, ProtocolType.Udp))
            {
                for (int attempt = 0; attempt <= retry; attempt++)
                {
                    socket.SendTo(message, peer);
                    var clock = Stopwatch.StartNew();
                    long left;
                    while ((left = timeout - clock.ElapsedMilliseconds) > 0 && socket.Poll((int)left * 1000, SelectMode.SelectRead))
                    {
                        EndPoint from = new IPEndPoint(IPAddress.Any, 0);
                        int length = socket.ReceiveFrom(buffer, ref from);
                        Pdu reply = DecodeResponse(buffer.Take(length).ToArray(), requestId);
                        if (reply != null)
                            return new SnmpV2Packet { Pdu = reply };
                    }
                }
            }
            throw new TimeoutException(string.Format("No SNMP reply from {0} after {1} tries of {2} ms.", peer, retry + 1, timeout));
        }

        /// <summary>
        /// Decodes a GetResponse message; null when it is another PDU or answers another request.
        /// </summary>
        private static Pdu DecodeResponse(byte[] packet, int requestId)
        {
            byte tag;
            var message = new Ber(new Ber(packet).Read(out tag));
            message.Read(out tag);
            message.Read(out tag);
            var body = new Ber(message.Read(out tag));
            if (tag != (byte)PduType.Response || Ber.ToInteger(body.Read(out tag)) != requestId)
                return null;
            var pdu = new Pdu(PduType.Response)
            {
                ErrorStatus = Ber.ToInteger(body.Read(out tag)),
                ErrorIndex = Ber.ToInteger(body.Read(out tag)),
            };
            var varbinds = new Ber(body.Read(out tag));
            while (varbinds.More)
            {
                var vb = new Ber(varbinds.Read(out tag));
                var oid = new Oid(vb.Read(out tag));
                byte[] value = vb.Read(out tag);
                pdu.VbList.Add(oid, AsnType.Decode(tag, value));
            }
            return pdu;
        }
    }

    /// <summary>
    /// BER: writes a tag-length-value, and reads them one after another from a byte array.
    /// </summary>
    internal class Ber
    {
        private readonly byte[] data;
        private int position;

        internal Ber(byte[] data) => this.data = data;

        internal bool More => position < data.Length;

        /// <summary>
        /// Reads the next tag-length-value and returns its contents.
        /// </summary>
        internal byte[] Read(out byte tag)
        {
            tag = data[position++];
            int length = data[position++];
            if (length > 0x7F)
            {
                int count = length & 0x7F;
                for (length = 0; count > 0; count--)
                    length = length << 8 | data[position++];
            }
            byte[] contents = new byte[length];
            Array.Copy(data, position, contents, 0, length);
            position += length;
            return contents;
        }

        internal static byte[] Tlv(byte tag, byte[] contents)
        {
            var length = new List<byte>();
            for (int rest = contents.Length; rest > 0; rest >>= 8)
                length.Insert(0, (byte)rest);
            if (contents.Length < 0x80)
                length = new List<byte> { (byte)contents.Length };
            else
                length.Insert(0, (byte)(0x80 | length.Count));
            return new[] { tag }.Concat(length).Concat(contents).ToArray();
        }

        /// <summary>
        /// The shortest big-endian two's complement form.
        /// </summary>
        internal static byte[] FromInteger(int value)
        {
            byte[] bytes = { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
            int skip = 0;
            while (skip < 3 && (bytes[skip] == 0 && bytes[skip + 1] < 0x80 || bytes[skip] == 0xFF && bytes[skip + 1] >= 0x80))
                skip++;
            return bytes.Skip(skip).ToArray();
        }

        internal static int ToInteger(byte[] contents)
        {
            if (contents.Length > 4)
                throw new InvalidDataException("SNMP integer longer than 32 bits.");
            int value = contents.Length > 0 && contents[0] >= 0x80 ? -1 : 0;
            foreach (byte b in contents)
                value = value << 8 | b;
            return value;
        }
    }
}
