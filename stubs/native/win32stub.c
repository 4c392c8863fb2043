/*
 * Stand-in for the parts of Windows' kernel32, user32 and gdi32 that MinoTia.Imaging.Win32 calls,
 * for running under Mono on Linux (MinoTia.Imaging.dll.config maps the three DLLs here).
 *
 * Global memory: a handle is the block itself, so GlobalLock gives the handle back.
 * CreateDIBitmap makes a libgdiplus bitmap from a packed DIB's header and bits: under Mono that
 * bitmap is what Image.FromHbitmap takes as an HBITMAP, and DeleteObject disposes it.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define GMEM_ZEROINIT 0x0040
#define CBM_INIT 4
#define BI_RGB 0

#pragma pack(push, 2)
typedef struct {
    uint32_t biSize;
    int32_t biWidth;
    int32_t biHeight;
    uint16_t biPlanes;
    uint16_t biBitCount;
    uint32_t biCompression;
    uint32_t biSizeImage;
    int32_t biXPelsPerMeter;
    int32_t biYPelsPerMeter;
    uint32_t biClrUsed;
    uint32_t biClrImportant;
} BITMAPINFOHEADER;
#pragma pack(pop)

/* libgdiplus */
typedef struct { int32_t X, Y, Width, Height; } GpRect;
typedef struct {
    uint32_t Width;
    uint32_t Height;
    int32_t Stride;
    int32_t PixelFormat;
    void *Scan0;
    uintptr_t Reserved;
    uint8_t Private[128]; /* libgdiplus keeps more of its own state after the public fields */
} GpBitmapData;
typedef struct {
    uint32_t GdiplusVersion;
    void *DebugEventCallback;
    int32_t SuppressBackgroundThread;
    int32_t SuppressExternalCodecs;
} GdiplusStartupInput;

int GdiplusStartup(uintptr_t *token, const GdiplusStartupInput *input, void *output);
int GdipCreateBitmapFromScan0(int width, int height, int stride, int format, uint8_t *scan0, void **bitmap);
int GdipBitmapLockBits(void *bitmap, const GpRect *rect, uint32_t flags, int format, GpBitmapData *data);
int GdipBitmapUnlockBits(void *bitmap, GpBitmapData *data);
int GdipDisposeImage(void *image);

#define GdiplusNotInitialized 18
#define ImageLockModeWrite 2
#define PixelFormat24bppRGB 0x00021808
#define PixelFormat32bppRGB 0x00022009

void *GlobalAlloc(uint32_t flags, int32_t size)
{
    if (size < 0)
        return NULL;
    return (flags & GMEM_ZEROINIT) ? calloc(1, (size_t)size) : malloc((size_t)size);
}

void *GlobalLock(void *handle)
{
    return handle;
}

int32_t GlobalUnlock(void *handle)
{
    (void)handle;
    return 0;
}

void *GlobalFree(void *handle)
{
    free(handle);
    return NULL;
}

void RtlMoveMemory(void *destination, const void *source, uint32_t length)
{
    memmove(destination, source, length);
}

/* There is one screen and no device contexts to keep: any non-zero value stands for it. */
int32_t GetDC(void *hwnd)
{
    (void)hwnd;
    return 1;
}

void *ReleaseDC(void *hwnd, void *hdc)
{
    (void)hwnd;
    (void)hdc;
    return (void *)1;
}

/* X11 does not tell Mono's message loop where the pointer was; the message's point is (0, 0). */
int32_t GetMessagePos(void)
{
    return 0;
}

int32_t GetMessageTime(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return (int32_t)(ts.tv_sec * 1000 + ts.tv_nsec / 1000000);
}

/* Makes a bitmap from 24- or 32-bit uncompressed DIB bits; returns NULL for any other DIB. */
void *CreateDIBitmap(void *hdc, const BITMAPINFOHEADER *header, uint32_t init, const uint8_t *bits,
                     const BITMAPINFOHEADER *info, uint32_t usage)
{
    void *bitmap = NULL;
    GpBitmapData data;
    GpRect rect;
    int format, height, stride, row, status;
    (void)hdc;
    (void)usage;

    if (header == NULL || info == NULL || !(init & CBM_INIT) || bits == NULL || info->biCompression != BI_RGB)
        return NULL;
    if (info->biBitCount == 24)
        format = PixelFormat24bppRGB;
    else if (info->biBitCount == 32)
        format = PixelFormat32bppRGB;
    else
        return NULL;

    height = info->biHeight < 0 ? -info->biHeight : info->biHeight;
    stride = (info->biWidth * info->biBitCount + 31) / 32 * 4;
    status = GdipCreateBitmapFromScan0(info->biWidth, height, 0, format, NULL, &bitmap);
    if (status == GdiplusNotInitialized) {
        /* Called before System.Drawing started libgdiplus. */
        GdiplusStartupInput input = { 1, NULL, 0, 0 };
        uintptr_t token;
        GdiplusStartup(&token, &input, NULL);
        status = GdipCreateBitmapFromScan0(info->biWidth, height, 0, format, NULL, &bitmap);
    }
    if (status != 0)
        return NULL;
    rect.X = 0;
    rect.Y = 0;
    rect.Width = info->biWidth;
    rect.Height = height;
    if (GdipBitmapLockBits(bitmap, &rect, ImageLockModeWrite, format, &data) != 0) {
        GdipDisposeImage(bitmap);
        return NULL;
    }
    /* A positive height means the DIB's rows run bottom-up. */
    for (row = 0; row < height; row++) {
        int source = info->biHeight < 0 ? row : height - 1 - row;
        memcpy((uint8_t *)data.Scan0 + (size_t)row * data.Stride, bits + (size_t)source * stride,
               (size_t)info->biWidth * (info->biBitCount / 8));
    }
    GdipBitmapUnlockBits(bitmap, &data);
    return bitmap;
}

int32_t DeleteObject(void *object)
{
    return object != NULL && GdipDisposeImage(object) == 0;
}
