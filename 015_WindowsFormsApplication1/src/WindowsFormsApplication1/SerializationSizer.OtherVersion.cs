/*
 * A write-only Stream that counts the bytes written to it instead of storing them, so a serializer
 * can write into it and the caller can read the total size from Length. Reading, seeking, Position
 * and SetLength throw NotSupportedException.
 */
using System.IO;

namespace WindowsFormsApplication1;

internal class SerializationSizer : Stream
{
    private int totalSize = 0;

    public override void Write(byte[] buffer, int offset, int count)
    {
        // Only count is added; the buffer contents and offset are ignored, so writes of 10 and 5
        // bytes leave Length at 15.
        totalSize += count;
    }

    public override bool CanRead => false;

    public override bool CanSeek => false;

    public override bool CanWrite => true;

    public override void Flush()
    {
    }

    public override long Length => totalSize;

    public override long Position
    { get => throw new System.NotSupportedException(); set => throw new System.NotSupportedException(); }

    public override int Read(byte[] buffer, int offset, int count)
    {
        throw new System.NotSupportedException();
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
        throw new System.NotSupportedException();
    }

    public override void SetLength(long value)
    {
        throw new System.NotSupportedException();
    }
}
