// Stand-in for the serial-port scale read by 026's ScaleClass, because no scale is attached here:
// a pseudo-terminal (libc posix_openpt) whose slave path (PortName, e.g. /dev/pts/3) the code opens as
// its serial port; on every "W" it receives, it answers the weight it was given framed by one leading
// and one trailing byte (STX weight ETX), the frame ScaleClass.GetWeight strips.
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace ScaleStandIn
{
    public class Scale : IDisposable
    {
        [DllImport("libc", SetLastError = true)] static extern int posix_openpt(int flags);
        [DllImport("libc", SetLastError = true)] static extern int grantpt(int fd);
        [DllImport("libc", SetLastError = true)] static extern int unlockpt(int fd);
        [DllImport("libc")] static extern IntPtr ptsname(int fd);
        [DllImport("libc", SetLastError = true)] static extern int read(int fd, byte[] buf, IntPtr count);
        [DllImport("libc", SetLastError = true)] static extern int write(int fd, byte[] buf, IntPtr count);
        [DllImport("libc", SetLastError = true)] static extern int poll(ref PollFd fds, uint nfds, int timeout);
        [DllImport("libc")] static extern int close(int fd);

        [StructLayout(LayoutKind.Sequential)]
        struct PollFd { public int fd; public short events; public short revents; }

        const int O_RDWR = 2, O_NOCTTY = 0x100;
        const short POLLIN = 1;

        readonly int master;
        readonly Thread thread;
        volatile bool stop;
        public readonly string PortName;
        public string Weight;

        public Scale(string weight)
        {
            Weight = weight;
            master = posix_openpt(O_RDWR | O_NOCTTY);
            if (master < 0 || grantpt(master) != 0 || unlockpt(master) != 0)
                throw new InvalidOperationException("no pseudo-terminal: errno " + Marshal.GetLastWin32Error());
            PortName = Marshal.PtrToStringAnsi(ptsname(master));
            thread = new Thread(Answer) { IsBackground = true };
            thread.Start();
        }

        void Answer()
        {
            byte[] buf = new byte[64];
            PollFd p = new PollFd { fd = master, events = POLLIN };
            while (!stop)
            {
                p.revents = 0;
                if (poll(ref p, 1, 50) <= 0)
                    continue;
                if ((p.revents & POLLIN) == 0)
                {
                    Thread.Sleep(50);   // the port is not open (POLLHUP)
                    continue;
                }
                int n = read(master, buf, (IntPtr)buf.Length);
                for (int i = 0; i < n; i++)
                    if (buf[i] == (byte)'W')
                    {
                        byte[] reply = Encoding.ASCII.GetBytes("\u0002" + Weight + "\u0003");
                        write(master, reply, (IntPtr)reply.Length);
                    }
            }
        }

        public void Dispose()
        {
            stop = true;
            thread.Join();
            close(master);
        }
    }
}
