/* Plain stand-in for the maker's native chart engine EnChart.Native (not the engine): shared state of the
   stand-in. It keeps what the managed code gives it and hands it back; it renders nothing real. */
#pragma once
#include "entry_points.h"
#include <atomic>
#include <cmath>
#include <cstring>
#include <map>
#include <memory>
#include <mutex>
#include <string>
#include <thread>
#include <vector>

constexpr uint32_t NO_ID = 0xFFFFFFFFu;

/* ---- error state (errors.cpp) ---- */
void SetError(const char* func, uint32_t code, const std::string& message);
void ClearError();

/* ---- live handles: every handle handed out is registered, so a bad one is refused ---- */
enum class Kind { Chart, Settings, LayerMgr, Layer, Obj };
void Register(void* h, Kind k);
void Unregister(void* h);
bool IsLive(void* h, Kind k);
std::recursive_mutex& Lock();  /* one lock for the whole stand-in */

/* ---- objects ---- */
struct Obj {
    uint32_t id = NO_ID;
    int16_t type = 0;            /* ObjType: Point 1, Line 2, Rect 3, Polygon 4, ... (Shared/Constants/ObjType.cs) */
    ColorInfo color{};
    std::vector<PointD> pts;     /* topology, lon/lat */
    double lon = 0, lat = 0;     /* centre (ellipse, arc, donut, circle, symbol, radar) */
    float radW = 0, radH = 0, start = 0, sweep = 0, rot = 0;
    int32_t order = 0;
    uint32_t owner = NO_ID;
    bool show = true, selectable = true, selected = false;
    float alpha = 1, bright = 1;
    std::string text;                      /* text, symbol name, file name */
    std::map<std::string, double> values;  /* anything else given, kept by name */
    std::vector<std::unique_ptr<Obj>> children; /* scenes, labels */
};

struct Chart;
struct LayerMgr;
struct Layer {
    uint32_t id = 0;
    int16_t type = 9;            /* LayerType: Radar 0, TopLevel 1, Symbol 2, Ownship 3, Area 4, Shape 5, Simulator 6, Overlay 7, VesselLayer 8, User 9 */
    bool show = true;
    float bright = 1, labelBright = 1;
    LayerMgr* mgr = nullptr;     /* set by IEncLayerMgr_AddLayer */
    std::vector<std::unique_ptr<Obj>> objs;   /* in the order added */
    std::vector<uint32_t> selected, found;
    uint32_t nextId = 1;
    std::map<std::string, double> values;     /* layer-wide settings kept by name */
    std::shared_ptr<void> editor;             /* IEncLayerEdit_ state (edit.cpp) */

    Chart* chart() const;
    Obj* Find(uint32_t id);
    uint32_t Add(Obj* o);          /* takes o over; assigns an id when o->id == NO_ID; replaces an object with the same id */
    bool Remove(uint32_t id);
};

struct Settings {
    Chart* chart = nullptr;
    int32_t width = 0, height = 0;
    double lon = 0, lat = 0, scale = 50000, rot = 0;
    std::map<std::string, double> values;       /* every other setting, kept by name */
    std::map<std::string, std::string> texts;
};

struct LayerMgr {
    Chart* chart = nullptr;
    std::vector<Layer*> layers;  /* owned once added */
    std::string imageFolder;
    ColorInfo selectColor{};
    std::vector<std::string> symbols, fillPatterns;
    std::vector<std::vector<float>> linePatterns;
};

struct Prim {                    /* an immediate-mode primitive, kept for the next frame */
    std::vector<std::pair<float, float>> pts;  /* screen points */
    uint32_t color = 0xFFFFFFFF;
};

struct Chart {
    Settings settings;
    LayerMgr mgr;
    uint32_t bcolor = 0xFF000000;
    uint32_t maxW = 0, maxH = 0;
    bool started = false;
    BitmapCallbackFn callback = nullptr;
    std::vector<Prim> prims;
    std::shared_ptr<void> util;  /* drag / measure / select state (util.cpp) */
    std::atomic<uint32_t> cycle{NO_ID};
    std::atomic<bool> stop{false};
    std::thread ticker;
};

/* ---- view mapping (view.cpp): one equirectangular mapping from centre, scale, window and rotation ---- */
double MetresPerPixel(const Settings& s);            /* scale * 0.00028 */
void LL2XY(const Settings& s, double lon, double lat, double& x, double& y);
void XY2LL(const Settings& s, double x, double y, double& lon, double& lat);
double ToMetres(double value, int16_t unit);         /* UnitType: M 0, Km 1, NM 2, DM 3, MI 4, YD 5, YDs 6, Pixel 7 */
void Destination(double lon, double lat, double bearing, double metres, double& lon2, double& lat2);
void BearingDistanceOf(double lon1, double lat1, double lon2, double lat2, double& bearing, double& metres);

/* ---- frame (chart.cpp) ---- */
void RenderFrame(Chart* c);      /* draws a width x height BGRA frame and calls the callback with bit = 4 */

/* ---- helpers ---- */
inline ColorInfo ColorOf(const ColorInfo* oc) { return oc ? *oc : ColorInfo{3, 0xFF000000u, 1.0f, 0xFFFFFFFFu}; }
inline std::string Str(const char* s) { return s ? std::string(s) : std::string(); }

/* handle checks: record the error and return `bad` from the calling export */
#define CHECK_HANDLE(h, kind, bad) \
    do { if (!IsLive((void*)(h), kind)) { SetError(__func__, 1, "invalid handle"); return bad; } } while (0)
#define LOCK std::lock_guard<std::recursive_mutex> lock_(Lock())
#define LAYER(h) static_cast<Layer*>(h)

/* ---- shared helpers ---- */
bool Readable(const std::string& path);                      /* chart.cpp: a file that can be opened for reading */
Layer* MakeLayer(uint32_t id, int16_t fShow, int16_t type);  /* layer.cpp: a registered layer of that LayerType */
void DropLayer(Layer* l);                                    /* layer.cpp: out of its manager, unregistered, deleted */
Obj* Need(Layer* l, uint32_t id, const char* func);          /* layer.cpp: the object, else the error "no object with id" */

/* ---- ids (layer.cpp) ---- */
uint32_t NextFreeId(Layer* l);  /* l->nextId++, skipping ids in use in l (and NO_ID) */
