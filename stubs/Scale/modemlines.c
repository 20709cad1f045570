/*
 * Part of the serial-scale stand-in: a Linux pseudo-terminal has no modem lines, and Mono's SerialPort
 * sets DTR on every Open, which fails with ENOTTY there. Preloaded (LD_PRELOAD), this keeps the modem
 * lines in memory, only where the real ioctl answered ENOTTY for one of the four modem-line requests.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <termios.h>
static int lines = 0;
int ioctl(int fd, unsigned long req, ...) {
  va_list ap; va_start(ap, req); void *arg = va_arg(ap, void *); va_end(ap);
  static int (*real)(int, unsigned long, void *);
  if (!real) real = dlsym(RTLD_NEXT, "ioctl");
  int r = real(fd, req, arg);
  if (r == -1 && errno == ENOTTY) {
    if (req == TIOCMGET) { *(int *)arg = lines; return 0; }
    if (req == TIOCMSET) { lines = *(int *)arg; return 0; }
    if (req == TIOCMBIS) { lines |= *(int *)arg; return 0; }
    if (req == TIOCMBIC) { lines &= ~*(int *)arg; return 0; }
  }
  return r;
}
