// Part of the plain stand-in for the maker's native chart engine EnChart.Native: IEnChart_ exports and the frame.
#include "stand_in.h"
#include <algorithm>
#include <chrono>
#include <filesystem>
#include <fstream>
#include <set>
#include <tuple>

namespace {
typedef std::vector<std::pair<float, float>> Pts;
const double PI = 3.14159265358979323846;
std::set<std::string*> images;   /* made by IEnChart_LoadImageFile */

Chart* C(void* h) { return static_cast<Chart*>(h); }

/* ---- frame ---- */
void Plot(std::vector<uint8_t>& buf, int32_t w, int32_t h, double x, double y, uint32_t col) {
    if (!(x >= -0.5 && x < w - 0.5 && y >= -0.5 && y < h - 0.5)) return;
    uint8_t* p = &buf[((size_t)std::lround(y) * w + std::lround(x)) * 4];
    p[0] = col & 0xFF; p[1] = (col >> 8) & 0xFF; p[2] = (col >> 16) & 0xFF; p[3] = col >> 24;   /* ARGB -> B,G,R,A */
}

void Segment(std::vector<uint8_t>& buf, int32_t w, int32_t h, std::pair<float, float> a, std::pair<float, float> b, uint32_t col) {
    double dx = b.first - a.first, dy = b.second - a.second;
    double n = std::min(1048576.0, std::max(1.0, std::ceil(std::max(std::fabs(dx), std::fabs(dy)))));   /* DDA */
    for (int i = 0; i <= (int)n; i++) Plot(buf, w, h, a.first + dx * i / n, a.second + dy * i / n, col);
}

void Draw(Chart* c, int32_t w, int32_t h, std::vector<uint8_t>& buf) {   /* under the lock */
    auto it = c->settings.values.find("BackgroundColor");
    uint32_t bg = it != c->settings.values.end() ? (uint32_t)it->second : c->bcolor;
    buf.resize((size_t)w * h * 4);
    for (size_t i = 0; i < buf.size(); i += 4) {
        buf[i] = bg & 0xFF; buf[i + 1] = (bg >> 8) & 0xFF; buf[i + 2] = (bg >> 16) & 0xFF; buf[i + 3] = bg >> 24;
    }
    for (const Prim& p : c->prims) {
        if (p.pts.size() == 1) Plot(buf, w, h, p.pts[0].first, p.pts[0].second, p.color);
        for (size_t i = 1; i < p.pts.size(); i++) Segment(buf, w, h, p.pts[i - 1], p.pts[i], p.color);
    }
}

void Frame(Chart* c, int32_t w, int32_t h) {   /* w or h <= 0: the window's size */
    std::vector<uint8_t> buf;
    BitmapCallbackFn cb;
    {
        LOCK;
        if (!IsLive(c, Kind::Chart)) return;
        if (w <= 0 || h <= 0) { w = c->settings.width; h = c->settings.height; }
        if (w <= 0 || h <= 0) return;
        Draw(c, w, h, buf);
        c->prims.clear();
        cb = c->callback;
    }
    if (cb) cb(buf.data(), w, h, 4);   /* outside the lock: the callback may call back in from any thread */
}

/* ---- auto update ---- */
void Tick(Chart* c) {
    using namespace std::chrono;
    for (;;) {
        uint32_t ms;
        {
            LOCK;
            if (c->stop || c->ticker.get_id() != std::this_thread::get_id()) return;
            ms = std::max<uint32_t>(c->cycle, 1);
        }
        auto until = steady_clock::now() + milliseconds(ms);
        while (!c->stop && steady_clock::now() < until)
            std::this_thread::sleep_for(std::min<steady_clock::duration>(until - steady_clock::now(), milliseconds(10)));
        if (!c->stop) RenderFrame(c);
    }
}

std::thread TakeTicker(Chart* c) {   /* under the lock; join the result after releasing it */
    c->stop = true;
    c->cycle = NO_ID;
    return std::move(c->ticker);
}

void Join(std::thread& t) {
    if (!t.joinable()) return;
    if (t.get_id() == std::this_thread::get_id()) t.detach(); else t.join();
}

/* ---- view ---- */
/* moves the centre so that (lon, lat) is at pixel (x, y) */
void KeepUnder(Settings& s, double lon, double lat, double x, double y) {
    Settings t = s;
    t.lon = 0; t.lat = 0;
    double dlon, dlat;
    XY2LL(t, x, y, dlon, dlat);
    t.lat = lat - dlat;
    XY2LL(t, x, y, dlon, dlat);
    s.lat = t.lat;
    s.lon = lon - dlon;
}

int16_t Zoom(Chart* c, double factor, bool at, int32_t x, int32_t y) {
    Settings& s = c->settings;
    double lon, lat;
    XY2LL(s, x, y, lon, lat);
    s.scale *= factor;
    if (at) KeepUnder(s, lon, lat, x, y);
    return 1;
}

/* ---- immediate-mode primitives ---- */
/* the Render* exports get x = lon, y = lat: their screen point through the view */
std::pair<float, float> XY(Chart* c, float lon, float lat) {
    double x, y;
    LL2XY(c->settings, lon, lat, x, y);
    return {(float)x, (float)y};
}

int16_t Add(Chart* c, Pts pts, uint32_t color) {
    c->prims.push_back(Prim{std::move(pts), color});
    return 1;
}

int16_t FromArray(Chart* c, const float* p, int32_t npt, int32_t min, const ColorInfo* oc, bool close, const char* func) {
    if (!p || npt < min) { SetError(func, 2, "need at least " + std::to_string(min) + " points"); return 0; }
    Pts pts;
    for (int32_t i = 0; i < npt; i++) pts.push_back(XY(c, p[2 * i], p[2 * i + 1]));
    if (close) pts.push_back(pts.front());
    return Add(c, std::move(pts), ColorOf(oc).lcolor);
}

/* points along an elliptic arc, angles in degrees, turned by rot degrees about the centre */
Pts Arc(float x, float y, float rx, float ry, float rot, float start, float sweep) {
    int n = (int)std::min(72.0, std::max(1.0, std::ceil(std::fabs(sweep) / 5.0)));
    double r = rot * PI / 180, cr = std::cos(r), sr = std::sin(r);
    Pts pts;
    for (int i = 0; i <= n; i++) {
        double a = (start + (double)sweep * i / n) * PI / 180, px = rx * std::cos(a), py = ry * std::sin(a);
        pts.push_back({(float)(x + px * cr - py * sr), (float)(y + px * sr + py * cr)});
    }
    return pts;
}
}

void RenderFrame(Chart* c) { Frame(c, 0, 0); }

bool Readable(const std::string& path) {
    std::ifstream f(path);
    return f.is_open() && !std::filesystem::is_directory(path);
}

extern "C" {
ENC_API EnChartH IEnChart_Create(const char* cfgfile, uint32_t width, uint32_t height, uint32_t bcolor, uint32_t max_w, uint32_t max_h) {
    LOCK;
    std::string cfg = Str(cfgfile);
    if (!Readable(cfg)) { SetError(__func__, 2, "cannot read the configuration file '" + cfg + "'"); return nullptr; }
    Chart* c = new Chart();
    c->settings.chart = c;
    c->settings.width = (int32_t)width;
    c->settings.height = (int32_t)height;
    c->mgr.chart = c;
    c->bcolor = bcolor;
    c->maxW = max_w;
    c->maxH = max_h;
    Register(c, Kind::Chart);
    Register(&c->settings, Kind::Settings);
    Register(&c->mgr, Kind::LayerMgr);
    return c;
}

ENC_API void IEnChart_Destroy(EnChartH handle) {
    Chart* c = C(handle);
    std::thread t;
    {
        LOCK;
        CHECK_HANDLE(handle, Kind::Chart, );
        Unregister(c);
        Unregister(&c->settings);
        Unregister(&c->mgr);
        t = TakeTicker(c);
    }
    Join(t);
    LOCK;
    for (Layer* l : c->mgr.layers) { Unregister(l); delete l; }
    delete c;
}

ENC_API int16_t IEnChart_Startup(EnChartH handle, int16_t f_render) {
    {
        LOCK;
        CHECK_HANDLE(handle, Kind::Chart, -1);
        C(handle)->started = true;
    }
    if (f_render) RenderFrame(C(handle));
    return 1;
}

ENC_API int16_t IEnChart_Shutdown(EnChartH handle) {
    std::thread t;
    {
        LOCK;
        CHECK_HANDLE(handle, Kind::Chart, -1);
        C(handle)->started = false;
        t = TakeTicker(C(handle));
    }
    Join(t);
    return 1;
}

ENC_API EncSettingsH IEnChart_Settings(EnChartH handle) {
    LOCK; CHECK_HANDLE(handle, Kind::Chart, nullptr); return &C(handle)->settings;
}
ENC_API EncLayerMgrH IEnChart_LayerMgr(EnChartH handle) {
    LOCK; CHECK_HANDLE(handle, Kind::Chart, nullptr); return &C(handle)->mgr;
}
ENC_API int16_t IEnChart_SetCallBackFunc(EnChartH handle, BitmapCallbackFn bitmapCallback) {
    LOCK; CHECK_HANDLE(handle, Kind::Chart, -1); C(handle)->callback = bitmapCallback; return 1;
}

ENC_API int16_t IEnChart_SetAutoUpdate(EnChartH handle, uint32_t cycle) {
    std::thread old;
    {
        LOCK;
        CHECK_HANDLE(handle, Kind::Chart, -1);
        old = TakeTicker(C(handle));
    }
    Join(old);
    if (cycle == NO_ID) return 1;
    LOCK;
    CHECK_HANDLE(handle, Kind::Chart, -1);
    Chart* c = C(handle);
    c->cycle = cycle;
    if (!c->ticker.joinable()) {   /* else another call started one meanwhile: it reads the new cycle */
        c->stop = false;
        c->ticker = std::thread(Tick, c);
    }
    return 1;
}

ENC_API int16_t IEnChart_Update(EnChartH handle) {
    { LOCK; CHECK_HANDLE(handle, Kind::Chart, -1); }
    RenderFrame(C(handle));
    return 1;
}

ENC_API int16_t IEnChart_Render(EnChartH handle, int32_t width, int32_t height) {
    {
        LOCK;
        CHECK_HANDLE(handle, Kind::Chart, -1);
        if (width <= 0 || height <= 0) { SetError(__func__, 2, "frame size must be positive"); return 0; }
    }
    Frame(C(handle), width, height);
    return 1;
}

ENC_API int16_t IEnChart_ZoomIn(EnChartH handle, int16_t) {
    LOCK; CHECK_HANDLE(handle, Kind::Chart, -1); return Zoom(C(handle), 0.5, false, 0, 0);
}
ENC_API int16_t IEnChart_ZoomInAt(EnChartH handle, int32_t x, int32_t y, int16_t) {
    LOCK; CHECK_HANDLE(handle, Kind::Chart, -1); return Zoom(C(handle), 0.5, true, x, y);
}
ENC_API int16_t IEnChart_ZoomOut(EnChartH handle, int16_t) {
    LOCK; CHECK_HANDLE(handle, Kind::Chart, -1); return Zoom(C(handle), 2, false, 0, 0);
}
ENC_API int16_t IEnChart_ZoomOutAt(EnChartH handle, int32_t x, int32_t y, int16_t) {
    LOCK; CHECK_HANDLE(handle, Kind::Chart, -1); return Zoom(C(handle), 2, true, x, y);
}

ENC_API int16_t IEnChart_MovePixel(EnChartH handle, int32_t x, int32_t y) {
    LOCK; CHECK_HANDLE(handle, Kind::Chart, -1);
    Settings& s = C(handle)->settings;
    double lon, lat;
    XY2LL(s, s.width / 2.0 + x, s.height / 2.0 + y, lon, lat);
    s.lon = lon; s.lat = lat;
    return 1;
}
ENC_API int16_t IEnChart_MoveGeo(EnChartH handle, double lon, double lat) {
    LOCK; CHECK_HANDLE(handle, Kind::Chart, -1);
    C(handle)->settings.lon = lon;
    C(handle)->settings.lat = lat;
    return 1;
}
ENC_API int16_t IEnChart_MoveBearing(EnChartH handle, double bearing, double dist, int16_t unit) {
    LOCK; CHECK_HANDLE(handle, Kind::Chart, -1);
    Settings& s = C(handle)->settings;
    double metres = unit == 7 ? dist * MetresPerPixel(s) : ToMetres(dist, unit), lon, lat;
    Destination(s.lon, s.lat, bearing, metres, lon, lat);
    s.lon = lon; s.lat = lat;
    return 1;
}

ENC_API uint32_t IEnChart_GetBitmap(EnChartH handle, uint8_t* buffer, int32_t* width, int32_t* height, int16_t* bit, int16_t) {
    LOCK; CHECK_HANDLE(handle, Kind::Chart, 0);
    Chart* c = C(handle);
    int32_t w = std::max(c->settings.width, 0), h = std::max(c->settings.height, 0);
    uint32_t size = (uint32_t)w * (uint32_t)h * 4;
    if (buffer && size) {
        std::vector<uint8_t> buf;
        Draw(c, w, h, buf);
        std::memcpy(buffer, buf.data(), size);
    }
    if (width) *width = w;
    if (height) *height = h;
    if (bit) *bit = 4;
    return size;
}

ENC_API int16_t IEnChart_SetImageType(EnChartH handle, int16_t type) {
    LOCK; CHECK_HANDLE(handle, Kind::Chart, -1); C(handle)->settings.values["ImageType"] = type; return 1;
}
ENC_API int16_t IEnChart_SetStatusBar(EnChartH handle, uint32_t oc, int16_t pos, uint32_t tcolor, int16_t tsz, int16_t f_ll, int16_t f_xy) {
    LOCK; CHECK_HANDLE(handle, Kind::Chart, -1);
    auto& v = C(handle)->settings.values;
    v["StatusBarColor"] = oc; v["StatusBarPos"] = pos; v["StatusBarTextColor"] = tcolor;
    v["StatusBarTextSize"] = tsz; v["StatusBarLL"] = f_ll; v["StatusBarXY"] = f_xy;
    return 1;
}
ENC_API int16_t IEnChart_ShowStatusBarByPos(EnChartH handle, int32_t x, int32_t y, int16_t f_show) {
    LOCK; CHECK_HANDLE(handle, Kind::Chart, -1);
    auto& v = C(handle)->settings.values;
    v["StatusBarX"] = x; v["StatusBarY"] = y; v["ShowStatusBar"] = f_show;
    return 1;
}
ENC_API int16_t IEnChart_ShowStatusBarByStr(EnChartH handle, const char* str, int16_t type, int16_t f_show) {
    LOCK; CHECK_HANDLE(handle, Kind::Chart, -1);
    Settings& s = C(handle)->settings;
    s.texts["StatusBarText"] = Str(str);
    s.values["StatusBarTextType"] = type;
    s.values["ShowStatusBar"] = f_show;
    return 1;
}

ENC_API void* IEnChart_LoadImageFile(EnChartH handle, const char* fname) {
    LOCK; CHECK_HANDLE(handle, Kind::Chart, nullptr);
    std::string path = Str(fname);
    if (!Readable(path)) { SetError(__func__, 2, "cannot read the image file '" + path + "'"); return nullptr; }
    std::string* image = new std::string(path);
    images.insert(image);
    return image;
}
ENC_API void* IEnChart_ReleaseImageFile(EnChartH handle, void* image) {
    LOCK; CHECK_HANDLE(handle, Kind::Chart, nullptr);
    std::string* p = static_cast<std::string*>(image);
    if (images.erase(p)) delete p;
    else if (image) SetError(__func__, 2, "not an image from IEnChart_LoadImageFile");
    return nullptr;
}

ENC_API int16_t IEnChart_RenderLine(EnChartH handle, float x1, float y1, float x2, float y2, const ColorInfo* oc, float) {
    LOCK; CHECK_HANDLE(handle, Kind::Chart, -1);
    return Add(C(handle), {XY(C(handle), x1, y1), XY(C(handle), x2, y2)}, ColorOf(oc).lcolor);
}
ENC_API int16_t IEnChart_RenderLines(EnChartH handle, const float* points, int32_t npt, const ColorInfo* oc, float) {
    LOCK; CHECK_HANDLE(handle, Kind::Chart, -1); return FromArray(C(handle), points, npt, 2, oc, false, __func__);
}
ENC_API int16_t IEnChart_RenderCurve(EnChartH handle, const float* points, int32_t npt, const ColorInfo* oc, float) {
    LOCK; CHECK_HANDLE(handle, Kind::Chart, -1); return FromArray(C(handle), points, npt, 2, oc, false, __func__);
}
ENC_API int16_t IEnChart_RenderPolygon(EnChartH handle, const float* points, int32_t npt, const ColorInfo* oc, float) {
    LOCK; CHECK_HANDLE(handle, Kind::Chart, -1); return FromArray(C(handle), points, npt, 3, oc, true, __func__);
}
ENC_API int16_t IEnChart_RenderRectangle(EnChartH handle, float l, float t, float r, float b, const ColorInfo* oc, float rot, float) {
    LOCK; CHECK_HANDLE(handle, Kind::Chart, -1);
    std::tie(l, t) = XY(C(handle), l, t);
    std::tie(r, b) = XY(C(handle), r, b);
    double cx = (l + r) / 2.0, cy = (t + b) / 2.0, a = rot * PI / 180, ca = std::cos(a), sa = std::sin(a);
    const float xs[5] = {l, r, r, l, l}, ys[5] = {t, t, b, b, t};
    Pts pts;
    for (int i = 0; i < 5; i++) {
        double dx = xs[i] - cx, dy = ys[i] - cy;
        pts.push_back({(float)(cx + dx * ca - dy * sa), (float)(cy + dx * sa + dy * ca)});
    }
    return Add(C(handle), std::move(pts), ColorOf(oc).lcolor);
}
ENC_API int16_t IEnChart_RenderEllipse(EnChartH handle, float x, float y, float rx, float ry, const ColorInfo* oc, float rot, float) {
    LOCK; CHECK_HANDLE(handle, Kind::Chart, -1);
    std::tie(x, y) = XY(C(handle), x, y);
    return Add(C(handle), Arc(x, y, rx, ry, rot, 0, 360), ColorOf(oc).lcolor);
}
ENC_API int16_t IEnChart_RenderArc(EnChartH handle, float x, float y, float r, float start, float sweep, const ColorInfo* oc, float) {
    LOCK; CHECK_HANDLE(handle, Kind::Chart, -1);
    std::tie(x, y) = XY(C(handle), x, y);
    return Add(C(handle), Arc(x, y, r, r, 0, start, sweep), ColorOf(oc).lcolor);
}
ENC_API int16_t IEnChart_RenderSector(EnChartH handle, float x, float y, float r, float start, float sweep, const ColorInfo* oc, float) {
    LOCK; CHECK_HANDLE(handle, Kind::Chart, -1);
    std::tie(x, y) = XY(C(handle), x, y);
    Pts pts{{x, y}}, arc = Arc(x, y, r, r, 0, start, sweep);
    pts.insert(pts.end(), arc.begin(), arc.end());
    pts.push_back({x, y});
    return Add(C(handle), std::move(pts), ColorOf(oc).lcolor);
}
ENC_API int16_t IEnChart_RenderSector2(EnChartH handle, float x, float y, float ri, float ro, float start, float sweep, const ColorInfo* oc, float) {
    LOCK; CHECK_HANDLE(handle, Kind::Chart, -1);
    std::tie(x, y) = XY(C(handle), x, y);
    Pts pts = Arc(x, y, ro, ro, 0, start, sweep), inner = Arc(x, y, ri, ri, 0, start + sweep, -sweep);
    pts.insert(pts.end(), inner.begin(), inner.end());
    pts.push_back(pts.front());
    return Add(C(handle), std::move(pts), ColorOf(oc).lcolor);
}
ENC_API int16_t IEnChart_RenderImage(EnChartH handle, void* image, float x, float y, float, float, float) {
    LOCK; CHECK_HANDLE(handle, Kind::Chart, -1);
    if (!image) { SetError(__func__, 2, "no image"); return 0; }
    return Add(C(handle), {XY(C(handle), x, y)}, ColorOf(nullptr).lcolor);
}
ENC_API int16_t IEnChart_RenderStream(EnChartH handle, const void* image, int32_t width, int32_t height, float x, float y, int16_t, float, float, float) {
    LOCK; CHECK_HANDLE(handle, Kind::Chart, -1);
    if (!image || width <= 0 || height <= 0) { SetError(__func__, 2, "no image data"); return 0; }
    return Add(C(handle), {XY(C(handle), x, y)}, ColorOf(nullptr).lcolor);
}
ENC_API int16_t IEnChart_RenderText(EnChartH handle, const char* str, float x, float y, uint32_t tcolor, float, int16_t, int16_t, float) {
    LOCK; CHECK_HANDLE(handle, Kind::Chart, -1);
    if (!str || !*str) { SetError(__func__, 2, "no text"); return 0; }
    return Add(C(handle), {XY(C(handle), x, y)}, tcolor);
}
}
