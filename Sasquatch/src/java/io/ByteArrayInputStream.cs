/*
 * Declares a byte-array input stream over InputStream whose constructors store none of their
 * arguments, so buf, pos, mark and count keep their default values. Every overridden Stream
 * member, from the CanRead, CanSeek and CanWrite flags through Length, Position, Read, Seek,
 * SetLength, Write and Flush, throws an Exception with the same message when used. A caller must
 * therefore not query even the capability flags before reading.
 */
using java.io;
using System;

namespace java.io
{
    public class ByteArrayInputStream : InputStream
    {

        protected byte[] buf;

        protected int pos;

        protected int mark = 0;

        protected int count;

        public ByteArrayInputStream(byte[] buf)
        {
        }

        public ByteArrayInputStream(byte[] buf, int offset, int length)
        {
        }

        public override bool CanRead
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public override bool CanSeek
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public override bool CanWrite
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public override void Flush()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override long Length
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public override long Position
        {
            get
            {
                throw new Exception("The method or operation is not implemented.");
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override long Seek(long offset, System.IO.SeekOrigin origin)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override void SetLength(long value)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
