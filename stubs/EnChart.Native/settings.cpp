// Part of the plain stand-in for the maker's native chart engine EnChart.Native: IEncSettings_ exports (keep and hand back).
#include "stand_in.h"
#include <algorithm>
#include <set>

namespace {
std::set<Settings*> owned;   /* made by IEncSettings_Create */
Settings* S(void* h) { return static_cast<Settings*>(h); }
double Get(Settings* s, const std::string& key, double def) {
    auto it = s->values.find(key);
    return it == s->values.end() ? def : it->second;
}
int16_t Flag(Settings* s, const std::string& key, double def = 1) { return (int16_t)Get(s, key, def); }
int16_t Keep(Settings* s, const std::string& key, double v) { s->values[key] = v; return 1; }
int16_t SetScaleChecked(Settings* s, double scale, const char* func) {
    if (!(scale > 0) || !std::isfinite(scale)) { SetError(func, 2, "scale must be positive"); return 0; }
    s->scale = scale;
    return 1;
}
}


extern "C" {
ENC_API EncSettingsH IEncSettings_Create(EnChartH chart) {
    LOCK;
    CHECK_HANDLE(chart, Kind::Chart, nullptr);
    Chart* c = static_cast<Chart*>(chart);
    Settings* s = new Settings();
    s->chart = c;
    s->width = c->settings.width;
    s->height = c->settings.height;
    owned.insert(s);
    Register(s, Kind::Settings);
    return s;
}

ENC_API void IEncSettings_Destroy(EncSettingsH handle) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Settings, );
    Settings* s = S(handle);
    if (!owned.erase(s)) return;   /* a chart's own settings are not the caller's */
    Unregister(s);
    delete s;
}

ENC_API int16_t IEncSettings_SetWindow(EncSettingsH handle, int32_t width, int32_t height) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); Settings* s = S(handle);
    if (width <= 0 || height <= 0) { SetError(__func__, 2, "window size must be positive"); return 0; }
    s->width = width; s->height = height;
    return 1;
}
ENC_API int16_t IEncSettings_GetWindow(EncSettingsH handle, int32_t* width, int32_t* height) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); Settings* s = S(handle);
    if (width) *width = s->width;
    if (height) *height = s->height;
    return 1;
}
ENC_API int16_t IEncSettings_SetLonLat(EncSettingsH handle, double lon, double lat, int16_t) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); Settings* s = S(handle);
    s->lon = lon; s->lat = lat;
    return 1;
}
ENC_API int16_t IEncSettings_GetLonLat(EncSettingsH handle, double* lon, double* lat) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); Settings* s = S(handle);
    if (lon) *lon = s->lon;
    if (lat) *lat = s->lat;
    return 1;
}
ENC_API int16_t IEncSettings_SetScale(EncSettingsH handle, double scale, int16_t) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1);
    return SetScaleChecked(S(handle), scale, __func__);
}
ENC_API int16_t IEncSettings_SetScaleByRadius(EncSettingsH handle, double lon, double lat, double radius, int16_t unit, int16_t f_move, int16_t) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); Settings* s = S(handle);
    int32_t side = std::min(s->width, s->height);
    if (side <= 0) { SetError(__func__, 2, "window size is not set"); return 0; }
    if (!SetScaleChecked(s, ToMetres(radius, unit) / (side / 2.0) / 0.00028, __func__)) return 0;
    if (f_move) { s->lon = lon; s->lat = lat; }
    return 1;
}
ENC_API int16_t IEncSettings_SetScaleByBounds(EncSettingsH handle, double left, double top, double right, double bottom, int32_t width, int32_t height, int16_t f_move, int16_t) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); Settings* s = S(handle);
    int32_t w = width > 0 ? width : s->width, h = height > 0 ? height : s->height;
    if (w <= 0 || h <= 0) { SetError(__func__, 2, "window size is not set"); return 0; }
    Settings t = *s;                       /* the box measured in metres (1 pixel = 1 m) around its centre */
    t.lon = (left + right) / 2; t.lat = (top + bottom) / 2; t.scale = 1 / 0.00028; t.width = t.height = 0;
    double x0 = 0, x1 = 0, y0 = 0, y1 = 0;
    const double cx[4] = {left, right, right, left}, cy[4] = {top, top, bottom, bottom};
    for (int i = 0; i < 4; i++) {
        double x, y;
        LL2XY(t, cx[i], cy[i], x, y);
        x0 = std::min(x0, x); x1 = std::max(x1, x); y0 = std::min(y0, y); y1 = std::max(y1, y);
    }
    if (!SetScaleChecked(s, std::max((x1 - x0) / w, (y1 - y0) / h) / 0.00028, __func__)) return 0;
    if (f_move) { s->lon = t.lon; s->lat = t.lat; }
    return 1;
}
ENC_API int16_t IEncSettings_SetScale2Meter(EncSettingsH handle, double scale, int16_t) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1);
    return SetScaleChecked(S(handle), scale / 0.00028, __func__);
}
ENC_API int16_t IEncSettings_SetWindow2Scale(EncSettingsH handle, double scale, int16_t) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); Settings* s = S(handle);
    if (s->width <= 0) { SetError(__func__, 2, "window size is not set"); return 0; }
    return SetScaleChecked(s, scale / s->width / 0.00028, __func__);
}
ENC_API double IEncSettings_Scale(EncSettingsH handle) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); return S(handle)->scale;
}
ENC_API int16_t IEncSettings_SetRotation(EncSettingsH handle, double rot) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); S(handle)->rot = rot; return 1;
}
ENC_API double IEncSettings_Rotation(EncSettingsH handle) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); return S(handle)->rot;
}
ENC_API int16_t IEncSettings_SetBrightness(EncSettingsH handle, float bright, int16_t) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); return Keep(S(handle), "Brightness", bright);
}
ENC_API float IEncSettings_Brightness(EncSettingsH handle) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); return (float)Get(S(handle), "Brightness", 1);
}
ENC_API int16_t IEncSettings_SetTextSize(EncSettingsH handle, int16_t tsz) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); return Keep(S(handle), "TextSize", tsz);
}
ENC_API int16_t IEncSettings_TextSize(EncSettingsH handle) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); return Flag(S(handle), "TextSize", 12);
}
ENC_API int16_t IEncSettings_SetShowMap(EncSettingsH handle, int16_t f_show, int16_t) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); return Keep(S(handle), "ShowMap", f_show);
}
ENC_API int16_t IEncSettings_ShowMap(EncSettingsH handle) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); return Flag(S(handle), "ShowMap");
}
ENC_API int16_t IEncSettings_SetShowChart(EncSettingsH handle, int16_t f_show, int16_t) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); return Keep(S(handle), "ShowChart", f_show);
}
ENC_API int16_t IEncSettings_ShowChart(EncSettingsH handle) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); return Flag(S(handle), "ShowChart");
}
ENC_API int16_t IEncSettings_SetChartMode(EncSettingsH handle, int16_t mode, int16_t) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); return Keep(S(handle), "ChartMode", mode);
}
ENC_API int16_t IEncSettings_ChartMode(EncSettingsH handle) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); return Flag(S(handle), "ChartMode", 0);
}
ENC_API int16_t IEncSettings_SetBackgroundColor(EncSettingsH handle, uint32_t color, int16_t) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); return Keep(S(handle), "BackgroundColor", color);
}
ENC_API uint32_t IEncSettings_BackgroundColor(EncSettingsH handle) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, NO_ID); Settings* s = S(handle);
    uint32_t def = IsLive(s->chart, Kind::Chart) ? s->chart->bcolor : 0xFF000000u;
    return (uint32_t)Get(s, "BackgroundColor", def);
}
ENC_API int16_t IEncSettings_SetDisplayCategory(EncSettingsH handle, int16_t category, int16_t) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); return Keep(S(handle), "DisplayCategory", category);
}
ENC_API int16_t IEncSettings_SetChartMapMode(EncSettingsH handle, int16_t mode, int16_t) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); return Keep(S(handle), "ChartMapMode", mode);
}
ENC_API int16_t IEncSettings_ChartMapMode(EncSettingsH handle) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); return Flag(S(handle), "ChartMapMode", 0);
}
ENC_API int16_t IEncSettings_SetShowFrameInfo(EncSettingsH handle, uint32_t color, int16_t tsz, int16_t f_show) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); Settings* s = S(handle);
    Keep(s, "FrameInfoColor", color); Keep(s, "FrameInfoTextSize", tsz);
    return Keep(s, "ShowFrameInfo", f_show);
}
ENC_API int16_t IEncSettings_SetLandColor(EncSettingsH handle, uint32_t color, int16_t) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); return Keep(S(handle), "LandColor", color);
}
ENC_API uint32_t IEncSettings_LandColor(EncSettingsH handle) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, NO_ID); return (uint32_t)Get(S(handle), "LandColor", 0xFFC8B478u);
}
ENC_API int16_t IEncSettings_SetCoastLineColor(EncSettingsH handle, uint32_t color, int16_t) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); return Keep(S(handle), "CoastLineColor", color);
}
ENC_API uint32_t IEncSettings_CoastLineColor(EncSettingsH handle) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, NO_ID); return (uint32_t)Get(S(handle), "CoastLineColor", 0xFF000000u);
}
ENC_API int16_t IEncSettings_SetShowSymbolByName(EncSettingsH handle, const char* name, int16_t f_show, int16_t) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); return Keep(S(handle), "Symbol:" + Str(name), f_show);
}
ENC_API int16_t IEncSettings_SetShowSymbolByCode(EncSettingsH handle, uint32_t vcode, int16_t f_show, int16_t) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); return Keep(S(handle), "SymbolCode:" + std::to_string(vcode), f_show);
}
ENC_API int16_t IEncSettings_ShowSymbolByName(EncSettingsH handle, const char* name) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); Settings* s = S(handle);
    return Flag(s, "Symbol:" + Str(name), Get(s, "SymbolAll", 1));
}
ENC_API int16_t IEncSettings_ShowSymbolByCode(EncSettingsH handle, uint32_t vcode) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); Settings* s = S(handle);
    return Flag(s, "SymbolCode:" + std::to_string(vcode), Get(s, "SymbolAll", 1));
}
ENC_API int16_t IEncSettings_SetShowSymbolAll(EncSettingsH handle, int16_t f_show, int16_t) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); Settings* s = S(handle);
    for (auto it = s->values.begin(); it != s->values.end();)   /* all symbols follow the new setting */
        it = (it->first.rfind("Symbol:", 0) == 0 || it->first.rfind("SymbolCode:", 0) == 0) ? s->values.erase(it) : std::next(it);
    return Keep(s, "SymbolAll", f_show);
}
ENC_API int16_t IEncSettings_SetShowSoundg(EncSettingsH handle, int16_t f_show, int16_t) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); return Keep(S(handle), "ShowSoundg", f_show);
}
ENC_API int16_t IEncSettings_ShowSoundg(EncSettingsH handle) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); return Flag(S(handle), "ShowSoundg");
}
ENC_API int16_t IEncSettings_SetShowLights(EncSettingsH handle, int16_t f_show, int16_t) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); return Keep(S(handle), "ShowLights", f_show);
}
ENC_API int16_t IEncSettings_ShowLights(EncSettingsH handle) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); return Flag(S(handle), "ShowLights");
}
ENC_API int16_t IEncSettings_SetNationalLanguage(EncSettingsH handle, int16_t f_use, int16_t) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); return Keep(S(handle), "NationalLanguage", f_use);
}
ENC_API int16_t IEncSettings_NationalLanguage(EncSettingsH handle) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); return Flag(S(handle), "NationalLanguage", 0);
}
ENC_API int16_t IEncSettings_SetSafetyContour(EncSettingsH handle, float val, uint32_t color, int16_t) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); Settings* s = S(handle);
    Keep(s, "SafetyContourColor", color);
    return Keep(s, "SafetyContour", val);
}
ENC_API float IEncSettings_SafetyContour(EncSettingsH handle) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); return (float)Get(S(handle), "SafetyContour", 30);
}
ENC_API int16_t IEncSettings_SetShallowContour(EncSettingsH handle, float val, uint32_t color, int16_t) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); Settings* s = S(handle);
    Keep(s, "ShallowContourColor", color);
    return Keep(s, "ShallowContour", val);
}
ENC_API float IEncSettings_ShallowContour(EncSettingsH handle) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); return (float)Get(S(handle), "ShallowContour", 2);
}
ENC_API int16_t IEncSettings_SetShowTextByCode(EncSettingsH handle, uint32_t tcode, int16_t f_show, int16_t) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); return Keep(S(handle), "TextCode:" + std::to_string(tcode), f_show);
}
ENC_API int16_t IEncSettings_ShowTextByCode(EncSettingsH handle, uint32_t tcode) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); return Flag(S(handle), "TextCode:" + std::to_string(tcode));
}
ENC_API int16_t IEncSettings_SetDeepContour(EncSettingsH handle, float val, uint32_t color, int16_t) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); Settings* s = S(handle);
    Keep(s, "DeepContourColor", color);
    return Keep(s, "DeepContour", val);
}
ENC_API float IEncSettings_DeepContour(EncSettingsH handle) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); return (float)Get(S(handle), "DeepContour", 30);
}
ENC_API int16_t IEncSettings_SetShallowPattern(EncSettingsH handle, int16_t f_show, int16_t) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); return Keep(S(handle), "ShallowPattern", f_show);
}
ENC_API int16_t IEncSettings_ShallowPattern(EncSettingsH handle) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); return Flag(S(handle), "ShallowPattern", 0);
}
ENC_API int16_t IEncSettings_SetChartGraphicsStyle(EncSettingsH handle, int16_t style, int16_t) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); return Keep(S(handle), "ChartGraphicsStyle", style);
}
ENC_API int16_t IEncSettings_ChartGraphicsStyle(EncSettingsH handle) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); return Flag(S(handle), "ChartGraphicsStyle", 0);
}
ENC_API int16_t IEncSettings_SetChartBoundary(EncSettingsH handle, int16_t boundary, int16_t) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); return Keep(S(handle), "ChartBoundary", boundary);
}
ENC_API int16_t IEncSettings_ChartBoundary(EncSettingsH handle) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); return Flag(S(handle), "ChartBoundary", 0);
}
ENC_API int16_t IEncSettings_Update(EncSettingsH handle) {
    Chart* chart;
    { LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); chart = S(handle)->chart; }
    if (chart) RenderFrame(chart);  /* the chart is drawn again with the settings applied */
    return 1;
}
ENC_API int16_t IEncSettings_SetViewingGroup(EncSettingsH handle, const char* groupName, int16_t groupView, int16_t) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); return Keep(S(handle), "ViewingGroup:" + Str(groupName), groupView);
}
ENC_API int16_t IEncSettings_ViewingGroup(EncSettingsH handle, const char* groupName) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); return Flag(S(handle), "ViewingGroup:" + Str(groupName));
}
ENC_API int16_t IEncSettings_SetTextGroup(EncSettingsH handle, const char* groupName, int16_t groupView, int16_t) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); return Keep(S(handle), "TextGroup:" + Str(groupName), groupView);
}
ENC_API int16_t IEncSettings_TextGroup(EncSettingsH handle, const char* groupName) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); return Flag(S(handle), "TextGroup:" + Str(groupName));
}
ENC_API int16_t IEncSettings_SetMoveCenter(EncSettingsH handle, int32_t x, int32_t y) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); Settings* s = S(handle);
    double lon, lat;   /* (x, y) from the window centre, x east, y north */
    XY2LL(*s, s->width / 2.0 + x, s->height / 2.0 - y, lon, lat);
    s->lon = lon; s->lat = lat;
    return 1;
}
ENC_API int16_t IEncSettings_SetViewMode(EncSettingsH handle, int16_t vmode, uint32_t tid) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); Settings* s = S(handle);
    Keep(s, "ViewModeTid", tid);
    return Keep(s, "ViewMode", vmode);
}
ENC_API int16_t IEncSettings_GetViewMode(EncSettingsH handle, uint32_t* tid) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); Settings* s = S(handle);
    if (tid) *tid = (uint32_t)Get(s, "ViewModeTid", 0);
    return Flag(s, "ViewMode", 0);
}
ENC_API int16_t IEncSettings_SetHeadupDisplay(EncSettingsH handle, int16_t fShow, int16_t fHeading) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); Settings* s = S(handle);
    Keep(s, "HeadupHeading", fHeading);
    return Keep(s, "HeadupShow", fShow);
}
ENC_API int16_t IEncSettings_HeadupDisplay(EncSettingsH handle, int16_t* fHeading) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); Settings* s = S(handle);
    if (fHeading) *fHeading = Flag(s, "HeadupHeading", 1);
    return Flag(s, "HeadupShow", 0);
}
ENC_API int16_t IEncSettings_SetScaleBar(EncSettingsH handle, int16_t pos, uint32_t color, float margin, int16_t fNm, int16_t fLineup, int16_t fShow) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); Settings* s = S(handle);
    Keep(s, "ScaleBarPos", pos); Keep(s, "ScaleBarColor", color); Keep(s, "ScaleBarMargin", margin);
    Keep(s, "ScaleBarNm", fNm); Keep(s, "ScaleBarLineup", fLineup);
    return Keep(s, "ScaleBarShow", fShow);
}
ENC_API int16_t IEncSettings_ScaleBar(EncSettingsH handle, int16_t* pos, uint32_t* color, float* margin, int16_t* fNm, int16_t* fLineup) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); Settings* s = S(handle);
    if (pos) *pos = Flag(s, "ScaleBarPos", 7);
    if (color) *color = (uint32_t)Get(s, "ScaleBarColor", 0);
    if (margin) *margin = (float)Get(s, "ScaleBarMargin", 0);
    if (fNm) *fNm = Flag(s, "ScaleBarNm", 0);
    if (fLineup) *fLineup = Flag(s, "ScaleBarLineup", 1);
    return Flag(s, "ScaleBarShow", 0);
}
ENC_API int16_t IEncSettings_SetCompass(EncSettingsH handle, float radius, int16_t pos, uint32_t circle, uint32_t north, uint32_t south, int16_t fShow) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); Settings* s = S(handle);
    Keep(s, "CompassRadius", radius); Keep(s, "CompassPos", pos); Keep(s, "CompassCircle", circle);
    Keep(s, "CompassNorth", north); Keep(s, "CompassSouth", south);
    return Keep(s, "CompassShow", fShow);
}
ENC_API int16_t IEncSettings_SetShowCompass(EncSettingsH handle, int16_t fShow) {
    LOCK; CHECK_HANDLE(handle, Kind::Settings, -1); return Keep(S(handle), "CompassShow", fShow);
}
}
