/* Stand-in for the Ralneren host program: a native process named "Ralneren" that only
   stays running, so that the PlugIn's start-up check finds Ralneren running. */
#include <unistd.h>

int main(void)
{
    for (;;)
        pause();
    return 0;
}
