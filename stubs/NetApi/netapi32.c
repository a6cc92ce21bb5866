/*
 * Stand-in for netapi32.dll's NetMessageBufferSend, the Windows Messenger service's "net send",
 * which these machines lack. It is not the Windows service: Mono maps the business layer's
 * [DllImport("netapi32.dll")] to this library (Quest.DBAdmin.MsSql.SqlNsJM.PL.dll.config), so the
 * project's own code runs unchanged.
 *
 * A message is "delivered" by appending one line, in UTF-8, to the file named by the environment
 * variable NETSEND_STANDIN_FILE:
 *     To <name>: <message>
 * When that file cannot be written (the variable is unset, or its folder does not exist), the name is
 * not found on the network: NERR_NameNotFound (2273). NETSEND_STANDIN_DELAY_MS, when set, makes each
 * send take that many milliseconds before it delivers, as a slow network would.
 *
 * Like the real one, a send cannot be cancelled: Stop in the operator dialog aborts the calling thread,
 * which the runtime does only when this call has returned, so the dialog stops waiting and the message
 * still arrives after the delay.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <time.h>

#define NERR_Success 0
#define ERROR_INVALID_PARAMETER 87
#define NERR_NameNotFound 2273

/* Writes UTF-16 code units as UTF-8. */
static void put_utf16(FILE *f, const uint16_t *s, size_t n)
{
    for (size_t i = 0; i < n; i++) {
        uint32_t c = s[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < n && s[i + 1] >= 0xDC00 && s[i + 1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00);
        if (c < 0x80) {
            fputc((int)c, f);
        } else if (c < 0x800) {
            fputc(0xC0 | (c >> 6), f);
            fputc(0x80 | (c & 0x3F), f);
        } else if (c < 0x10000) {
            fputc(0xE0 | (c >> 12), f);
            fputc(0x80 | ((c >> 6) & 0x3F), f);
            fputc(0x80 | (c & 0x3F), f);
        } else {
            fputc(0xF0 | (c >> 18), f);
            fputc(0x80 | ((c >> 12) & 0x3F), f);
            fputc(0x80 | ((c >> 6) & 0x3F), f);
            fputc(0x80 | (c & 0x3F), f);
        }
    }
}

static size_t length16(const uint16_t *s)
{
    size_t n = 0;
    while (s[n])
        n++;
    return n;
}

/* NET_API_STATUS NetMessageBufferSend(LPCWSTR servername, LPCWSTR msgname, LPCWSTR fromname,
   LPBYTE buf, DWORD buflen): buf holds the message as UTF-16, buflen its length in bytes. */
uint32_t NetMessageBufferSend(const uint16_t *servername, const uint16_t *msgname, const uint16_t *fromname,
                              const uint8_t *buf, uint32_t buflen)
{
    (void)servername;
    (void)fromname;
    if (msgname == NULL || msgname[0] == 0 || (buf == NULL && buflen > 0))
        return ERROR_INVALID_PARAMETER;

    const char *delay = getenv("NETSEND_STANDIN_DELAY_MS");
    if (delay != NULL && atol(delay) > 0) {
        /* In slices, so that a signal (the runtime's, when the caller's thread is aborted) cuts only one short. */
        for (long left = atol(delay); left > 0; left -= 10) {
            struct timespec slice = { 0, 10 * 1000000L };
            nanosleep(&slice, NULL);
        }
    }

    const char *path = getenv("NETSEND_STANDIN_FILE");
    FILE *f = path == NULL || path[0] == 0 ? NULL : fopen(path, "a");
    if (f == NULL)
        return NERR_NameNotFound;
    fputs("To ", f);
    put_utf16(f, msgname, length16(msgname));
    fputs(": ", f);
    put_utf16(f, (const uint16_t *)buf, buflen / 2);
    fputc('\n', f);
    fclose(f);
    return NERR_Success;
}
