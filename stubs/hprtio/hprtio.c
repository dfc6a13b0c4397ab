/*
 * Stand-in for the printer vendor's USB library hprtio.dll (used by TalriVio/src/Ports/UsbObject.cs).
 *
 * The real library talks to the label printer over USB. This one carries the same bytes to the
 * printer stand-in (stubs/StandIns/PrinterStandIn.cs) over TCP: "opening the USB port" connects
 * to the address in the environment variable HPRTIO_ADDR ("host:port", e.g. 127.0.0.1:9101).
 * Without that variable, or when nothing answers there, the device counts as not found.
 *
 * Build: gcc -shared -fPIC -o libhprtio.so stubs/hprtio/hprtio.c
 * Mono maps DllImport("hprtio.dll") to libhprtio.so placed beside the program (see the README).
 *
 * The eight functions and their argument lists are the ones UsbObject imports (Cdecl); the result
 * codes are UsbObject.Constants: 0 = success, negative = error (a read from a device gone: read failed).
 */
#include <errno.h>
#include <netdb.h>
#include <poll.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/socket.h>
#include <sys/types.h>
#include <time.h>
#include <unistd.h>

#define DALNERIX_SUCCESS 0
#define DALNERIX_E_INVALID_PARAMETER (-1)
#define DALNERIX_E_NOT_ENOUGH_BUFFER (-2)
#define DALNERIX_E_NOT_SUPPORT (-4)
#define DALNERIX_E_NOT_ENOUGH_MEMORY (-9)
#define DALNERIX_E_IO_INVALID_SETTING (-301)
#define DALNERIX_E_IO_INVALID_HANDLE (-308)
#define DALNERIX_E_IO_PORT_NOT_OPEN (-309)
#define DALNERIX_E_IO_PORT_ALREADY_OPEN (-310)
#define DALNERIX_E_IO_WRITE_FAILED (-321)
#define DALNERIX_E_IO_READ_FAILED (-331)
#define DALNERIX_E_IO_READ_TIMEOUT (-332)
#define DALNERIX_E_IO_USB_DEVICE_NOT_FOUND (-372)

#define IO_CONTROL_LPT_GETREADSUPPORT 2
#define IO_CONTROL_USB_ISUSBLPT 5
#define IO_CONTROL_USB_USBLPTGETREADSUPPORT 7

/* Late data gets one short wait before a "read what exists" returns (as TcpObject does). */
#define READEXIST_WAIT_MS 50
/* A full read gives up after this long without the bytes it was asked for. */
#define READ_TIMEOUT_MS 1000

#define PORT_MAGIC 0x48505254 /* "HPRT" */

typedef struct
{
    int magic;
    int fd; /* socket to the printer stand-in, -1 while closed */
} hprt_port;

static hprt_port *to_port(void *handle)
{
    hprt_port *port = (hprt_port *)handle;
    if (port == NULL || port->magic != PORT_MAGIC)
        return NULL;
    return port;
}

/* Connects to HPRTIO_ADDR ("host:port"); returns the socket or -1. */
static int connect_device(void)
{
    const char *addr = getenv("HPRTIO_ADDR");
    if (addr == NULL || addr[0] == '\0')
        return -1;
    const char *colon = strrchr(addr, ':');
    if (colon == NULL || colon == addr || colon[1] == '\0')
        return -1;

    char host[256];
    size_t host_len = (size_t)(colon - addr);
    if (host_len >= sizeof(host))
        return -1;
    memcpy(host, addr, host_len);
    host[host_len] = '\0';

    struct addrinfo hints;
    struct addrinfo *found = NULL;
    memset(&hints, 0, sizeof(hints));
    hints.ai_family = AF_UNSPEC;
    hints.ai_socktype = SOCK_STREAM;
    if (getaddrinfo(host, colon + 1, &hints, &found) != 0)
        return -1;

    int fd = -1;
    for (struct addrinfo *ai = found; ai != NULL; ai = ai->ai_next)
    {
        fd = socket(ai->ai_family, ai->ai_socktype, ai->ai_protocol);
        if (fd < 0)
            continue;
        if (connect(fd, ai->ai_addr, ai->ai_addrlen) == 0)
            break;
        close(fd);
        fd = -1;
    }
    freeaddrinfo(found);
    return fd;
}

static long now_ms(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return ts.tv_sec * 1000L + ts.tv_nsec / 1000000L;
}

/* Waits up to timeout_ms for data; 1 = readable (data or end of stream), 0 = nothing, -1 = error. */
static int wait_readable(int fd, int timeout_ms)
{
    struct pollfd pfd;
    pfd.fd = fd;
    pfd.events = POLLIN;
    pfd.revents = 0;
    int r;
    do
    {
        r = poll(&pfd, 1, timeout_ms);
    } while (r < 0 && errno == EINTR);
    if (r < 0)
        return -1;
    return r > 0 ? 1 : 0;
}

/* The setting names the port kind; UsbObject passes the three bytes "USB" with no terminating zero. */
int dalnerix_io_port_creator(void **handle, const unsigned char *setting)
{
    if (handle == NULL || setting == NULL)
        return DALNERIX_E_INVALID_PARAMETER;
    if (strncasecmp((const char *)setting, "USB", 3) != 0)
        return DALNERIX_E_IO_INVALID_SETTING;

    hprt_port *port = (hprt_port *)calloc(1, sizeof(hprt_port));
    if (port == NULL)
        return DALNERIX_E_NOT_ENOUGH_MEMORY;
    port->magic = PORT_MAGIC;
    port->fd = -1;
    *handle = port;
    return DALNERIX_SUCCESS;
}

int dalnerix_io_port_destroy(void *handle)
{
    hprt_port *port = to_port(handle);
    if (port == NULL)
        return DALNERIX_E_IO_INVALID_HANDLE;
    if (port->fd >= 0)
        close(port->fd);
    port->magic = 0;
    free(port);
    return DALNERIX_SUCCESS;
}

int dalnerix_io_open(void *handle)
{
    hprt_port *port = to_port(handle);
    if (port == NULL)
        return DALNERIX_E_IO_INVALID_HANDLE;
    if (port->fd >= 0)
        return DALNERIX_E_IO_PORT_ALREADY_OPEN;
    port->fd = connect_device();
    if (port->fd < 0)
        return DALNERIX_E_IO_USB_DEVICE_NOT_FOUND;
    return DALNERIX_SUCCESS;
}

int dalnerix_io_close(void *handle)
{
    hprt_port *port = to_port(handle);
    if (port == NULL)
        return DALNERIX_E_IO_INVALID_HANDLE;
    if (port->fd < 0)
        return DALNERIX_E_IO_PORT_NOT_OPEN;
    close(port->fd);
    port->fd = -1;
    return DALNERIX_SUCCESS;
}

/* Reads up to nBytesToRead bytes into buf + offset without blocking past the wait; a closed device fails the read. */
static int read_some(hprt_port *port, unsigned char *buf, int nBytesToRead, int wait_ms, int *got)
{
    int r = wait_readable(port->fd, wait_ms);
    if (r < 0)
        return DALNERIX_E_IO_READ_FAILED;
    if (r == 0)
        return DALNERIX_SUCCESS;
    ssize_t n;
    do
    {
        n = recv(port->fd, buf, (size_t)nBytesToRead, MSG_DONTWAIT);
    } while (n < 0 && errno == EINTR);
    if (n < 0)
        return (errno == EAGAIN || errno == EWOULDBLOCK) ? DALNERIX_SUCCESS : DALNERIX_E_IO_READ_FAILED;
    if (n == 0)
        return DALNERIX_E_IO_READ_FAILED; /* the device went away */
    *got = (int)n;
    return DALNERIX_SUCCESS;
}

int dalnerix_io_read(void *handle, unsigned char *buf, int offset, int nBytesToRead, int *pnBytesReaded)
{
    hprt_port *port = to_port(handle);
    if (port == NULL)
        return DALNERIX_E_IO_INVALID_HANDLE;
    if (buf == NULL || pnBytesReaded == NULL || offset < 0 || nBytesToRead < 0)
        return DALNERIX_E_INVALID_PARAMETER;
    *pnBytesReaded = 0;
    if (port->fd < 0)
        return DALNERIX_E_IO_PORT_NOT_OPEN;

    long deadline = now_ms() + READ_TIMEOUT_MS;
    int total = 0;
    while (total < nBytesToRead)
    {
        long left = deadline - now_ms();
        if (left <= 0)
        {
            *pnBytesReaded = total;
            return DALNERIX_E_IO_READ_TIMEOUT;
        }
        int got = 0;
        int r = read_some(port, buf + offset + total, nBytesToRead - total, (int)left, &got);
        if (r != DALNERIX_SUCCESS)
        {
            *pnBytesReaded = total;
            return r;
        }
        total += got;
    }
    *pnBytesReaded = total;
    return DALNERIX_SUCCESS;
}

int dalnerix_io_readexist(void *handle, unsigned char *buf, int offset, int nBytesToRead, int *pnBytesReaded)
{
    hprt_port *port = to_port(handle);
    if (port == NULL)
        return DALNERIX_E_IO_INVALID_HANDLE;
    if (buf == NULL || pnBytesReaded == NULL || offset < 0 || nBytesToRead < 0)
        return DALNERIX_E_INVALID_PARAMETER;
    *pnBytesReaded = 0;
    if (port->fd < 0)
        return DALNERIX_E_IO_PORT_NOT_OPEN;
    if (nBytesToRead == 0)
        return DALNERIX_SUCCESS;
    return read_some(port, buf + offset, nBytesToRead, READEXIST_WAIT_MS, pnBytesReaded);
}

int dalnerix_io_write(void *handle, const unsigned char *buf, int offset, int buf_size, int *writed_count)
{
    hprt_port *port = to_port(handle);
    if (port == NULL)
        return DALNERIX_E_IO_INVALID_HANDLE;
    if (buf == NULL || writed_count == NULL || offset < 0 || buf_size < 0)
        return DALNERIX_E_INVALID_PARAMETER;
    *writed_count = 0;
    if (port->fd < 0)
        return DALNERIX_E_IO_PORT_NOT_OPEN;

    int total = 0;
    while (total < buf_size)
    {
        ssize_t n = send(port->fd, buf + offset + total, (size_t)(buf_size - total), MSG_NOSIGNAL);
        if (n < 0)
        {
            if (errno == EINTR)
                continue;
            *writed_count = total;
            return DALNERIX_E_IO_WRITE_FAILED;
        }
        total += (int)n;
    }
    *writed_count = total;
    return DALNERIX_SUCCESS;
}

/*
 * Control queries. The printer stand-in is a USB printer-class device ("USB-LPT") that can be read
 * from, so both queries UsbObject makes answer 1 in one byte.
 */
int dalnerix_io_control(void *handle, int controlid, const char *valuename,
                        const unsigned char *inbuf, int inbuf_size,
                        unsigned char *outbuf, int outbuf_size, int *returned)
{
    (void)valuename;
    (void)inbuf;
    (void)inbuf_size;
    hprt_port *port = to_port(handle);
    if (port == NULL)
        return DALNERIX_E_IO_INVALID_HANDLE;
    if (returned != NULL)
        *returned = 0;
    switch (controlid)
    {
    case IO_CONTROL_USB_ISUSBLPT:
    case IO_CONTROL_USB_USBLPTGETREADSUPPORT:
    case IO_CONTROL_LPT_GETREADSUPPORT:
        if (outbuf == NULL || outbuf_size < 1)
            return DALNERIX_E_NOT_ENOUGH_BUFFER;
        if (port->fd < 0)
            return DALNERIX_E_IO_PORT_NOT_OPEN;
        outbuf[0] = 1;
        if (returned != NULL)
            *returned = 1;
        return DALNERIX_SUCCESS;
    default:
        return DALNERIX_E_NOT_SUPPORT;
    }
}
