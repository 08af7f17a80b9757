/*
 * Stand-in for Gdi32.dll: Windows is a host missing here. Only the entry points the code calls.
 * Under Mono, Region.FromHrgn hands the handle to libgdiplus as a region, so the region is made
 * by libgdiplus (link with -lgdiplus).
 */
#include <stddef.h>

typedef struct { int X, Y, Width, Height; } GpRect;
int GdipCreatePath(int fillMode, void **path);
int GdipAddPathArcI(void *path, int x, int y, int width, int height, float startAngle, float sweepAngle);
int GdipClosePathFigure(void *path);
int GdipDeletePath(void *path);
int GdipCreateRegionPath(void *path, void **region);
int GdipCreateRegionRectI(const GpRect *rect, void **region);
int GdipDeleteRegion(void *region);

/* A rectangle from (left, top) to (right, bottom) with corners rounded by ellipses of the given
   width and height; NULL on failure, as on Windows. */
void *CreateRoundRectRgn(int left, int top, int right, int bottom, int widthEllipse, int heightEllipse)
{
    void *region = NULL, *path = NULL;
    int w = right - left, h = bottom - top;
    if (widthEllipse > w)
        widthEllipse = w;
    if (heightEllipse > h)
        heightEllipse = h;
    if (widthEllipse <= 0 || heightEllipse <= 0) {
        GpRect rect = { left, top, w, h };
        return GdipCreateRegionRectI(&rect, &region) == 0 ? region : NULL;
    }
    if (GdipCreatePath(0, &path) != 0)
        return NULL;
    GdipAddPathArcI(path, left, top, widthEllipse, heightEllipse, 180, 90);
    GdipAddPathArcI(path, right - widthEllipse, top, widthEllipse, heightEllipse, 270, 90);
    GdipAddPathArcI(path, right - widthEllipse, bottom - heightEllipse, widthEllipse, heightEllipse, 0, 90);
    GdipAddPathArcI(path, left, bottom - heightEllipse, widthEllipse, heightEllipse, 90, 90);
    GdipClosePathFigure(path);
    if (GdipCreateRegionPath(path, &region) != 0)
        region = NULL;
    GdipDeletePath(path);
    return region;
}

/* Deletes a region made by CreateRoundRectRgn (the only objects handed here); nonzero on success. */
int DeleteObject(void *object)
{
    return object != NULL && GdipDeleteRegion(object) == 0;
}
