/* Stand-in for the SenseTime native libraries st_mobile and st_mobile_unity: the entry points the repo's DllImports call; no licence is ever accepted. */
#include <stdlib.h>
#include <string.h>

#define ST_OK 0
#define ST_E_INVALIDARG (-1)
#define ST_E_INVALID_AUTH (-13)
#define ST_E_NO_CAPABILITY (-23)

/* ---- licence (st_mobile_unity) ---- */

/* The stand-in has no licence: the "activation code" it hands out is a marker that no check accepts.
   The marshaller frees the returned string, so it is allocated here. */
const char *generateActiveCode(const char *licPath)
{
    static const char marker[] = "UNLICENSED";
    char *s = (char *)malloc(sizeof(marker));
    if (s) memcpy(s, marker, sizeof(marker));
    (void)licPath;
    return s;
}

int checkActiveCode(const char *licPath, const unsigned char *buffer, int activeCodeLen)
{
    (void)licPath; (void)buffer; (void)activeCodeLen;
    return ST_E_INVALID_AUTH;
}

int activeLicense(const unsigned char *buffer, unsigned int bufferSize)
{
    (void)buffer; (void)bufferSize;
    return ST_E_INVALID_AUTH;
}

/* ---- licence (st_mobile) ---- */

int st_mobile_generate_activecode(const char *licPath, unsigned char *buffer, int *len)
{
    (void)licPath; (void)buffer;
    if (len) *len = 0;
    return ST_E_INVALID_AUTH;
}

int st_mobile_check_activecode(const char *licPath, const unsigned char *buffer, int activeCodeLen)
{
    (void)licPath; (void)buffer; (void)activeCodeLen;
    return ST_E_INVALID_AUTH;
}

/* ---- image helpers and settings (st_mobile): licensed features, refused ---- */

int st_mobile_color_convert(const unsigned char *in, unsigned char *out, int width, int height, int type)
{
    (void)in; (void)out; (void)width; (void)height; (void)type;
    return ST_E_NO_CAPABILITY;
}

int st_mobile_image_rotate(const unsigned char *in, unsigned char *out, int width, int height, int stride, int format, int rotation)
{
    (void)in; (void)out; (void)width; (void)height; (void)stride; (void)format; (void)rotation;
    return ST_E_NO_CAPABILITY;
}

void st_mobile_set_smooth_threshold(float threshold) { (void)threshold; }

void st_mobile_set_headpose_threshold(float threshold) { (void)threshold; }

int st_mobile_set_snpe_library_path(const char *root) { (void)root; return ST_E_NO_CAPABILITY; }
