/* Stand-in for the host's native progress helper: writes each call to standard error. */
#include <stdio.h>

unsigned long long _OpenProgress(double parsentage)
{
    fprintf(stderr, "open %.1f\n", parsentage);
    return 0;
}

unsigned long long _SaveProgress(double parsentage)
{
    fprintf(stderr, "save %.1f\n", parsentage);
    return 0;
}
