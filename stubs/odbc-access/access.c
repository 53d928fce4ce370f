/*
 * Access ODBC driver stand-in (not the Jet engine): registered as "Microsoft Access Driver (*.mdb)"
 * in the odbcinst.ini of this folder (point ODBCSYSINI at it), it lets ElsaNo's SimpleDBAccess and
 * an Odbc MsAccessConnection open "Dbq=FILE" on a SQLite database through Debian's SQLite ODBC
 * driver (libsqlite3odbc.so). It defines only SQLDriverConnect, which turns the Dbq key into the
 * Database key that the SQLite driver reads and hands on to that driver; every other entry point
 * is the SQLite driver's own, found by unixODBC through this library's link to it.
 */
#include <ctype.h>
#include <dlfcn.h>
#include <stdlib.h>
#include <string.h>
#include <sql.h>
#include <sqlext.h>

typedef SQLRETURN (*DriverConnect)(SQLHDBC, SQLHWND, SQLCHAR *, SQLSMALLINT, SQLCHAR *, SQLSMALLINT, SQLSMALLINT *, SQLUSMALLINT);

/* Copies the connection string, writing each Dbq key (any case, spaces around it kept) as Database. */
static char *with_database_key(const char *in)
{
    size_t length = strlen(in);
    char *out = malloc(length * 2 + 16), *o = out;
    const char *p = in;
    if (!out) return NULL;
    while (*p)
    {
        const char *key = p;
        while (*key == ' ') *o++ = *key++;
        if (strncasecmp(key, "dbq", 3) == 0)
        {
            const char *after = key + 3;
            while (*after == ' ') after++;
            if (*after == '=')
            {
                strcpy(o, "Database");
                o += 8;
                key += 3;
            }
        }
        /* the rest of this pair, a {braced} value taken whole */
        p = key;
        while (*p && *p != ';')
        {
            if (*p == '{')
                while (*p && *p != '}') *o++ = *p++;
            if (*p) *o++ = *p++;
        }
        if (*p == ';') *o++ = *p++;
    }
    *o = '\0';
    return out;
}

SQLRETURN SQL_API SQLDriverConnect(SQLHDBC dbc, SQLHWND window, SQLCHAR *in, SQLSMALLINT inLength,
    SQLCHAR *out, SQLSMALLINT outMax, SQLSMALLINT *outLength, SQLUSMALLINT completion)
{
    void *sqlite = dlopen(SQLITE_ODBC, RTLD_NOW); /* already loaded as this library's dependency */
    DriverConnect connect = sqlite ? (DriverConnect)dlsym(sqlite, "SQLDriverConnect") : NULL;
    if (!connect) return SQL_ERROR;

    size_t length = inLength == SQL_NTS ? strlen((char *)in) : (size_t)inLength;
    char *given = malloc(length + 1);
    if (!given) return SQL_ERROR;
    memcpy(given, in, length);
    given[length] = '\0';
    char *rewritten = with_database_key(given);
    free(given);
    if (!rewritten) return SQL_ERROR;

    SQLRETURN result = connect(dbc, window, (SQLCHAR *)rewritten, SQL_NTS, out, outMax, outLength, completion);
    free(rewritten);
    dlclose(sqlite);
    return result;
}
