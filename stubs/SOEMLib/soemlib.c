/*
 * Stand-in for the native EtherCAT master library (SOEM-based) that FM_Update's DllImportLib
 * calls. There is no EtherCAT bus here: "scanning" checks that the named network adapter exists,
 * and the FoE batch write reads the firmware file and stores one copy of it per station in the
 * folder that the environment value SOEM_STANDIN_DIR names (default: ethercat_slaves in the
 * working folder), advancing the progress as it goes through the file. What it did is written
 * to the print buffer that ECT_GetPrintInfo hands out.
 */
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <unistd.h>

#define PRINT_SIZE 2048
#define CHUNK 4096

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static char adapter_name[256];
static int adapter_open;
static int progress;
static char print_buf[PRINT_SIZE];

static void print_info(const char *fmt, const char *text, long number)
{
    char line[512];
    snprintf(line, sizeof line, fmt, text, number);
    pthread_mutex_lock(&lock);
    strncat(print_buf, line, PRINT_SIZE - strlen(print_buf) - 1);
    pthread_mutex_unlock(&lock);
}

static void set_progress(int value)
{
    pthread_mutex_lock(&lock);
    progress = value;
    pthread_mutex_unlock(&lock);
}

int SOEM_InitAdapterAndScanSalve(const char *adapter)
{
    char path[512];
    struct stat st;
    snprintf(path, sizeof path, "/sys/class/net/%s", adapter ? adapter : "");
    set_progress(0);
    if (adapter == NULL || adapter[0] == '\0' || stat(path, &st) != 0) {
        print_info("adapter %s not found\n", adapter ? adapter : "", 0);
        return -1;
    }
    snprintf(adapter_name, sizeof adapter_name, "%s", adapter);
    adapter_open = 1;
    print_info("adapter %s opened\n", adapter_name, 0);
    return 0;
}

int ECT_FoeWriteBatchUp(const char *file, unsigned int password, const unsigned short *stations, unsigned short count)
{
    const char *dir = getenv("SOEM_STANDIN_DIR");
    FILE *in;
    long size, done = 0;
    unsigned char buf[CHUNK];
    (void)password;
    if (dir == NULL || dir[0] == '\0')
        dir = "ethercat_slaves";
    if (!adapter_open || count == 0 || (in = fopen(file, "rb")) == NULL) {
        print_info("FoE write of %s failed\n", file ? file : "", 0);
        set_progress(100);
        return -1;
    }
    fseek(in, 0, SEEK_END);
    size = ftell(in);
    print_info("file %s, %ld bytes\n", file, size);
    mkdir(dir, 0755);
    for (unsigned short i = 0; i < count; i++) {
        char path[1024];
        FILE *out;
        size_t n;
        snprintf(path, sizeof path, "%s/station_%u.bin", dir, stations[i]);
        if ((out = fopen(path, "wb")) == NULL) {
            print_info("station copy %s can't be written\n", path, 0);
            fclose(in);
            set_progress(100);
            return -1;
        }
        fseek(in, 0, SEEK_SET);
        while ((n = fread(buf, 1, sizeof buf, in)) > 0) {
            fwrite(buf, 1, n, out);
            done += (long)n;
            /* progress over all stations, 100 only when the last byte is written */
            set_progress((int)(done * 99 / (size * count > 0 ? size * count : 1)));
            usleep(2000);
        }
        fclose(out);
        print_info("station %s written, %ld bytes\n", path, size);
    }
    fclose(in);
    print_info("adapter %s: %ld stations updated\n", adapter_name, count);
    set_progress(100);
    return 0;
}

int ECT_FoeWriteProcess(void)
{
    int value;
    pthread_mutex_lock(&lock);
    value = progress;
    pthread_mutex_unlock(&lock);
    return value;
}

void ECT_Close(void)
{
    adapter_open = 0;
    print_info("adapter %s closed\n", adapter_name, 0);
}

void ECT_GetPrintInfo(char *buffer)
{
    pthread_mutex_lock(&lock);
    strncpy(buffer, print_buf, PRINT_SIZE - 1);
    buffer[PRINT_SIZE - 1] = '\0';
    print_buf[0] = '\0';
    pthread_mutex_unlock(&lock);
}
