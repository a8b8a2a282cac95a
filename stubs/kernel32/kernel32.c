/*
 * Stand-in for the Windows kernel32 calls that Peltaro makes, so that they work under Mono
 * on Linux: the private-profile (INI file) functions of INIHelper, and _lopen/CloseHandle that
 * FileHelper.IsFileOccupied uses. Paths may use '\' as on Windows. Built into libkernel32.so.
 */
#include <ctype.h>
#include <fcntl.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/file.h>
#include <unistd.h>

#define LINE_MAX_LEN 4096

static char *unix_path(const char *path)
{
    char *p = strdup(path), *c;
    for (c = p; *c; c++)
        if (*c == '\\')
            *c = '/';
    return p;
}

static char *trim(char *s)
{
    char *end;
    while (isspace((unsigned char)*s))
        s++;
    end = s + strlen(s);
    while (end > s && isspace((unsigned char)end[-1]))
        *--end = '\0';
    return s;
}

/* Section name of a "[name]" line, or NULL. */
static char *section_of(char *line)
{
    char *s = trim(line), *close;
    if (*s != '[' || (close = strchr(s, ']')) == NULL)
        return NULL;
    *close = '\0';
    return trim(s + 1);
}

int GetPrivateProfileString(const char *app, const char *key, const char *def, char *ret, int size, const char *file)
{
    char line[LINE_MAX_LEN], copy[LINE_MAX_LEN];
    char *path = unix_path(file);
    FILE *f = fopen(path, "r");
    int in_section = 0, found = 0;
    free(path);
    snprintf(ret, (size_t)size, "%s", def ? def : "");
    if (f == NULL)
        return (int)strlen(ret);
    while (!found && fgets(line, sizeof line, f)) {
        char *name, *eq;
        strcpy(copy, line);
        if ((name = section_of(copy)) != NULL) {
            in_section = strcasecmp(name, app) == 0;
            continue;
        }
        if (!in_section || (eq = strchr(line, '=')) == NULL)
            continue;
        *eq = '\0';
        if (strcasecmp(trim(line), key) == 0) {
            snprintf(ret, (size_t)size, "%s", trim(eq + 1));
            found = 1;
        }
    }
    fclose(f);
    return (int)strlen(ret);
}

/* Rewrites the file: the key's line is replaced (or removed when value is NULL), a missing key
 * is added at the end of its section, a missing section at the end of the file; a NULL key
 * removes the whole section. */
int WritePrivateProfileString(const char *app, const char *key, const char *value, const char *file)
{
    char line[LINE_MAX_LEN], copy[LINE_MAX_LEN];
    char *path = unix_path(file), *out = NULL;
    size_t out_len = 0;
    FILE *f = fopen(path, "r"), *mem;
    int in_section = 0, seen_section = 0, done = 0;
    if (f == NULL) {
        free(path);
        return 0;
    }
    mem = open_memstream(&out, &out_len);
    while (fgets(line, sizeof line, f)) {
        char *name, *eq;
        strcpy(copy, line);
        if ((name = section_of(copy)) != NULL) {
            if (in_section && !done && key && value)
                fprintf(mem, "%s=%s\n", key, value), done = 1;
            in_section = strcasecmp(name, app) == 0;
            seen_section |= in_section;
            if (!(in_section && key == NULL))
                fputs(line, mem);
            continue;
        }
        if (in_section && key == NULL)
            continue;
        strcpy(copy, line);
        if (in_section && key && (eq = strchr(copy, '=')) != NULL) {
            *eq = '\0';
            if (strcasecmp(trim(copy), key) == 0) {
                if (value && !done)
                    fprintf(mem, "%s=%s\n", key, value);
                done = 1;
                continue;
            }
        }
        fputs(line, mem);
    }
    fclose(f);
    if (key && value && !done) {
        if (!seen_section)
            fprintf(mem, "[%s]\n", app);
        fprintf(mem, "%s=%s\n", key, value);
    }
    fclose(mem);
    f = fopen(path, "w");
    free(path);
    if (f == NULL) {
        free(out);
        return 0;
    }
    fwrite(out, 1, out_len, f);
    fclose(f);
    free(out);
    return 1;
}

/* Opens the file for reading and writing; -1 (HFILE_ERROR) when it can't be opened or another
 * process holds a lock on it. */
intptr_t _lopen(const char *file, int mode)
{
    char *path = unix_path(file);
    int fd = open(path, O_RDWR);
    (void)mode;
    free(path);
    if (fd >= 0 && flock(fd, LOCK_EX | LOCK_NB) != 0) {
        close(fd);
        return -1;
    }
    return fd;
}

int CloseHandle(intptr_t handle)
{
    return handle >= 0 && close((int)handle) == 0;
}
