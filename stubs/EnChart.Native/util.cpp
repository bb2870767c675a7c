/* Part of the plain stand-in for the maker's native chart engine EnChart.Native: IEncUtil_ (pixel <-> lon/lat, drag, measure, rubber-band select). */
#include "stand_in.h"
#include <algorithm>

namespace {

struct UtilState {
    /* drag */
    bool drag = false;
    int16_t dragObj = 0;
    double dragLon = 0, dragLat = 0;   /* the point under the begin pixel */
    /* measurement */
    bool cal = false, calDone = false;
    std::vector<PointD> calPts;         /* lon/lat; while measuring, the last one is the rubber point */
    ColorInfo calColor{};
    int16_t calUnit = 0, calTextSize = 0;
    uint32_t calTextColor = 0;
    bool calArea = false, calCircle = false, calRect = false;
    /* rubber-band select, pixels */
    bool sel = false;
    int32_t x0 = 0, y0 = 0, x1 = 0, y1 = 0;
    ColorInfo selColor{};
};

Chart* CHART(void* h) { return static_cast<Chart*>(h); }

UtilState& U(Chart* c) {
    if (!c->util) c->util = std::make_shared<UtilState>();
    return *std::static_pointer_cast<UtilState>(c->util);
}

PointD At(Chart* c, int32_t x, int32_t y) {
    PointD p{};
    XY2LL(c->settings, x, y, p.x, p.y);
    return p;
}

/* select (or find) the shown objects of l (selectable ones when selecting) of type `type` (0 = all) with a
   projected point in the rectangle, as IEncLayer_SelectObjectByRect/FindObjectByRect do; true if any */
bool ByRect(Chart* c, Layer* l, const UtilState& u, int16_t type, bool find) {
    double left = std::min(u.x0, u.x1), right = std::max(u.x0, u.x1);
    double top = std::min(u.y0, u.y1), bottom = std::max(u.y0, u.y1);
    std::vector<uint32_t> ids;
    for (auto& o : l->objs) {
        if (!o->show || (!find && !o->selectable) || (type != 0 && o->type != type)) continue;
        std::vector<PointD> pts = o->pts;
        if (pts.empty()) pts.push_back(PointD{o->lon, o->lat});
        for (const PointD& p : pts) {
            double x, y;
            LL2XY(c->settings, p.x, p.y, x, y);
            if (x >= left && x <= right && y >= top && y <= bottom) { ids.push_back(o->id); break; }
        }
    }
    if (find) {
        l->found = ids;
    } else {
        for (auto& o : l->objs) o->selected = false;
        l->selected = ids;
        for (uint32_t id : ids)
            if (Obj* o = l->Find(id)) o->selected = true;
    }
    return !ids.empty();
}

} // namespace

int16_t IEncUtil_LL2XY(EnChartH chart, double lon, double lat, float* x, float* y) {
    LOCK;
    CHECK_HANDLE(chart, Kind::Chart, -1);
    double px, py;
    LL2XY(CHART(chart)->settings, lon, lat, px, py);
    *x = (float)px;
    *y = (float)py;
    return 1;
}

int16_t IEncUtil_XY2LL(EnChartH chart, float x, float y, double* lon, double* lat) {
    LOCK;
    CHECK_HANDLE(chart, Kind::Chart, -1);
    XY2LL(CHART(chart)->settings, x, y, *lon, *lat);
    return 1;
}

int16_t IEncUtil_XY2BD(EnChartH chart, int32_t x1, int32_t y1, int32_t x2, int32_t y2, double* bearing, double* distance) {
    LOCK;
    CHECK_HANDLE(chart, Kind::Chart, -1);
    PointD a = At(CHART(chart), x1, y1), b = At(CHART(chart), x2, y2);
    BearingDistanceOf(a.x, a.y, b.x, b.y, *bearing, *distance);
    return 1;
}

int16_t IEncUtil_FlipBitmapY(EnChartH chart, uint8_t* buffer, uint32_t width, uint32_t height, uint32_t stride) {
    LOCK;
    CHECK_HANDLE(chart, Kind::Chart, -1);
    (void)width;
    if (!buffer) { SetError(__func__, 2, "no buffer"); return 0; }
    for (uint32_t top = 0, bottom = height ? height - 1 : 0; top < bottom; ++top, --bottom)
        std::swap_ranges(buffer + (size_t)top * stride, buffer + (size_t)(top + 1) * stride, buffer + (size_t)bottom * stride);
    return 1;
}

/* ---- drag the view ---- */
int16_t IEncUtil_DragBegin(EnChartH chart, int32_t x, int32_t y, int16_t f_obj) {
    LOCK;
    CHECK_HANDLE(chart, Kind::Chart, -1);
    UtilState& u = U(CHART(chart));
    PointD p = At(CHART(chart), x, y);
    u.drag = true;
    u.dragObj = f_obj;
    u.dragLon = p.x;
    u.dragLat = p.y;
    return 1;
}

int16_t IEncUtil_DragMove(EnChartH chart, int32_t x, int32_t y) {
    LOCK;
    CHECK_HANDLE(chart, Kind::Chart, -1);
    Chart* c = CHART(chart);
    UtilState& u = U(c);
    if (!u.drag) return 0;
    /* move the centre until the begin point lies under (x, y); a few steps settle a latitude-dependent mapping */
    for (int i = 0; i < 4; ++i) {
        PointD p = At(c, x, y);
        c->settings.lon += u.dragLon - p.x;
        c->settings.lat += u.dragLat - p.y;
    }
    return 1;
}

int16_t IEncUtil_DragEnd(EnChartH chart) {
    LOCK;
    CHECK_HANDLE(chart, Kind::Chart, -1);
    UtilState& u = U(CHART(chart));
    if (!u.drag) return 0;
    u.drag = false;
    return 1;
}

/* ---- measurement ---- */
int16_t IEncUtil_CalBegin(EnChartH chart, int32_t x, int32_t y, const ColorInfo* oc, int16_t unit, int16_t tsz, uint32_t tcolor, int16_t f_area, int16_t f_circle, int16_t f_rect) {
    LOCK;
    CHECK_HANDLE(chart, Kind::Chart, -1);
    UtilState& u = U(CHART(chart));
    PointD p = At(CHART(chart), x, y);
    u.cal = true;
    u.calDone = false;
    u.calPts = {p, p};  /* the first point and the rubber point */
    u.calColor = ColorOf(oc);
    u.calUnit = unit;
    u.calTextSize = tsz;
    u.calTextColor = tcolor;
    u.calArea = f_area != 0;
    u.calCircle = f_circle != 0;
    u.calRect = f_rect != 0;
    return 1;
}

int16_t IEncUtil_CalMove(EnChartH chart, int32_t x, int32_t y) {
    LOCK;
    CHECK_HANDLE(chart, Kind::Chart, -1);
    UtilState& u = U(CHART(chart));
    if (!u.cal || u.calDone) return 0;
    u.calPts.back() = At(CHART(chart), x, y);
    return 1;
}

int16_t IEncUtil_CalAddLoc(EnChartH chart, int32_t x, int32_t y) {
    LOCK;
    CHECK_HANDLE(chart, Kind::Chart, -1);
    UtilState& u = U(CHART(chart));
    if (!u.cal || u.calDone) return 0;
    PointD p = At(CHART(chart), x, y);
    u.calPts.back() = p;     /* the rubber point is fixed here ... */
    u.calPts.push_back(p);   /* ... and a new one follows the pointer */
    return 1;
}

int16_t IEncUtil_CalEnd(EnChartH chart) {
    LOCK;
    CHECK_HANDLE(chart, Kind::Chart, -1);
    UtilState& u = U(CHART(chart));
    if (!u.cal || u.calDone) return 0;
    auto& v = u.calPts;
    if (v.size() > 1 && v[v.size() - 1].x == v[v.size() - 2].x && v[v.size() - 1].y == v[v.size() - 2].y)
        v.pop_back();        /* a rubber point left on the last fixed one */
    u.calDone = true;
    return 1;
}

int16_t IEncUtil_CalRemove(EnChartH chart) {
    LOCK;
    CHECK_HANDLE(chart, Kind::Chart, -1);
    UtilState& u = U(CHART(chart));
    if (!u.cal) return 0;
    u.cal = false;
    u.calDone = false;
    u.calPts.clear();
    return 1;
}

/* ---- rubber-band select ---- */
int16_t IEncUtil_SelectBegin(EnChartH chart, int32_t x, int32_t y, const ColorInfo* oc) {
    LOCK;
    CHECK_HANDLE(chart, Kind::Chart, -1);
    UtilState& u = U(CHART(chart));
    u.sel = true;
    u.x0 = u.x1 = x;
    u.y0 = u.y1 = y;
    u.selColor = ColorOf(oc);
    return 1;
}

int16_t IEncUtil_SelectMove(EnChartH chart, int32_t x, int32_t y) {
    LOCK;
    CHECK_HANDLE(chart, Kind::Chart, -1);
    UtilState& u = U(CHART(chart));
    if (!u.sel) return 0;
    u.x1 = x;
    u.y1 = y;
    return 1;
}

/* ilayer NULL (ChartContext.SelectEnd without a layer) means every layer of the chart */
int16_t IEncUtil_SelectEnd(EnChartH chart, EncLayerH ilayer, int16_t type, int16_t f_find) {
    LOCK;
    CHECK_HANDLE(chart, Kind::Chart, -1);
    if (ilayer) CHECK_HANDLE(ilayer, Kind::Layer, -1);
    Chart* c = CHART(chart);
    UtilState& u = U(c);
    if (!u.sel) return 0;
    u.sel = false;
    bool any = false;
    if (ilayer)
        any = ByRect(c, LAYER(ilayer), u, type, f_find != 0);
    else
        for (Layer* l : c->mgr.layers) any = ByRect(c, l, u, type, f_find != 0) || any;
    return any ? 1 : 0;
}
