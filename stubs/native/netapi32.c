/*
 * Stand-in for netapi32.dll: Windows, with its local account database, is a host missing here.
 * Only the entry points the code calls. The accounts are this system's user accounts from
 * /etc/passwd: root and uids from 1000 on (below 65534) whose shell lets them log in.
 */
#include <iconv.h>
#include <pwd.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define NERR_Success 0
#define ERROR_ACCESS_DENIED 5
#define ERROR_INVALID_LEVEL 124

static int isUserAccount(const struct passwd *pw)
{
    const char *shell = strrchr(pw->pw_shell, '/');
    shell = shell ? shell + 1 : pw->pw_shell;
    return (pw->pw_uid == 0 || (pw->pw_uid >= 1000 && pw->pw_uid < 65534)) && *shell &&
           strcmp(shell, "nologin") != 0 && strcmp(shell, "false") != 0;
}

/* Level 0 only: *bufptr gets one block holding an array of USER_INFO_0 (one pointer to the
   UTF-16 name each) followed by the names; free it with NetApiBufferFree. All accounts come in
   one call (prefmaxlen is only a guide), so *resume_handle ends at 0. */
uint32_t NetUserEnum(const uint16_t *servername, uint32_t level, uint32_t filter, uint8_t **bufptr,
                     uint32_t prefmaxlen, uint32_t *entriesread, uint32_t *totalentries, uint32_t *resume_handle)
{
    *bufptr = NULL;
    if (level != 0)
        return ERROR_INVALID_LEVEL;
    FILE *f = fopen("/etc/passwd", "r");
    if (!f)
        return ERROR_ACCESS_DENIED;
    size_t count = 0, chars = 0, size = 0;
    char *names = NULL;
    struct passwd *pw;
    while ((pw = fgetpwent(f)) != NULL) {
        if (!isUserAccount(pw))
            continue;
        size_t len = strlen(pw->pw_name) + 1;
        names = realloc(names, size + len);
        memcpy(names + size, pw->pw_name, len);
        size += len;
        chars += len;
        count++;
    }
    fclose(f);

    /* UTF-16 never takes more units than UTF-8 takes bytes. */
    uint16_t **entries = malloc(count * sizeof(uint16_t *) + chars * sizeof(uint16_t));
    char *out = (char *)(entries + count), *in = names;
    size_t outLeft = chars * sizeof(uint16_t);
    iconv_t cd = iconv_open("UTF-16LE", "UTF-8");
    for (size_t i = 0; i < count; i++) {
        size_t inLeft = strlen(in) + 1;
        entries[i] = (uint16_t *)out;
        iconv(cd, &in, &inLeft, &out, &outLeft);
    }
    iconv_close(cd);
    free(names);

    *bufptr = (uint8_t *)entries;
    *entriesread = *totalentries = (uint32_t)count;
    if (resume_handle)
        *resume_handle = 0;
    return NERR_Success;
}

uint32_t NetApiBufferFree(void *buffer)
{
    free(buffer);
    return NERR_Success;
}
