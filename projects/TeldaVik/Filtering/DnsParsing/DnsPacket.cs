using Kaitai;
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace TeldaVik.Filtering.DnsParsing
{
    /// <summary>
    /// A DNS message as the driver captures it (RFC 1035 section 4.1, AAAA from RFC 3596): the
    /// header, the questions and the answers. Authority and additional records are not read.
    /// </summary>
    public class DnsPacket : KaitaiStruct
    {
        public enum TypeType
        {
            A = 1,
            Cname = 5,
            Aaaa = 28
        }

        public List<Query> Queries { get; private set; }
        public List<Answer> Answers { get; private set; }

        public static DnsPacket FromFile(string fileName)
        {
            return new DnsPacket(new KaitaiStream(fileName));
        }

        public DnsPacket(KaitaiStream io) : base(io)
        {
            m_io.ReadU2be(); // transaction id
            m_io.ReadU2be(); // flags
            ushort qdCount = m_io.ReadU2be();
            ushort anCount = m_io.ReadU2be();
            m_io.ReadU2be(); // authority records
            m_io.ReadU2be(); // additional records

            Queries = new List<Query>();
            for (int i = 0; i < qdCount; i++)
            {
                Queries.Add(new Query(m_io));
            }
            Answers = new List<Answer>();
            for (int i = 0; i < anCount; i++)
            {
                Answers.Add(new Answer(m_io));
            }
        }

        public class Query : KaitaiStruct
        {
            public DomainName Name { get; private set; }

            public Query(KaitaiStream io) : base(io)
            {
                Name = new DomainName(m_io);
                m_io.ReadU2be(); // type
                m_io.ReadU2be(); // class
            }
        }

        /// <summary>
        /// The labels of the name in order, ending with the zero-length root label. A compressed
        /// name (RFC 1035 section 4.1.4) ends in a pointer to an earlier name in the message; the
        /// labels found there are part of this list.
        /// </summary>
        public class DomainName : KaitaiStruct
        {
            public List<Label> Name { get; private set; }

            public DomainName(KaitaiStream io) : base(io)
            {
                Name = new List<Label>();
                long resumeAt = -1;
                while (true)
                {
                    byte length = m_io.ReadU1();
                    if ((length & 0xC0) == 0xC0)
                    {
                        int offset = ((length & 0x3F) << 8) | m_io.ReadU1();
                        if (resumeAt < 0)
                        {
                            resumeAt = m_io.Pos;
                        }
                        m_io.Seek(offset);
                        continue;
                    }
                    Name.Add(new Label(length, Encoding.ASCII.GetString(m_io.ReadBytes(length))));
                    if (length == 0)
                    {
                        break;
                    }
                }
                if (resumeAt >= 0)
                {
                    m_io.Seek(resumeAt);
                }
            }
        }

        public class Label
        {
            public byte Length { get; private set; }
            public string Name { get; private set; }

            public Label(byte length, string name)
            {
                Length = length;
                Name = name;
            }
        }

        /// <summary>
        /// Payload is an Address for type A, an AddressV6 for type AAAA, else null.
        /// </summary>
        public class Answer : KaitaiStruct
        {
            public TypeType Type { get; private set; }
            public KaitaiStruct Payload { get; private set; }

            public Answer(KaitaiStream io) : base(io)
            {
                new DomainName(m_io); // the owner name; its address is credited to the query name
                Type = (TypeType)m_io.ReadU2be();
                m_io.ReadU2be(); // class
                m_io.ReadBytes(4); // time to live
                ushort rdLength = m_io.ReadU2be();
                KaitaiStream data = new KaitaiStream(m_io.ReadBytes(rdLength));
                switch (Type)
                {
                    case TypeType.A:
                        Payload = new Address(data);
                        break;
                    case TypeType.Aaaa:
                        Payload = new AddressV6(data);
                        break;
                }
            }
        }

        public class Address : KaitaiStruct
        {
            private byte[] _ip;

            public Address(KaitaiStream io) : base(io)
            {
                _ip = m_io.ReadBytes(4);
            }

            public IPAddress toIpAddress()
            {
                return new IPAddress(_ip);
            }
        }

        public class AddressV6 : KaitaiStruct
        {
            private byte[] _ip;

            public AddressV6(KaitaiStream io) : base(io)
            {
                _ip = m_io.ReadBytes(16);
            }

            public IPAddress toIpAddress()
            {
                return new IPAddress(_ip);
            }
        }
    }
}
