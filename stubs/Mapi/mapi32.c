/*
 * Stand-in for MAPI32.DLL's Simple MAPI address book (MAPIAddress and MAPIFreeBuffer), which these
 * machines lack. It is not the Windows address book: Mono maps the business layer's
 * [DllImport("MAPI32.DLL")] to this library (Quest.DBAdmin.MsSql.SqlNsJM.PL.dll.config), so the
 * project's own code runs unchanged.
 *
 * It shows nothing: the recipients the user "chooses" are the entries of the address list file named
 * by the environment variable MAPI_STANDIN_ADDRESS_LIST, one a line, either "Display Name <address>"
 * or a bare address; blank lines are skipped. Each is returned as a "To" recipient whose address is
 * "SMTP:<address>", as Simple MAPI returns it. No list (the variable unset, or the file missing) or an
 * empty one is the user's cancel: MAPI_USER_ABORT.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define SUCCESS_SUCCESS 0
#define MAPI_USER_ABORT 1
#define MAPI_E_INSUFFICIENT_MEMORY 5
#define MAPI_TO 1
#define MAX_ENTRIES 100
#define MAX_LINE 512

typedef struct {
    uint32_t ulReserved;
    uint32_t ulRecipClass;
    char *lpszName;
    char *lpszAddress;
    uint32_t ulEIDSize;
    void *lpEntryID;
} MapiRecipDesc;

typedef struct {
    char name[MAX_LINE];
    char address[MAX_LINE];
} Entry;

static char *trim(char *s)
{
    while (*s == ' ' || *s == '\t')
        s++;
    char *end = s + strlen(s);
    while (end > s && (end[-1] == ' ' || end[-1] == '\t' || end[-1] == '\r' || end[-1] == '\n'))
        *--end = 0;
    return s;
}

/* Reads the list; returns how many entries it holds. */
static int read_list(Entry *entries)
{
    const char *path = getenv("MAPI_STANDIN_ADDRESS_LIST");
    FILE *f = path == NULL || path[0] == 0 ? NULL : fopen(path, "r");
    if (f == NULL)
        return 0;
    int n = 0;
    char line[MAX_LINE];
    while (n < MAX_ENTRIES && fgets(line, sizeof line, f) != NULL) {
        char *s = trim(line);
        if (*s == 0)
            continue;
        char *open = strchr(s, '<');
        char *close = open == NULL ? NULL : strchr(open, '>');
        if (open != NULL && close != NULL) {
            *close = 0;
            snprintf(entries[n].address, MAX_LINE, "%s", trim(open + 1));
            *open = 0;
            snprintf(entries[n].name, MAX_LINE, "%s", *trim(s) ? trim(s) : entries[n].address);
        } else {
            snprintf(entries[n].address, MAX_LINE, "%s", s);
            snprintf(entries[n].name, MAX_LINE, "%s", s);
        }
        n++;
    }
    fclose(f);
    return n;
}

/* ULONG MAPIAddress(LHANDLE lhSession, ULONG_PTR ulUIParam, LPSTR lpszCaption, ULONG nEditFields,
   LPSTR lpszLabels, ULONG nRecips, lpMapiRecipDesc lpRecips, FLAGS flFlags, ULONG ulReserved,
   LPULONG lpnNewRecips, lpMapiRecipDesc FAR *lppNewRecips) */
uint32_t MAPIAddress(uintptr_t session, uintptr_t ui_param, const char *caption, uint32_t edit_fields,
                     const char *labels, uint32_t recips, MapiRecipDesc *recip_list, uint32_t flags,
                     uint32_t reserved, uint32_t *new_recips, MapiRecipDesc **new_recip_list)
{
    (void)session; (void)ui_param; (void)caption; (void)edit_fields; (void)labels;
    (void)recips; (void)recip_list; (void)flags; (void)reserved;
    *new_recips = 0;
    *new_recip_list = NULL;
    Entry *entries = calloc(MAX_ENTRIES, sizeof(Entry));
    if (entries == NULL)
        return MAPI_E_INSUFFICIENT_MEMORY;
    int n = read_list(entries);
    if (n == 0) {
        free(entries);
        return MAPI_USER_ABORT;
    }
    /* One buffer, as MAPIFreeBuffer frees it at once: the descriptors, then their strings. */
    size_t size = n * sizeof(MapiRecipDesc);
    for (int i = 0; i < n; i++)
        size += strlen(entries[i].name) + 1 + strlen("SMTP:") + strlen(entries[i].address) + 1;
    MapiRecipDesc *list = calloc(1, size);
    if (list == NULL) {
        free(entries);
        return MAPI_E_INSUFFICIENT_MEMORY;
    }
    char *text = (char *)(list + n);
    for (int i = 0; i < n; i++) {
        list[i].ulRecipClass = MAPI_TO;
        list[i].lpszName = text;
        text += sprintf(text, "%s", entries[i].name) + 1;
        list[i].lpszAddress = text;
        text += sprintf(text, "SMTP:%s", entries[i].address) + 1;
    }
    free(entries);
    *new_recips = (uint32_t)n;
    *new_recip_list = list;
    return SUCCESS_SUCCESS;
}

uint32_t MAPIFreeBuffer(void *buffer)
{
    free(buffer);
    return SUCCESS_SUCCESS;
}
