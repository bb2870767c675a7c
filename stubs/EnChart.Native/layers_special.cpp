/* Part of the plain stand-in for the maker's native chart engine EnChart.Native: overlay, ownship, symbol and shape layers. */
#include "stand_in.h"
#include <algorithm>

namespace {

Obj* NewObj(int16_t type, uint32_t id, const ColorInfo* oc, int16_t fShow) {
    Obj* o = new Obj;
    o->type = type;
    o->id = id;
    o->color = ColorOf(oc);
    o->show = fShow != 0;
    return o;
}

/* the own ship's position (this layer, then the ownship layers of the layer's chart), else the settings centre */
void Centre(Layer* l, bool fOwnship, double& lon, double& lat) {
    Chart* c = l->chart();
    lon = c ? c->settings.lon : 0;
    lat = c ? c->settings.lat : 0;
    if (!fOwnship) return;
    auto look = [&](Layer* L) {
        for (auto& o : L->objs)
            if (o->type == 20) { lon = o->lon; lat = o->lat; return true; }
        return false;
    };
    if (l->type == 3 && look(l)) return;
    if (c)
        for (Layer* L : c->mgr.layers)
            if (L->type == 3 && look(L)) return;
}

void PutColor(std::map<std::string, double>& v, const std::string& p, const ColorInfo* oc) {
    ColorInfo c = ColorOf(oc);
    v[p + "Flags"] = c.flags;
    v[p + "LColor"] = c.lcolor;
    v[p + "LWidth"] = c.lwidth;
    v[p + "FColor"] = c.fcolor;
}

std::string Key(const char* name, int n) { return std::string(name) + "." + std::to_string(n); }

} // namespace

/* ---- IEncOverlayLayer_ ---- */
EncLayerH IEncOverlayLayer_Create(uint32_t id, int16_t fShow) { return MakeLayer(id, fShow, 7); }

void IEncOverlayLayer_Destroy(EncLayerH handle) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, );
    DropLayer(LAYER(handle));
}

/* overlay Add* take id 0 as "assign one" (the managed side's default id) */
static uint32_t OverlayId(uint32_t id) { return id == 0 ? NO_ID : id; }

static Obj* GridObj(uint32_t id, int16_t fFull, int16_t fText, int16_t fDms, int16_t tsz, const ColorInfo* oc, int16_t fShow) {
    Obj* o = NewObj(23, OverlayId(id), oc, fShow);
    o->values["Full"] = fFull;
    o->values["Text"] = fText;
    o->values["Dms"] = fDms;
    o->values["TextSize"] = tsz;
    return o;
}

uint32_t IEncOverlayLayer_AddGrid(EncLayerH handle, uint32_t id, int16_t fFull, int16_t fText, int16_t fDms, int16_t tsz, const ColorInfo* oc, int16_t fShow) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, NO_ID);
    return LAYER(handle)->Add(GridObj(id, fFull, fText, fDms, tsz, oc, fShow));
}

uint32_t IEncOverlayLayer_AddGridEx(EncLayerH handle, double baseLon, double baseLat, float gap, uint32_t id, int16_t fFull, int16_t fText, int16_t fDms, int16_t tsz, const ColorInfo* oc, int16_t fShow) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, NO_ID);
    Obj* o = GridObj(id, fFull, fText, fDms, tsz, oc, fShow);
    o->lon = baseLon;
    o->lat = baseLat;
    o->values["Gap"] = gap;
    return LAYER(handle)->Add(o);
}

static Obj* RangeObj(int16_t type, double lon, double lat, int16_t cnt, float dist, int16_t unit, uint32_t id, int16_t fText, const ColorInfo* oc, int16_t fShow) {
    Obj* o = NewObj(type, OverlayId(id), oc, fShow);
    o->lon = lon;
    o->lat = lat;
    o->values["Count"] = cnt;
    o->values["Distance"] = dist;
    o->values["Unit"] = unit;
    o->values["Text"] = fText;
    return o;
}

uint32_t IEncOverlayLayer_AddRangeCircle(EncLayerH handle, int16_t cnt, float dist, int16_t unit, uint32_t id, int16_t fOwnship, int16_t fText, const ColorInfo* oc, int16_t fShow) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, NO_ID);
    double lon, lat;
    Centre(LAYER(handle), fOwnship != 0, lon, lat);
    Obj* o = RangeObj(24, lon, lat, cnt, dist, unit, id, fText, oc, fShow);
    o->values["Ownship"] = fOwnship != 0;
    return LAYER(handle)->Add(o);
}

uint32_t IEncOverlayLayer_AddRangeCircleEx(EncLayerH handle, double lon, double lat, int16_t cnt, float dist, int16_t unit, uint32_t id, int16_t fText, const ColorInfo* oc, int16_t fShow) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, NO_ID);
    return LAYER(handle)->Add(RangeObj(24, lon, lat, cnt, dist, unit, id, fText, oc, fShow));
}

uint32_t IEncOverlayLayer_AddAzimuthCircle(EncLayerH handle, int16_t aac, int16_t fInside, uint32_t id, int16_t fText, const ColorInfo* oc, int16_t fShow) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, NO_ID);
    Obj* o = NewObj(26, OverlayId(id), oc, fShow);
    o->values["Aac"] = aac;
    o->values["Inside"] = fInside;
    o->values["Text"] = fText;
    return LAYER(handle)->Add(o);
}

uint32_t IEncOverlayLayer_AddRangeSector(EncLayerH handle, float start, float sweep, int16_t cnt, float dist, int16_t unit, uint32_t id, int16_t fOwnship, int16_t fText, const ColorInfo* oc, int16_t fShow) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, NO_ID);
    double lon, lat;
    Centre(LAYER(handle), fOwnship != 0, lon, lat);
    Obj* o = RangeObj(25, lon, lat, cnt, dist, unit, id, fText, oc, fShow);
    o->start = start;
    o->sweep = sweep;
    o->values["Ownship"] = fOwnship != 0;
    return LAYER(handle)->Add(o);
}

uint32_t IEncOverlayLayer_AddRangeSectorEx(EncLayerH handle, double lon, double lat, float start, float sweep, int16_t cnt, float dist, int16_t unit, uint32_t id, int16_t fText, const ColorInfo* oc, int16_t fShow) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, NO_ID);
    Obj* o = RangeObj(25, lon, lat, cnt, dist, unit, id, fText, oc, fShow);
    o->start = start;
    o->sweep = sweep;
    return LAYER(handle)->Add(o);
}

int16_t IEncOverlayLayer_SetGridExtStyle(EncLayerH handle, uint32_t id, int16_t coord, int16_t fFractional, int16_t fZone, int16_t precision, int16_t fBlock, int16_t fGradation, int16_t gCnt, int16_t gSz) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, 0);
    Obj* o = Need(LAYER(handle), id, __func__);
    if (!o) return 0;
    o->values["Coord"] = coord;
    o->values["Fractional"] = fFractional;
    o->values["Zone"] = fZone;
    o->values["Precision"] = precision;
    o->values["Block"] = fBlock;
    o->values["Gradation"] = fGradation;
    o->values["GradationCount"] = gCnt;
    o->values["GradationSize"] = gSz;
    return 1;
}

int16_t IEncOverlayLayer_SetRangeCircleExtStyle(EncLayerH handle, uint32_t id, float start, float sweep, int16_t aac, float unMark, const ColorInfo* oc, int16_t textDir, int16_t fText, int16_t fRot, int16_t fGraduation, int16_t fInside, int16_t fInout, int16_t fShow) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, 0);
    Obj* o = Need(LAYER(handle), id, __func__);
    if (!o) return 0;
    o->start = start;
    o->sweep = sweep;
    if (oc) o->color = *oc;
    o->values["Aac"] = aac;
    o->values["UnMark"] = unMark;
    o->values["TextDir"] = textDir;
    o->values["Text"] = fText;
    o->values["Rot"] = fRot;
    o->values["Graduation"] = fGraduation;
    o->values["Inside"] = fInside;
    o->values["Inout"] = fInout;
    o->show = fShow != 0;
    return 1;
}

int16_t IEncOverlayLayer_SetRangeSectorExtStyle(EncLayerH handle, uint32_t id, int16_t aac, float unMark, const ColorInfo* oc, int16_t textDir, int16_t fText, int16_t fShow) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, 0);
    Obj* o = Need(LAYER(handle), id, __func__);
    if (!o) return 0;
    if (oc) o->color = *oc;
    o->values["Aac"] = aac;
    o->values["UnMark"] = unMark;
    o->values["TextDir"] = textDir;
    o->values["Text"] = fText;
    o->show = fShow != 0;
    return 1;
}

int16_t IEncOverlayLayer_SetAzimuthCircleExtStyle(EncLayerH handle, uint32_t id, int16_t fOwnship, float radius, int16_t unit, int16_t fRot) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, 0);
    Obj* o = Need(LAYER(handle), id, __func__);
    if (!o) return 0;
    Centre(LAYER(handle), fOwnship != 0, o->lon, o->lat);
    o->values["Ownship"] = fOwnship != 0;
    o->values["Radius"] = radius;
    o->values["Unit"] = unit;
    o->values["Rot"] = fRot;
    return 1;
}

/* ---- IEncOwnshipLayer_ ---- */
EncLayerH IEncOwnshipLayer_Create(uint32_t id, int16_t fShow) { return MakeLayer(id, fShow, 3); }

void IEncOwnshipLayer_Destroy(EncLayerH handle) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, );
    DropLayer(LAYER(handle));
}

int16_t IEncOwnshipLayer_SetShowTopLayer(EncLayerH handle, int16_t fTop) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, 0);
    LAYER(handle)->values["ShowTopLayer"] = fTop != 0;
    return 1;
}

int16_t IEncOwnshipLayer_SetTrackInfo(EncLayerH handle, int16_t view, uint32_t duetime, int32_t npt, const ColorInfo* oc, int16_t fShow) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, 0);
    auto& v = LAYER(handle)->values;
    v["TrackView"] = view;
    v["TrackDuetime"] = duetime;
    v["TrackPoints"] = npt;
    PutColor(v, "Track", oc);
    v["ShowTrack"] = fShow != 0;
    return 1;
}

int16_t IEncOwnshipLayer_SetShowTrack(EncLayerH handle, int16_t fShow) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, 0);
    LAYER(handle)->values["ShowTrack"] = fShow != 0;
    return 1;
}

int16_t IEncOwnshipLayer_SetVslineInfo(EncLayerH handle, int16_t fSpeed, uint32_t rep, uint32_t color, float width, int16_t fDir, int16_t fOpp, int16_t fShow) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, 0);
    auto& v = LAYER(handle)->values;
    v["VslineSpeed"] = fSpeed;
    v["VslineRep"] = rep;
    v["VslineColor"] = color;
    v["VslineWidth"] = width;
    v["VslineDir"] = fDir;
    v["VslineOpp"] = fOpp;
    v["ShowVsline"] = fShow != 0;
    return 1;
}

int16_t IEncOwnshipLayer_SetShowVsline(EncLayerH handle, int16_t fShow) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, 0);
    LAYER(handle)->values["ShowVsline"] = fShow != 0;
    return 1;
}

int16_t IEncOwnshipLayer_ShowBearingCursor(EncLayerH handle, float x, float y, int16_t fShow) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, 0);
    Layer* l = LAYER(handle);
    l->values["BearingCursorX"] = x;
    l->values["BearingCursorY"] = y;
    if (Chart* c = l->chart()) {
        double lon, lat;
        XY2LL(c->settings, x, y, lon, lat);
        l->values["BearingCursorLon"] = lon;
        l->values["BearingCursorLat"] = lat;
    }
    l->values["ShowBearingCursor"] = fShow != 0;
    return 1;
}

int16_t IEncOwnshipLayer_RemoveCurrentTrack(EncLayerH handle, uint32_t id) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, 0);
    Obj* o = Need(LAYER(handle), id, __func__);
    if (!o) return 0;
    o->values["TrackRemoved"] = 1;
    return 1;
}

int16_t IEncOwnshipLayer_SetMinimapColor(EncLayerH handle, uint32_t color) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, 0);
    LAYER(handle)->values["MinimapColor"] = color;
    return 1;
}

uint32_t IEncOwnshipLayer_AddOwnship(EncLayerH handle, const char* sym, double lon, double lat, float speed, float course, float heading, int16_t cx, int16_t cy, uint32_t id, const char* name, int16_t fShow, int16_t fSelect, int16_t fRot) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, NO_ID);
    (void)sym;  /* the symbol's picture: nothing is drawn from it */
    Obj* o = NewObj(20, id, nullptr, fShow);
    o->text = Str(name);
    o->lon = lon;
    o->lat = lat;
    o->rot = heading;
    o->selectable = fSelect != 0;
    o->values["Speed"] = speed;
    o->values["Course"] = course;
    o->values["Heading"] = heading;
    o->values["CX"] = cx;
    o->values["CY"] = cy;
    o->values["Rot"] = fRot;
    return LAYER(handle)->Add(o);
}

int16_t IEncOwnshipLayer_AddBearingCursor(EncLayerH handle, uint32_t color, float width, double pivotLon, double pivotLat) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, 0);
    auto& v = LAYER(handle)->values;
    v["BearingCursorColor"] = color;
    v["BearingCursorWidth"] = width;
    v["BearingCursorPivotLon"] = pivotLon;
    v["BearingCursorPivotLat"] = pivotLat;
    return 1;
}

uint32_t IEncOwnshipLayer_AddRadar(EncLayerH handle, float range, int16_t unit, uint16_t cycle, uint32_t id, float trail, int16_t fShow) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, NO_ID);
    Obj* o = NewObj(27, id, nullptr, fShow);
    Centre(LAYER(handle), true, o->lon, o->lat);
    o->values["Range"] = range;
    o->values["Unit"] = unit;
    o->values["Cycle"] = cycle;
    o->values["Trail"] = trail;
    return LAYER(handle)->Add(o);
}

int16_t IEncOwnshipLayer_AddRadarDetectInfo(EncLayerH handle, uint32_t id, float bearing, const uint8_t* scan, uint16_t sz, int16_t cnt, int16_t order, int16_t fMove) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, 0);
    (void)scan;  /* the echo samples: nothing is drawn from them */
    Obj* o = Need(LAYER(handle), id, __func__);
    if (!o) return 0;
    o->values["DetectBearing"] = bearing;
    o->values["DetectSize"] = sz;
    o->values["DetectCount"] = cnt;
    o->values["DetectOrder"] = order;
    o->values["DetectMove"] = fMove;
    return 1;
}

/* ---- IEncSymbolLayer_ ---- */
EncLayerH IEncSymbolLayer_Create(uint32_t id, int16_t fShow) { return MakeLayer(id, fShow, 2); }

void IEncSymbolLayer_Destroy(EncLayerH handle) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, );
    DropLayer(LAYER(handle));
}

int16_t IEncSymbolLayer_SetTrackInfo(EncLayerH handle, int16_t type, int16_t view, uint32_t duetime, int32_t npt, const ColorInfo* oc) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, 0);
    auto& v = LAYER(handle)->values;
    v[Key("TrackView", type)] = view;
    v[Key("TrackDuetime", type)] = duetime;
    v[Key("TrackPoints", type)] = npt;
    PutColor(v, Key("Track", type) + ".", oc);
    return 1;
}

int16_t IEncSymbolLayer_SetShowTrack(EncLayerH handle, int16_t type, int16_t fShow) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, 0);
    LAYER(handle)->values[Key("ShowTrack", type)] = fShow != 0;
    return 1;
}

int16_t IEncSymbolLayer_SetShowTrackById(EncLayerH handle, uint32_t id, int16_t fShow) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, 0);
    Obj* o = Need(LAYER(handle), id, __func__);
    if (!o) return 0;
    o->values["ShowTrack"] = fShow != 0;
    return 1;
}

int16_t IEncSymbolLayer_RemoveCurrentTrack(EncLayerH handle, uint32_t id) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, 0);
    if (id == 0) {  /* 0: the tracks of every symbol */
        for (auto& o : LAYER(handle)->objs) o->values["TrackRemoved"] = 1;
        return 1;
    }
    Obj* o = Need(LAYER(handle), id, __func__);
    if (!o) return 0;
    o->values["TrackRemoved"] = 1;
    return 1;
}

int16_t IEncSymbolLayer_SetVslineInfo(EncLayerH handle, int16_t type, int16_t fSpeed, uint32_t rep, uint32_t color, float width, int16_t fDir, int16_t fOpp, int16_t fShow) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, 0);
    auto& v = LAYER(handle)->values;
    v[Key("VslineSpeed", type)] = fSpeed;
    v[Key("VslineRep", type)] = rep;
    v[Key("VslineColor", type)] = color;
    v[Key("VslineWidth", type)] = width;
    v[Key("VslineDir", type)] = fDir;
    v[Key("VslineOpp", type)] = fOpp;
    v[Key("ShowVsline", type)] = fShow != 0;
    return 1;
}

int16_t IEncSymbolLayer_SetShowVsline(EncLayerH handle, int16_t type, int16_t fShow) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, 0);
    LAYER(handle)->values[Key("ShowVsline", type)] = fShow != 0;
    return 1;
}

int16_t IEncSymbolLayer_SetLostSymbol(EncLayerH handle, uint32_t id, int16_t fLost) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, 0);
    Obj* o = Need(LAYER(handle), id, __func__);
    if (!o) return 0;
    o->values["Lost"] = fLost != 0;
    return 1;
}

int16_t IEncSymbolLayer_SetMinimapColor(EncLayerH handle, uint32_t id, uint32_t color) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, 0);
    Obj* o = Need(LAYER(handle), id, __func__);
    if (!o) return 0;
    o->values["MinimapColor"] = color;
    return 1;
}

int16_t IEncSymbolLayer_SetSymbolExtStyle(EncLayerH handle, uint32_t id, int16_t ext, const ColorInfo* oc, int32_t cx, int32_t cy, float scale, int16_t fShow) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, 0);
    Obj* o = Need(LAYER(handle), id, __func__);
    if (!o) return 0;
    PutColor(o->values, Key("Ext", ext) + ".", oc);
    o->values[Key("Ext", ext) + ".CX"] = cx;
    o->values[Key("Ext", ext) + ".CY"] = cy;
    o->values[Key("Ext", ext) + ".Scale"] = scale;
    o->values[Key("Ext", ext) + ".Show"] = fShow != 0;
    return 1;
}

int16_t IEncSymbolLayer_SetShowSymbolExtStyle(EncLayerH handle, uint32_t id, int16_t ext, int16_t fShow) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, 0);
    Obj* o = Need(LAYER(handle), id, __func__);
    if (!o) return 0;
    o->values[Key("Ext", ext) + ".Show"] = fShow != 0;
    return 1;
}

int16_t IEncSymbolLayer_SetPeriodSymbolExtStyle(EncLayerH handle, uint32_t id, int16_t fPeriod) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, 0);
    Obj* o = Need(LAYER(handle), id, __func__);
    if (!o) return 0;
    o->values["Period"] = fPeriod != 0;
    return 1;
}

uint32_t IEncSymbolLayer_AddSymbol(EncLayerH handle, const char* sym, double lon, double lat, int16_t ttype, float speed, float course, float heading, int32_t cx, int32_t cy, uint32_t id, int16_t fShow, int16_t fSelect, int16_t fRot) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, NO_ID);
    Obj* o = NewObj(21, id, nullptr, fShow);
    o->text = Str(sym);
    o->lon = lon;
    o->lat = lat;
    o->rot = heading;
    o->selectable = fSelect != 0;
    o->values["TrackType"] = ttype;
    o->values["Speed"] = speed;
    o->values["Course"] = course;
    o->values["Heading"] = heading;
    o->values["CX"] = cx;
    o->values["CY"] = cy;
    o->values["Rot"] = fRot;
    return LAYER(handle)->Add(o);
}

/* ---- IEncShapeLayer_ ---- */
EncLayerH IEncShapeLayer_Create(uint32_t id, int16_t fShow) { return MakeLayer(id, fShow, 5); }

void IEncShapeLayer_Destroy(EncLayerH handle) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, );
    DropLayer(LAYER(handle));
}

uint32_t IEncShapeLayer_LoadFile(EncLayerH handle, const char* fileName, const ColorInfo* oc, int16_t fShow) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, NO_ID);
    std::string file = Str(fileName);
    if (!Readable(file)) { SetError(__func__, 2, "cannot open " + file); return NO_ID; }
    Obj* o = NewObj(16, NO_ID, oc, fShow);
    o->text = file;
    return LAYER(handle)->Add(o);
}

uint32_t IEncShapeLayer_AddShape(EncLayerH handle, const char* shapeFile, const char* epsg, int32_t simplify, uint32_t id, const ColorInfo* oc, int16_t fShow) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, NO_ID);
    (void)epsg;  /* nothing is reprojected */
    std::string file = Str(shapeFile);
    if (!Readable(file)) { SetError(__func__, 2, "cannot open " + file); return NO_ID; }
    Obj* o = NewObj(16, id, oc, fShow);
    o->text = file;
    o->values["Simplify"] = simplify;
    return LAYER(handle)->Add(o);
}

uint32_t IEncShapeLayer_AddShapeWithName(EncLayerH handle, const char* shapeFile, const char* epsg, int32_t nameField, int16_t textType, int32_t simplify, uint32_t id, int16_t textSize, uint32_t textColor, const ColorInfo* oc, int16_t fShow) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, NO_ID);
    (void)epsg;  /* nothing is reprojected */
    std::string file = Str(shapeFile);
    if (!Readable(file)) { SetError(__func__, 2, "cannot open " + file); return NO_ID; }
    Obj* o = NewObj(16, id, oc, fShow);
    o->text = file;
    o->values["NameField"] = nameField;
    o->values["TextType"] = textType;
    o->values["Simplify"] = simplify;
    o->values["TextSize"] = textSize;
    o->values["TextColor"] = textColor;
    return LAYER(handle)->Add(o);
}
