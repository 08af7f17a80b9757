/*
 * Base for parsed structures, holding the KaitaiStream they read from, given at construction.
 */
using Kaitai;

namespace TeldaVik.Filtering.DnsParsing
{
    public abstract class KaitaiStruct
    {
        protected KaitaiStream m_io;
        public KaitaiStream M_Io { get { return m_io; } }
        public KaitaiStruct(KaitaiStream io)
        {
            m_io = io;
        }
    }
}
