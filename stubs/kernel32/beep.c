/* Stand-in for the Windows speaker: kernel32.dll Beep, which this machine does not have.
   TERMETH.exe.config maps kernel32.dll to this library. It waits the duration and returns true. */
#include <unistd.h>

int Beep(int frequency, int duration)
{
    (void)frequency;
    if (duration > 0)
        usleep((useconds_t)duration * 1000);
    return 1;
}
