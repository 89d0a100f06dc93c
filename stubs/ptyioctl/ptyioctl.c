/*
 * Stands in for the modem-control lines of a real serial port on a pseudo-terminal.
 * Mono's SerialPort sets DTR/RTS with TIOCMBIS/TIOCMBIC when it opens a port; a pty (the
 * socat pair used in place of a cable to the logger) refuses those with ENOTTY. Loaded with
 * LD_PRELOAD, this wraps ioctl and answers success for the four modem-line requests only
 * where the real call fails with ENOTTY (TIOCMGET then reads as "no lines set").
 * Build: gcc -shared -fPIC -o libptyioctl.so ptyioctl.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...) = 0;
    va_list args;
    void *arg;
    int result;

    va_start(args, request);
    arg = va_arg(args, void *);
    va_end(args);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    result = real_ioctl(fd, request, arg);
    if (result == -1 && errno == ENOTTY &&
        (request == TIOCMBIS || request == TIOCMBIC || request == TIOCMSET || request == TIOCMGET))
    {
        if (request == TIOCMGET && arg)
            *(int *)arg = 0;
        errno = 0;
        result = 0;
    }
    return result;
}
