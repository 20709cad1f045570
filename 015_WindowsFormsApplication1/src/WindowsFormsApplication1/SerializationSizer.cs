/*
 * Write-only stream that stores nothing and only counts bytes. Each Write adds its count to a
 * running total, and Length reports that total, so a writer pointed at this stream gives the size
 * of its output without keeping it. It cannot seek or read, and Position, Read, Seek and SetLength
 * all throw NotImplementedException.
 */
using System;

namespace WindowsFormsApplication1
{
    class SerializationSizer : System.IO.Stream
    {
        int totalSize = 0;
        public override void Write(byte[] buffer, int offset, int count)
        {
            // Only count is used and buffer and offset are ignored, so Write(buf, 4, 10) adds 10
            // whatever buf holds.
            totalSize += count;
        }

        public override bool CanRead
        {
            get { return false; }
        }

        public override bool CanSeek
        {
            get { return false; }
        }

        public override bool CanWrite
        {
            get { return true; }
        }

        public override void Flush()
        {
        }

        public override long Length
        {
            get { return totalSize; }
        }

        public override long Position
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            throw new NotImplementedException();
        }

        public override long Seek(long offset, System.IO.SeekOrigin origin)
        {
            throw new NotImplementedException();
        }

        public override void SetLength(long value)
        {
            throw new NotImplementedException();
        }
    }
}
