/*
 * Stand-in for the TWAIN source manager (twain_32.dll) with one scanner, for running under Mono on
 * Linux. The scanner scans the 24-bit BMP files named in the environment variable TWAIN_PAGES
 * (separated by ':'): the first page, or every page when the feeder is enabled. It hands each page
 * as a packed DIB in global memory (native), in top-down RGB strips (memory) or as a BMP file
 * (file). With no readable page file, enabling fails as a scanner with no paper would.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

void *GlobalAlloc(uint32_t flags, int32_t size);
void *GlobalLock(void *handle);
int32_t GlobalUnlock(void *handle);

#define DG_CONTROL 0x0001
#define DG_IMAGE 0x0002
#define DAT_CAPABILITY 0x0001
#define DAT_EVENT 0x0002
#define DAT_IDENTITY 0x0003
#define DAT_PARENT 0x0004
#define DAT_PENDINGXFERS 0x0005
#define DAT_SETUPMEMXFER 0x0006
#define DAT_SETUPFILEXFER 0x0007
#define DAT_USERINTERFACE 0x0009
#define DAT_IMAGEINFO 0x0101
#define DAT_IMAGEMEMXFER 0x0103
#define DAT_IMAGENATIVEXFER 0x0104
#define DAT_IMAGEFILEXFER 0x0105
#define MSG_NULL 0x0000
#define MSG_GET 0x0001
#define MSG_GETDEFAULT 0x0003
#define MSG_SET 0x0006
#define MSG_RESET 0x0007
#define MSG_XFERREADY 0x0101
#define MSG_OPENDSM 0x0301
#define MSG_CLOSEDSM 0x0302
#define MSG_OPENDS 0x0401
#define MSG_CLOSEDS 0x0402
#define MSG_USERSELECT 0x0403
#define MSG_DISABLEDS 0x0501
#define MSG_ENABLEDS 0x0502
#define MSG_PROCESSEVENT 0x0601
#define MSG_ENDXFER 0x0701
#define TWRC_SUCCESS 0
#define TWRC_FAILURE 1
#define TWRC_DSEVENT 4
#define TWRC_NOTDSEVENT 5
#define TWRC_XFERDONE 6
#define CAP_XFERCOUNT 0x0001
#define ICAP_XFERMECH 0x0103
#define CAP_FEEDERENABLED 0x1002
#define TWON_ONEVALUE 5
#define TWSX_NATIVE 0
#define TWSX_FILE 1
#define TWSX_MEMORY 2
#define TWFF_BMP 2
#define TWPT_RGB 2
#define TWMF_HANDLE 0x0010
#define GHND 0x0042
#define PREFERRED_BUFFER 8192

#pragma pack(push, 2)
typedef struct {
    uint16_t MajorNum, MinorNum, Language, Country;
    char Info[34];
} TW_VERSION;
typedef struct {
    uint32_t Id;
    TW_VERSION Version;
    uint16_t ProtocolMajor, ProtocolMinor;
    uint32_t SupportedGroups;
    char Manufacturer[34], ProductFamily[34], ProductName[34];
} TW_IDENTITY;
typedef struct { uint16_t ShowUI, ModalUI; void *hParent; } TW_USERINTERFACE;
typedef struct { void *pEvent; uint16_t TWMessage; } TW_EVENT;
typedef struct { uint16_t Count; uint32_t EOJ; } TW_PENDINGXFERS;
typedef struct {
    int32_t XResolution, YResolution, ImageWidth, ImageLength;
    int16_t SamplesPerPixel, BitsPerSample[8], BitsPerPixel;
    uint16_t Planar;
    int16_t PixelType;
    uint16_t Compression;
} TW_IMAGEINFO;
typedef struct { uint16_t Cap, ConType; void *hContainer; } TW_CAPABILITY;
typedef struct { uint16_t ItemType; uint32_t Item; } TW_ONEVALUE;
typedef struct { uint32_t MinBufSize, MaxBufSize, Preferred; } TW_SETUPMEMXFER;
typedef struct {
    uint16_t Compression;
    uint32_t BytesPerRow, Columns, Rows, XOffset, YOffset, BytesWritten;
    uint32_t Flags, Length;
    void *TheMem;
} TW_IMAGEMEMXFER;
typedef struct { char FileName[256]; uint16_t Format; int16_t VRefNum; } TW_SETUPFILEXFER;
typedef struct {
    uint32_t biSize;
    int32_t biWidth, biHeight;
    uint16_t biPlanes, biBitCount;
    uint32_t biCompression, biSizeImage;
    int32_t biXPelsPerMeter, biYPelsPerMeter;
    uint32_t biClrUsed, biClrImportant;
} BITMAPINFOHEADER;
#pragma pack(pop)

/* A page as scanned: top-down rows of R, G, B bytes. */
typedef struct {
    int width, height, dpi;
    uint8_t *rgb;
} Page;

static int dsm_open, ds_open, ds_enabled, xfer_ready;
static uint16_t xfer_mech;
static int feeder, xfer_count;
static Page *pages;
static int page_count, current, next_row;
static char file_name[256];

static void fill_identity(TW_IDENTITY *id)
{
    memset(id, 0, sizeof *id);
    id->Id = 1;
    id->Version.MajorNum = 1;
    strcpy(id->Version.Info, "1.0");
    id->ProtocolMajor = 1;
    id->ProtocolMinor = 9;
    id->SupportedGroups = DG_CONTROL | DG_IMAGE;
    strcpy(id->Manufacturer, "MinoTia stubs");
    strcpy(id->ProductFamily, "Page files");
    strcpy(id->ProductName, "Page File Scanner");
}

static uint32_t get32(const uint8_t *p) { return p[0] | p[1] << 8 | p[2] << 16 | (uint32_t)p[3] << 24; }
static void put32(uint8_t *p, uint32_t v) { p[0] = v; p[1] = v >> 8; p[2] = v >> 16; p[3] = v >> 24; }

/* Reads an uncompressed 24-bit BMP; 0 when the file is missing or of another kind. */
static int load_page(const char *path, Page *page)
{
    FILE *f = fopen(path, "rb");
    uint8_t *file;
    long size;
    int32_t height;
    int top_down, stride, x, y, ok = 0;

    if (f == NULL)
        return 0;
    fseek(f, 0, SEEK_END);
    size = ftell(f);
    fseek(f, 0, SEEK_SET);
    file = malloc(size > 0 ? size : 1);
    if (size >= 54 && fread(file, 1, size, f) == (size_t)size && file[0] == 'B' && file[1] == 'M'
        && file[28] == 24 && file[29] == 0 && get32(file + 30) == 0) {
        uint32_t offset = get32(file + 10);
        page->width = (int32_t)get32(file + 18);
        height = (int32_t)get32(file + 22);
        top_down = height < 0;
        page->height = top_down ? -height : height;
        page->dpi = (int)((int32_t)get32(file + 38) * 254 / 10000);
        stride = (page->width * 3 + 3) & ~3;
        if (page->width > 0 && page->height > 0 && offset + (long)stride * page->height <= size) {
            page->rgb = malloc((size_t)page->width * page->height * 3);
            for (y = 0; y < page->height; y++) {
                const uint8_t *src = file + offset + (size_t)stride * (top_down ? y : page->height - 1 - y);
                uint8_t *dst = page->rgb + (size_t)page->width * 3 * y;
                for (x = 0; x < page->width; x++) {
                    dst[3 * x] = src[3 * x + 2];
                    dst[3 * x + 1] = src[3 * x + 1];
                    dst[3 * x + 2] = src[3 * x];
                }
            }
            ok = 1;
        }
    }
    free(file);
    fclose(f);
    return ok;
}

static void free_pages(void)
{
    int i;
    for (i = 0; i < page_count; i++)
        free(pages[i].rgb);
    free(pages);
    pages = NULL;
    page_count = current = next_row = 0;
}

/* Takes the paper: the first page file, or all of them from the feeder, up to the transfer count. */
static int load_pages(void)
{
    const char *env = getenv("TWAIN_PAGES");
    char *list, *name, *rest;
    int wanted;

    free_pages();
    if (env == NULL || *env == '\0')
        return 0;
    wanted = feeder ? (xfer_count > 0 ? xfer_count : -1) : 1;
    list = strdup(env);
    for (name = strtok_r(list, ":", &rest); name != NULL && page_count != wanted; name = strtok_r(NULL, ":", &rest)) {
        pages = realloc(pages, sizeof(Page) * (page_count + 1));
        if (!load_page(name, &pages[page_count]))
            break;
        page_count++;
    }
    free(list);
    if (name != NULL && page_count != wanted) {
        free_pages();
        return 0;
    }
    return page_count > 0;
}

static int stride_of(const Page *page) { return (page->width * 3 + 3) & ~3; }

/* Writes the page bottom-up in BGR order, the layout of a DIB's and a BMP file's bits. */
static void write_dib_bits(const Page *page, uint8_t *bits)
{
    int x, y, stride = stride_of(page);
    for (y = 0; y < page->height; y++) {
        const uint8_t *src = page->rgb + (size_t)page->width * 3 * y;
        uint8_t *dst = bits + (size_t)stride * (page->height - 1 - y);
        for (x = 0; x < page->width; x++) {
            dst[3 * x] = src[3 * x + 2];
            dst[3 * x + 1] = src[3 * x + 1];
            dst[3 * x + 2] = src[3 * x];
        }
    }
}

static void fill_header(const Page *page, BITMAPINFOHEADER *bih)
{
    memset(bih, 0, sizeof *bih);
    bih->biSize = sizeof *bih;
    bih->biWidth = page->width;
    bih->biHeight = page->height;
    bih->biPlanes = 1;
    bih->biBitCount = 24;
    bih->biSizeImage = stride_of(page) * page->height;
    bih->biXPelsPerMeter = bih->biYPelsPerMeter = page->dpi * 10000 / 254;
}

static int native_transfer(void **handle)
{
    const Page *page = &pages[current];
    BITMAPINFOHEADER bih;
    void *h;
    uint8_t *dib;

    fill_header(page, &bih);
    h = GlobalAlloc(GHND, sizeof bih + bih.biSizeImage);
    if (h == NULL)
        return TWRC_FAILURE;
    dib = GlobalLock(h);
    memcpy(dib, &bih, sizeof bih);
    write_dib_bits(page, dib + sizeof bih);
    GlobalUnlock(h);
    *handle = h;
    return TWRC_XFERDONE;
}

static int memory_transfer(TW_IMAGEMEMXFER *xfer)
{
    const Page *page = &pages[current];
    uint32_t row_bytes = page->width * 3, rows = xfer->Length / row_bytes;
    uint8_t *mem;

    if (rows == 0)
        return TWRC_FAILURE;
    if (rows > (uint32_t)(page->height - next_row))
        rows = page->height - next_row;
    mem = (xfer->Flags & TWMF_HANDLE) ? GlobalLock(xfer->TheMem) : xfer->TheMem;
    memcpy(mem, page->rgb + (size_t)row_bytes * next_row, (size_t)row_bytes * rows);
    if (xfer->Flags & TWMF_HANDLE)
        GlobalUnlock(xfer->TheMem);
    xfer->Compression = 0;
    xfer->BytesPerRow = row_bytes;
    xfer->Columns = page->width;
    xfer->Rows = rows;
    xfer->XOffset = 0;
    xfer->YOffset = next_row;
    xfer->BytesWritten = row_bytes * rows;
    next_row += rows;
    return next_row == page->height ? TWRC_XFERDONE : TWRC_SUCCESS;
}

static int file_transfer(void)
{
    const Page *page = &pages[current];
    BITMAPINFOHEADER bih;
    uint8_t head[14] = { 'B', 'M' };
    uint8_t *bits;
    FILE *f;
    int ok;

    fill_header(page, &bih);
    put32(head + 2, sizeof head + sizeof bih + bih.biSizeImage);
    put32(head + 10, sizeof head + sizeof bih);
    bits = calloc(1, bih.biSizeImage);
    write_dib_bits(page, bits);
    f = fopen(file_name, "wb");
    ok = f != NULL && fwrite(head, sizeof head, 1, f) == 1 && fwrite(&bih, sizeof bih, 1, f) == 1
         && fwrite(bits, bih.biSizeImage, 1, f) == 1;
    if (f != NULL && fclose(f) != 0)
        ok = 0;
    free(bits);
    return ok ? TWRC_XFERDONE : TWRC_FAILURE;
}

static int set_capability(const TW_CAPABILITY *cap)
{
    const TW_ONEVALUE *value;
    int rc = TWRC_SUCCESS;

    if (ds_enabled || cap->ConType != TWON_ONEVALUE || cap->hContainer == NULL)
        return TWRC_FAILURE;
    value = GlobalLock(cap->hContainer);
    switch (cap->Cap) {
    case ICAP_XFERMECH:
        if (value->Item <= TWSX_MEMORY)
            xfer_mech = (uint16_t)value->Item;
        else
            rc = TWRC_FAILURE;
        break;
    case CAP_FEEDERENABLED:
        feeder = (uint16_t)value->Item != 0;
        break;
    case CAP_XFERCOUNT:
        xfer_count = (int16_t)value->Item;
        break;
    default:
        rc = TWRC_FAILURE;
    }
    GlobalUnlock(cap->hContainer);
    return rc;
}

static int source_entry(uint32_t dg, uint16_t dat, uint16_t msg, void *data)
{
    if (!ds_open)
        return TWRC_FAILURE;
    if (dg == DG_CONTROL && dat == DAT_CAPABILITY && msg == MSG_SET)
        return set_capability(data);
    if (dg == DG_CONTROL && dat == DAT_USERINTERFACE && msg == MSG_ENABLEDS) {
        if (ds_enabled || !load_pages())
            return TWRC_FAILURE;
        ds_enabled = xfer_ready = 1;
        return TWRC_SUCCESS;
    }
    if (dg == DG_CONTROL && dat == DAT_USERINTERFACE && msg == MSG_DISABLEDS) {
        ds_enabled = xfer_ready = 0;
        free_pages();
        return TWRC_SUCCESS;
    }
    if (dg == DG_CONTROL && dat == DAT_EVENT && msg == MSG_PROCESSEVENT) {
        TW_EVENT *event = data;
        event->TWMessage = MSG_NULL;
        if (!ds_enabled || !xfer_ready)
            return TWRC_NOTDSEVENT;
        xfer_ready = 0;
        event->TWMessage = MSG_XFERREADY;
        return TWRC_DSEVENT;
    }
    if (dg == DG_CONTROL && dat == DAT_PENDINGXFERS && (msg == MSG_ENDXFER || msg == MSG_RESET)) {
        TW_PENDINGXFERS *pending = data;
        current = msg == MSG_RESET ? page_count : current + 1;
        if (current > page_count)
            current = page_count;
        next_row = 0;
        pending->Count = page_count - current;
        return TWRC_SUCCESS;
    }
    if (dg == DG_CONTROL && dat == DAT_SETUPFILEXFER && msg == MSG_SET) {
        TW_SETUPFILEXFER *setup = data;
        if (setup->Format != TWFF_BMP)
            return TWRC_FAILURE;
        memcpy(file_name, setup->FileName, sizeof file_name);
        file_name[sizeof file_name - 1] = '\0';
        return TWRC_SUCCESS;
    }
    if (!ds_enabled || current >= page_count)
        return TWRC_FAILURE;
    if (dg == DG_CONTROL && dat == DAT_SETUPMEMXFER && msg == MSG_GET) {
        TW_SETUPMEMXFER *setup = data;
        uint32_t row_bytes = pages[current].width * 3;
        setup->MinBufSize = row_bytes;
        setup->MaxBufSize = row_bytes * pages[current].height;
        setup->Preferred = row_bytes > PREFERRED_BUFFER ? row_bytes : PREFERRED_BUFFER;
        return TWRC_SUCCESS;
    }
    if (dg == DG_IMAGE && dat == DAT_IMAGEINFO && msg == MSG_GET) {
        TW_IMAGEINFO *info = data;
        memset(info, 0, sizeof *info);
        info->XResolution = info->YResolution = pages[current].dpi;
        info->ImageWidth = pages[current].width;
        info->ImageLength = pages[current].height;
        info->SamplesPerPixel = 3;
        info->BitsPerSample[0] = info->BitsPerSample[1] = info->BitsPerSample[2] = 8;
        info->BitsPerPixel = 24;
        info->PixelType = TWPT_RGB;
        return TWRC_SUCCESS;
    }
    if (dg == DG_IMAGE && dat == DAT_IMAGENATIVEXFER && msg == MSG_GET && xfer_mech == TWSX_NATIVE)
        return native_transfer(data);
    if (dg == DG_IMAGE && dat == DAT_IMAGEMEMXFER && msg == MSG_GET && xfer_mech == TWSX_MEMORY)
        return memory_transfer(data);
    if (dg == DG_IMAGE && dat == DAT_IMAGEFILEXFER && msg == MSG_GET && xfer_mech == TWSX_FILE)
        return file_transfer();
    return TWRC_FAILURE;
}

uint16_t DSM_Entry(TW_IDENTITY *origin, TW_IDENTITY *dest, uint32_t dg, uint16_t dat, uint16_t msg, void *data)
{
    if (origin == NULL)
        return TWRC_FAILURE;
    if (dest != NULL)
        return source_entry(dg, dat, msg, data);
    if (dg == DG_CONTROL && dat == DAT_PARENT && msg == MSG_OPENDSM) {
        dsm_open = 1;
        origin->Id = 1000;
        return TWRC_SUCCESS;
    }
    if (dg == DG_CONTROL && dat == DAT_PARENT && msg == MSG_CLOSEDSM) {
        if (!dsm_open || ds_open)
            return TWRC_FAILURE;
        dsm_open = 0;
        return TWRC_SUCCESS;
    }
    if (!dsm_open || dg != DG_CONTROL || dat != DAT_IDENTITY || data == NULL)
        return TWRC_FAILURE;
    switch (msg) {
    case MSG_GETDEFAULT:
    case MSG_USERSELECT:
        fill_identity(data);
        return TWRC_SUCCESS;
    case MSG_OPENDS:
        if (ds_open)
            return TWRC_FAILURE;
        fill_identity(data);
        ds_open = 1;
        xfer_mech = TWSX_NATIVE;
        feeder = 0;
        xfer_count = -1;
        strcpy(file_name, "TWAIN.BMP");
        return TWRC_SUCCESS;
    case MSG_CLOSEDS:
        if (!ds_open || ds_enabled)
            return TWRC_FAILURE;
        ds_open = 0;
        return TWRC_SUCCESS;
    }
    return TWRC_FAILURE;
}
