/*
 * Stand-in for the two Windows kernel32.dll calls the program makes, so that it runs on Linux.
 * Built as a shared object named exactly kernel32.dll (see stubs/Makefile).
 *  - GetUserDefaultLCID: the user's language, read from the LANG environment variable, as a
 *    Windows LCID; 0x0409 (English, United States) when LANG is unset or not a language listed here.
 *  - SetDllDirectory: remembers the folder and reports success. The Linux loader does not search it;
 *    the engine stand-in is found beside the program instead.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

static const struct { const char *prefix; uint32_t lcid; } languages[] = {
    { "en", 0x0409 }, { "ja", 0x0411 }, { "pt", 0x0416 }, { "de", 0x0407 }, { "es", 0x0C0A },
    { "fr", 0x040C }, { "it", 0x0410 }, { "zh", 0x0804 }, { "ko", 0x0412 },
};

uint32_t GetUserDefaultLCID(void)
{
    const char *lang = getenv("LANG");
    if (lang == NULL)
        return 0x0409;
    for (size_t i = 0; i < sizeof languages / sizeof languages[0]; i++)
        if (strncmp(lang, languages[i].prefix, 2) == 0)
            return languages[i].lcid;
    return 0x0409;
}

static char *dll_directory;

int32_t SetDllDirectory(const char *path)
{
    free(dll_directory);
    dll_directory = path ? strdup(path) : NULL;
    return 1;
}
