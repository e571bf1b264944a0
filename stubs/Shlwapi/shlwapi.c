/*
 * Stand-in for StrCmpLogicalW of Windows' Shlwapi.dll, which does not exist here; Mono loads it
 * in its place (see TelsaLor.Client.BasePresentation.dll.config). It compares two strings as
 * people read them: runs of digits by their value ("1.2" before "1.10"), other characters
 * without regard to case.
 */
#include <stdint.h>

static int is_digit(uint16_t c) { return c >= '0' && c <= '9'; }

static uint16_t lower(uint16_t c) { return (c >= 'A' && c <= 'Z') ? (uint16_t)(c + 32) : c; }

int StrCmpLogicalW(const uint16_t *a, const uint16_t *b)
{
    while (*a && *b)
    {
        if (is_digit(*a) && is_digit(*b))
        {
            while (*a == '0') a++;
            while (*b == '0') b++;
            const uint16_t *startA = a, *startB = b;
            while (is_digit(*a)) a++;
            while (is_digit(*b)) b++;
            long lengthA = a - startA, lengthB = b - startB;
            if (lengthA != lengthB)
                return lengthA < lengthB ? -1 : 1;
            for (long i = 0; i < lengthA; i++)
                if (startA[i] != startB[i])
                    return startA[i] < startB[i] ? -1 : 1;
            continue;
        }
        if (lower(*a) != lower(*b))
            return lower(*a) < lower(*b) ? -1 : 1;
        a++;
        b++;
    }
    return *a ? 1 : (*b ? -1 : 0);
}
