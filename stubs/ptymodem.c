/*
 * Stand-in for the modem lines that a pseudo-terminal does not have (LD_PRELOAD library).
 * Mono's SerialPort sets DTR/RTS through TIOCMGET, TIOCMSET, TIOCMBIS and TIOCMBIC, which fail on
 * a pty, so SerialPort.Open throws. When the real ioctl fails with ENOTTY or EINVAL, these four
 * requests are answered from a kept set of line bits instead. Every other call is passed through.
 * Built by stubs/start.sh: gcc -shared -fPIC -o ptymodem.so ptymodem.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

static int lines = TIOCM_DSR | TIOCM_CTS | TIOCM_CD;

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, void *);
    va_list args;
    va_start(args, request);
    void *argument = va_arg(args, void *);
    va_end(args);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");

    int result = real_ioctl(fd, request, argument);
    if (result == -1 && (errno == ENOTTY || errno == EINVAL) && argument) {
        int *bits = argument;
        switch (request) {
        case TIOCMGET: *bits = lines; return 0;
        case TIOCMSET: lines = *bits; return 0;
        case TIOCMBIS: lines |= *bits; return 0;
        case TIOCMBIC: lines &= ~*bits; return 0;
        }
    }
    return result;
}
