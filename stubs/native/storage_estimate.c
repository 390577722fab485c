/* Stand-in for the browser side of CacheManagerWegGL.JsGetStorageEstimate (in a WebGL build a
   .jslib answering from the browser's storage estimate): counts the bytes the app has stored under
   its persistent data path and hands the figure to the callback, or -1 when it cannot. */
#define _XOPEN_SOURCE 500
#include <errno.h>
#include <ftw.h>
#include <limits.h>
#include <stdlib.h>

typedef char *(*path_provider)(void);

static path_provider data_path;
static long long stored;

/* The host gives the function answering the persistent data path (stubs/Native/InternalResolver.cs);
   the string it returns is the caller's to free. */
void StandInSetDataPathProvider(path_provider provider)
{
    data_path = provider;
}

static int add_file(const char *path, const struct stat *st, int type, struct FTW *walk)
{
    if (type == FTW_F)
        stored += st->st_size;
    return 0;
}

void JsGetStorageEstimate(void (*callback)(int))
{
    char *dir = data_path();
    stored = 0;
    /* A folder not made yet means nothing stored. */
    int failed = nftw(dir, add_file, 16, FTW_PHYS) != 0 && errno != ENOENT;
    free(dir);
    callback(failed ? -1 : stored > INT_MAX ? INT_MAX : (int)stored);
}
