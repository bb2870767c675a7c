/* Part of the plain stand-in for the maker's native chart engine EnChart.Native: objects (IEncLayerObj_, IEncSceneObj_, IEncRadarObj_, IEncShapeObj_). */
#include "stand_in.h"
#include <algorithm>
#include <cstdio>
#include <cstdlib>
#include <initializer_list>

/* ---- helpers ---- */
static EncObjH Bad(const char* func, const char* msg) { SetError(func, 2, msg); return nullptr; }
static EncObjH Reg(Obj* o) { Register(o, Kind::Obj); return o; }

/* a new object; id NO_ID gets the layer's next free id right away */
static Obj* New(Layer* l, int16_t type, uint32_t id, int32_t order = 0, uint32_t owner = NO_ID, const ColorInfo* oc = nullptr,
                int16_t show = 1, int16_t select = 1) {
    Obj* o = new Obj;
    o->type = type;
    o->id = id == NO_ID ? NextFreeId(l) : id;
    o->order = order;
    o->owner = owner;
    o->color = ColorOf(oc);
    o->show = show != 0;
    o->selectable = select != 0;
    return o;
}
static void Put(Obj* o, std::initializer_list<std::pair<const char*, double>> kv) {
    for (auto& p : kv) o->values[p.first] = p.second;
}
static void PutColor(Obj* o, const std::string& name, const ColorInfo* oc) {
    ColorInfo c = ColorOf(oc);
    o->values[name + ".flags"] = c.flags;
    o->values[name + ".lcolor"] = c.lcolor;
    o->values[name + ".lwidth"] = c.lwidth;
    o->values[name + ".fcolor"] = c.fcolor;
}
static Obj* Centre(Obj* o, PointD c, float w, float h, float start = 0, float sweep = 0, float rot = 0) {
    o->lon = c.x; o->lat = c.y; o->radW = w; o->radH = h; o->start = start; o->sweep = sweep; o->rot = rot;
    return o;
}
static void Text(Obj* o, const char* text, int16_t tt, int16_t tp, int16_t ts, uint32_t tc) {
    o->text = Str(text);
    Put(o, {{"textType", tt}, {"textPos", tp}, {"textSize", ts}, {"textColor", tc}});
}
static void Symbol(Obj* o, const char* sym, float speed, float course, float heading, int32_t cx, int32_t cy) {
    o->text = Str(sym);
    Put(o, {{"speed", speed}, {"course", course}, {"heading", heading}, {"cx", cx}, {"cy", cy}});
}

/* position of the owner object in the layer (its first point, else its centre); 0,0 if it isn't there */
static PointD OwnerPt(Layer* l, uint32_t owner) {
    Obj* o = l->Find(owner);
    if (!o) return PointD{0, 0};
    return o->pts.empty() ? PointD{o->lon, o->lat} : o->pts[0];
}
static PointD BD(Layer* l, uint32_t owner, double bearing, double dist, int16_t unit) {
    PointD a = OwnerPt(l, owner), p;
    Destination(a.x, a.y, bearing, ToMetres(dist, unit), p.x, p.y);
    return p;
}
/* offsets: x east, y north of the owner */
static PointD Off(Layer* l, uint32_t owner, double ox, double oy, int16_t unit) {
    return BD(l, owner, std::atan2(ox, oy) * 180.0 / 3.14159265358979323846, std::hypot(ox, oy), unit);
}

#define BEGIN_MAKE LOCK; CHECK_HANDLE(layer, Kind::Layer, nullptr); Layer* l = LAYER(layer)
#define BEGIN_ID(notFound) LOCK; CHECK_HANDLE(layer, Kind::Layer, -1); Obj* o = Need(LAYER(layer), id, __func__); if (!o) return notFound
#define BEGIN_OBJ LOCK; CHECK_HANDLE(obj, Kind::Obj, -1); Obj* o = static_cast<Obj*>(obj)

/* ---- IEncLayerObj_: objects in a layer ---- */
int16_t IEncLayerObj_Type(EncLayerH layer, uint32_t id) { BEGIN_ID(0); return o->type; }
int16_t IEncLayerObj_SetColor(EncLayerH layer, uint32_t id, const ColorInfo* oc) { BEGIN_ID(0); o->color = ColorOf(oc); return 1; }
int16_t IEncLayerObj_GetColor(EncLayerH layer, uint32_t id, ColorInfo* oc) {
    BEGIN_ID(0);
    if (!oc) return 0;
    *oc = o->color;
    return 1;
}
uint32_t IEncLayerObj_GetTopoSize(EncLayerH layer, uint32_t id) {
    LOCK;
    CHECK_HANDLE(layer, Kind::Layer, 0);
    Obj* o = Need(LAYER(layer), id, __func__);
    return o ? (uint32_t)o->pts.size() : 0;
}
int16_t IEncLayerObj_SetTopo(EncLayerH layer, uint32_t id, const PointD* points, uint32_t count) {
    BEGIN_ID(0);
    if (!points || !count) { SetError(__func__, 2, "no points"); return 0; }
    o->pts.assign(points, points + count);
    return 1;
}
int16_t IEncLayerObj_GetTopo(EncLayerH layer, uint32_t id, PointD* points, uint32_t count) {
    BEGIN_ID(0);
    if (!points) return 0;
    for (uint32_t i = 0; i < count && i < o->pts.size(); i++) points[i] = o->pts[i];
    return 1;
}
int16_t IEncLayerObj_GetValueEllipse(EncLayerH layer, uint32_t id, double* lon, double* lat, float* rad_w, float* rad_h, float* rot) {
    BEGIN_ID(0);
    if (lon) *lon = o->lon;
    if (lat) *lat = o->lat;
    if (rad_w) *rad_w = o->radW;
    if (rad_h) *rad_h = o->radH;
    if (rot) *rot = o->rot;
    return 1;
}
int16_t IEncLayerObj_GetValueArc(EncLayerH layer, uint32_t id, double* lon, double* lat, float* rad_w, float* rad_h, float* start, float* sweep, float* rot) {
    BEGIN_ID(0);
    if (lon) *lon = o->lon;
    if (lat) *lat = o->lat;
    if (rad_w) *rad_w = o->radW;
    if (rad_h) *rad_h = o->radH;
    if (start) *start = o->start;
    if (sweep) *sweep = o->sweep;
    if (rot) *rot = o->rot;
    return 1;
}
int16_t IEncLayerObj_GetValueDonut(EncLayerH layer, uint32_t id, double* lon, double* lat, float* rad_i, float* rad_o, float* start, float* sweep) {
    BEGIN_ID(0);
    if (lon) *lon = o->lon;
    if (lat) *lat = o->lat;
    if (rad_i) *rad_i = o->radW;
    if (rad_o) *rad_o = o->radH;
    if (start) *start = o->start;
    if (sweep) *sweep = o->sweep;
    return 1;
}

/* ---- IEncLayerObj_: settings on a made object (before AddObject) ---- */
int16_t IEncLayerObj_SetLineOffset(EncObjH obj, double dist_l, double dist_r, const ColorInfo* oc_l, const ColorInfo* oc_r, int16_t unit, int16_t f_show_l, int16_t f_show_r) {
    BEGIN_OBJ;
    Put(o, {{"offsetL", dist_l}, {"offsetR", dist_r}, {"offsetUnit", unit}, {"offsetShowL", f_show_l}, {"offsetShowR", f_show_r}});
    PutColor(o, "offsetColorL", oc_l);
    PutColor(o, "offsetColorR", oc_r);
    return 1;
}
uint32_t IEncLayerObj_GetMakeObjId(EncObjH obj) { LOCK; CHECK_HANDLE(obj, Kind::Obj, NO_ID); return static_cast<Obj*>(obj)->id; }
int16_t IEncLayerObj_SetViewScale(EncObjH obj, double scale_min, double scale_max) { BEGIN_OBJ; Put(o, {{"scaleMin", scale_min}, {"scaleMax", scale_max}}); return 1; }
int16_t IEncLayerObj_SetArrowLine(EncObjH obj, float sz, int16_t ff_arrow, int16_t fs_arrow, int16_t fg_arrow, int16_t f_show) {
    BEGIN_OBJ;
    Put(o, {{"arrowSize", sz}, {"arrowFill", ff_arrow}, {"arrowStart", fs_arrow}, {"arrowEnd", fg_arrow}, {"arrowShow", f_show}});
    return 1;
}
int16_t IEncLayerObj_SetRotate(EncObjH obj, int16_t f_rot) { BEGIN_OBJ; Put(o, {{"rotate", f_rot}}); return 1; }
int16_t IEncLayerObj_SetDisplayGroup(EncObjH obj, uint8_t group) { BEGIN_OBJ; Put(o, {{"displayGroup", group}}); return 1; }
int16_t IEncLayerObj_SetChildShow(EncObjH obj, int16_t f_set) { BEGIN_OBJ; Put(o, {{"childShow", f_set}}); return 1; }
int16_t IEncLayerObj_SetChildRotate(EncObjH obj, int16_t f_rotate, int16_t f_self) { BEGIN_OBJ; Put(o, {{"childRotate", f_rotate}, {"childRotateSelf", f_self}}); return 1; }

/* ---- IEncLayerObj_Make*: points, lines, rectangles ---- */
EncObjH IEncLayerObj_MakePoint(EncLayerH layer, double lon, double lat, uint32_t id, int32_t order, uint32_t owner, int16_t ext, float sz, const ColorInfo* oc, int16_t f_show, int16_t f_select) {
    BEGIN_MAKE;
    Obj* o = New(l, 1, id, order, owner, oc, f_show, f_select);
    o->pts = {PointD{lon, lat}};
    Put(o, {{"ext", ext}, {"size", sz}});
    return Reg(o);
}
EncObjH IEncLayerObj_MakePoint_BearingDistance(EncLayerH layer, uint32_t owner, double bearing, double dist, int16_t unit, uint32_t id, int32_t order, int16_t ext, float sz, const ColorInfo* oc, int16_t f_show) {
    BEGIN_MAKE;
    Obj* o = New(l, 1, id, order, owner, oc, f_show);
    o->pts = {BD(l, owner, bearing, dist, unit)};
    Put(o, {{"bearing", bearing}, {"dist", dist}, {"unit", unit}, {"ext", ext}, {"size", sz}});
    return Reg(o);
}
EncObjH IEncLayerObj_MakePoint_Offset(EncLayerH layer, uint32_t owner, double off_x, double off_y, int16_t unit, uint32_t id, int32_t order, int16_t ext, float sz, const ColorInfo* oc, int16_t f_show) {
    BEGIN_MAKE;
    Obj* o = New(l, 1, id, order, owner, oc, f_show);
    o->pts = {Off(l, owner, off_x, off_y, unit)};
    Put(o, {{"offX", off_x}, {"offY", off_y}, {"unit", unit}, {"ext", ext}, {"size", sz}});
    return Reg(o);
}
EncObjH IEncLayerObj_MakeLine(EncLayerH layer, double lon1, double lat1, double lon2, double lat2, uint32_t id, int32_t order, uint32_t owner, const ColorInfo* oc, int16_t f_show, int16_t f_select) {
    BEGIN_MAKE;
    Obj* o = New(l, 2, id, order, owner, oc, f_show, f_select);
    o->pts = {PointD{lon1, lat1}, PointD{lon2, lat2}};
    return Reg(o);
}
EncObjH IEncLayerObj_MakeLine_BearingDistance(EncLayerH layer, uint32_t owner, double bearing, double dist, int16_t unit, uint32_t id, int32_t order, const ColorInfo* oc, int16_t f_show) {
    BEGIN_MAKE;
    Obj* o = New(l, 2, id, order, owner, oc, f_show);
    o->pts = {OwnerPt(l, owner), BD(l, owner, bearing, dist, unit)};
    Put(o, {{"bearing", bearing}, {"dist", dist}, {"unit", unit}});
    return Reg(o);
}
EncObjH IEncLayerObj_MakeLine_BearingDistance2(EncLayerH layer, uint32_t owner, double bearing1, double dist1, double bearing2, double dist2, int16_t unit, uint32_t id, int32_t order, const ColorInfo* oc, int16_t f_show) {
    BEGIN_MAKE;
    Obj* o = New(l, 2, id, order, owner, oc, f_show);
    o->pts = {BD(l, owner, bearing1, dist1, unit), BD(l, owner, bearing2, dist2, unit)};
    Put(o, {{"bearing1", bearing1}, {"dist1", dist1}, {"bearing2", bearing2}, {"dist2", dist2}, {"unit", unit}});
    return Reg(o);
}
EncObjH IEncLayerObj_MakeLine_OwnerTarget(EncLayerH layer, uint32_t owner, uint32_t target, uint32_t id, const ColorInfo* oc, int16_t f_show) {
    BEGIN_MAKE;
    Obj* o = New(l, 2, id, 0, owner, oc, f_show);
    o->pts = {OwnerPt(l, owner), OwnerPt(l, target)};
    Put(o, {{"target", target}});
    return Reg(o);
}
EncObjH IEncLayerObj_MakeLine_OwnerPosition(EncLayerH layer, uint32_t owner, double lon, double lat, uint32_t id, int32_t order, const ColorInfo* oc, int16_t f_show, int16_t f_select) {
    BEGIN_MAKE;
    Obj* o = New(l, 2, id, order, owner, oc, f_show, f_select);
    o->pts = {OwnerPt(l, owner), PointD{lon, lat}};
    return Reg(o);
}
EncObjH IEncLayerObj_MakeLine_Offset(EncLayerH layer, uint32_t owner, double off_x1, double off_y1, double off_x2, double off_y2, int16_t unit, uint32_t id, int32_t order, const ColorInfo* oc, int16_t f_show) {
    BEGIN_MAKE;
    Obj* o = New(l, 2, id, order, owner, oc, f_show);
    o->pts = {Off(l, owner, off_x1, off_y1, unit), Off(l, owner, off_x2, off_y2, unit)};
    Put(o, {{"offX1", off_x1}, {"offY1", off_y1}, {"offX2", off_x2}, {"offY2", off_y2}, {"unit", unit}});
    return Reg(o);
}
EncObjH IEncLayerObj_MakeRectangle(EncLayerH layer, double l_, double t, double r, double b, float rot, uint32_t id, int32_t order, uint32_t owner, const ColorInfo* oc, int16_t f_show, int16_t f_select) {
    BEGIN_MAKE;
    Obj* o = New(l, 3, id, order, owner, oc, f_show, f_select);
    o->pts = {PointD{l_, t}, PointD{r, b}};
    o->rot = rot;
    return Reg(o);
}
EncObjH IEncLayerObj_MakeRectangle_BearingDistance(EncLayerH layer, uint32_t owner, double lt_bearing, double lt_dist, double rb_bearing, double rb_dist, int16_t unit, float rot, uint32_t id, int32_t order, const ColorInfo* oc, int16_t f_show) {
    BEGIN_MAKE;
    Obj* o = New(l, 3, id, order, owner, oc, f_show);
    o->pts = {BD(l, owner, lt_bearing, lt_dist, unit), BD(l, owner, rb_bearing, rb_dist, unit)};
    o->rot = rot;
    Put(o, {{"ltBearing", lt_bearing}, {"ltDist", lt_dist}, {"rbBearing", rb_bearing}, {"rbDist", rb_dist}, {"unit", unit}});
    return Reg(o);
}
EncObjH IEncLayerObj_MakeRectangle_Offset(EncLayerH layer, uint32_t owner, double off_l, double off_t, double off_r, double off_b, int16_t unit, float rot, uint32_t id, int32_t order, const ColorInfo* oc, int16_t f_show) {
    BEGIN_MAKE;
    Obj* o = New(l, 3, id, order, owner, oc, f_show);
    o->pts = {Off(l, owner, off_l, off_t, unit), Off(l, owner, off_r, off_b, unit)};
    o->rot = rot;
    Put(o, {{"offL", off_l}, {"offT", off_t}, {"offR", off_r}, {"offB", off_b}, {"unit", unit}});
    return Reg(o);
}

/* ---- polygons / polylines (closed = polygon), curves ---- */
static int16_t PolyType(const std::vector<PointD>& p) {
    return p.size() >= 4 && p.front().x == p.back().x && p.front().y == p.back().y ? 4 : 5;
}
EncObjH IEncLayerObj_MakePoly(EncLayerH layer, const PointD* points, uint32_t count, uint32_t id, int32_t order, uint32_t owner, const ColorInfo* oc, int16_t f_show, int16_t f_select) {
    BEGIN_MAKE;
    if (!points || count < 2) return Bad(__func__, "need at least 2 points");
    Obj* o = New(l, 0, id, order, owner, oc, f_show, f_select);
    o->pts.assign(points, points + count);
    o->type = PolyType(o->pts);
    return Reg(o);
}
EncObjH IEncLayerObj_MakePoly_BearingDistance(EncLayerH layer, uint32_t owner, const BearingDistance* bearingDistances, uint32_t count, int16_t unit, uint32_t id, int32_t order, const ColorInfo* oc, int16_t f_show) {
    BEGIN_MAKE;
    if (!bearingDistances || count < 2) return Bad(__func__, "need at least 2 bearing/distances");
    Obj* o = New(l, 0, id, order, owner, oc, f_show);
    for (uint32_t i = 0; i < count; i++) o->pts.push_back(BD(l, owner, bearingDistances[i].bearing, bearingDistances[i].distance, unit));
    o->type = PolyType(o->pts);
    Put(o, {{"unit", unit}});
    return Reg(o);
}
EncObjH IEncLayerObj_MakePoly_Offset(EncLayerH layer, uint32_t owner, const PointD* offsets, uint32_t count, int16_t unit, uint32_t id, int32_t order, const ColorInfo* oc, int16_t f_show) {
    BEGIN_MAKE;
    if (!offsets || count < 2) return Bad(__func__, "need at least 2 offsets");
    Obj* o = New(l, 0, id, order, owner, oc, f_show);
    for (uint32_t i = 0; i < count; i++) o->pts.push_back(Off(l, owner, offsets[i].x, offsets[i].y, unit));
    o->type = PolyType(o->pts);
    Put(o, {{"unit", unit}});
    return Reg(o);
}
EncObjH IEncLayerObj_MakeCurve(EncLayerH layer, const PointD* points, uint32_t count, uint32_t id, int32_t order, uint32_t owner, const ColorInfo* oc, int16_t f_show, int16_t f_select) {
    BEGIN_MAKE;
    if (!points || count < 2) return Bad(__func__, "need at least 2 points");
    Obj* o = New(l, 6, id, order, owner, oc, f_show, f_select);
    o->pts.assign(points, points + count);
    return Reg(o);
}
/* bearingDistances: x = bearing, y = distance */
EncObjH IEncLayerObj_MakeCurve_BearingDistance(EncLayerH layer, uint32_t owner, const PointD* bearingDistances, uint32_t count, int16_t unit, uint32_t id, int32_t order, const ColorInfo* oc, int16_t f_show) {
    BEGIN_MAKE;
    if (!bearingDistances || count < 2) return Bad(__func__, "need at least 2 bearing/distances");
    Obj* o = New(l, 6, id, order, owner, oc, f_show);
    for (uint32_t i = 0; i < count; i++) o->pts.push_back(BD(l, owner, bearingDistances[i].x, bearingDistances[i].y, unit));
    Put(o, {{"unit", unit}});
    return Reg(o);
}
EncObjH IEncLayerObj_MakeCurve_Offset(EncLayerH layer, uint32_t owner, const PointD* offsets, uint32_t count, int16_t unit, uint32_t id, int32_t order, const ColorInfo* oc, int16_t f_show) {
    BEGIN_MAKE;
    if (!offsets || count < 2) return Bad(__func__, "need at least 2 offsets");
    Obj* o = New(l, 6, id, order, owner, oc, f_show);
    for (uint32_t i = 0; i < count; i++) o->pts.push_back(Off(l, owner, offsets[i].x, offsets[i].y, unit));
    Put(o, {{"unit", unit}});
    return Reg(o);
}

/* ---- centred kinds: circle, ellipse, arc, sector, sector2, donut ---- */
EncObjH IEncLayerObj_MakeCircle(EncLayerH layer, double lon, double lat, double rad, int16_t unit, uint32_t id, int32_t order, uint32_t owner, const ColorInfo* oc, int16_t f_show, int16_t f_select) {
    BEGIN_MAKE;
    Obj* o = Centre(New(l, 7, id, order, owner, oc, f_show, f_select), PointD{lon, lat}, (float)rad, (float)rad);
    Put(o, {{"unit", unit}});
    return Reg(o);
}
EncObjH IEncLayerObj_MakeCircle_BearingDistance(EncLayerH layer, uint32_t owner, double bearing, double dist, float radius, int16_t unit, uint32_t id, int32_t order, const ColorInfo* oc, int16_t f_show) {
    BEGIN_MAKE;
    Obj* o = Centre(New(l, 7, id, order, owner, oc, f_show), BD(l, owner, bearing, dist, unit), radius, radius);
    Put(o, {{"bearing", bearing}, {"dist", dist}, {"unit", unit}});
    return Reg(o);
}
EncObjH IEncLayerObj_MakeCircle_Offset(EncLayerH layer, uint32_t owner, double off_x, double off_y, float radius, int16_t unit, uint32_t id, int32_t order, const ColorInfo* oc, int16_t f_show) {
    BEGIN_MAKE;
    Obj* o = Centre(New(l, 7, id, order, owner, oc, f_show), Off(l, owner, off_x, off_y, unit), radius, radius);
    Put(o, {{"offX", off_x}, {"offY", off_y}, {"unit", unit}});
    return Reg(o);
}
EncObjH IEncLayerObj_MakeEllipse(EncLayerH layer, double lon, double lat, double rad_w, double rad_h, float rot, int16_t unit, uint32_t id, int32_t order, uint32_t owner, const ColorInfo* oc, int16_t f_show, int16_t f_select) {
    BEGIN_MAKE;
    Obj* o = Centre(New(l, 8, id, order, owner, oc, f_show, f_select), PointD{lon, lat}, (float)rad_w, (float)rad_h, 0, 0, rot);
    Put(o, {{"unit", unit}});
    return Reg(o);
}
EncObjH IEncLayerObj_MakeEllipse_BearingDistance(EncLayerH layer, uint32_t owner, double bearing, double dist, float rad_w, float rad_h, int16_t unit, float rot, uint32_t id, int32_t order, const ColorInfo* oc, int16_t f_show) {
    BEGIN_MAKE;
    Obj* o = Centre(New(l, 8, id, order, owner, oc, f_show), BD(l, owner, bearing, dist, unit), rad_w, rad_h, 0, 0, rot);
    Put(o, {{"bearing", bearing}, {"dist", dist}, {"unit", unit}});
    return Reg(o);
}
EncObjH IEncLayerObj_MakeEllipse_Offset(EncLayerH layer, uint32_t owner, double off_x, double off_y, float rad_w, float rad_h, int16_t unit, float rot, uint32_t id, int32_t order, const ColorInfo* oc, int16_t f_show) {
    BEGIN_MAKE;
    Obj* o = Centre(New(l, 8, id, order, owner, oc, f_show), Off(l, owner, off_x, off_y, unit), rad_w, rad_h, 0, 0, rot);
    Put(o, {{"offX", off_x}, {"offY", off_y}, {"unit", unit}});
    return Reg(o);
}
EncObjH IEncLayerObj_MakeArc(EncLayerH layer, double lon, double lat, double rad_w, double rad_h, float start, float sweep, float rot, int16_t unit, uint32_t id, int32_t order, uint32_t owner, const ColorInfo* oc, int16_t f_show, int16_t f_select) {
    BEGIN_MAKE;
    Obj* o = Centre(New(l, 9, id, order, owner, oc, f_show, f_select), PointD{lon, lat}, (float)rad_w, (float)rad_h, start, sweep, rot);
    Put(o, {{"unit", unit}});
    return Reg(o);
}
EncObjH IEncLayerObj_MakeArc_BearingDistance(EncLayerH layer, uint32_t owner, double bearing, double dist, float rad_w, float rad_h, float start, float sweep, int16_t unit, float rot, uint32_t id, int32_t order, const ColorInfo* oc, int16_t f_show) {
    BEGIN_MAKE;
    Obj* o = Centre(New(l, 9, id, order, owner, oc, f_show), BD(l, owner, bearing, dist, unit), rad_w, rad_h, start, sweep, rot);
    Put(o, {{"bearing", bearing}, {"dist", dist}, {"unit", unit}});
    return Reg(o);
}
EncObjH IEncLayerObj_MakeArc_Offset(EncLayerH layer, uint32_t owner, double off_x, double off_y, float rad_w, float rad_h, float start, float sweep, int16_t unit, float rot, uint32_t id, int32_t order, const ColorInfo* oc, int16_t f_show) {
    BEGIN_MAKE;
    Obj* o = Centre(New(l, 9, id, order, owner, oc, f_show), Off(l, owner, off_x, off_y, unit), rad_w, rad_h, start, sweep, rot);
    Put(o, {{"offX", off_x}, {"offY", off_y}, {"unit", unit}});
    return Reg(o);
}
EncObjH IEncLayerObj_MakeSector(EncLayerH layer, double lon, double lat, float radius, float start, float sweep, int16_t unit, uint32_t id, int32_t order, uint32_t owner, const ColorInfo* oc, int16_t f_show, int16_t f_select) {
    BEGIN_MAKE;
    Obj* o = Centre(New(l, 10, id, order, owner, oc, f_show, f_select), PointD{lon, lat}, radius, radius, start, sweep);
    Put(o, {{"unit", unit}});
    return Reg(o);
}
EncObjH IEncLayerObj_MakeSector_BearingDistance(EncLayerH layer, uint32_t owner, double bearing, double dist, float radius, float start, float sweep, int16_t unit, uint32_t id, int32_t order, const ColorInfo* oc, int16_t f_show) {
    BEGIN_MAKE;
    Obj* o = Centre(New(l, 10, id, order, owner, oc, f_show), BD(l, owner, bearing, dist, unit), radius, radius, start, sweep);
    Put(o, {{"bearing", bearing}, {"dist", dist}, {"unit", unit}});
    return Reg(o);
}
EncObjH IEncLayerObj_MakeSector_Offset(EncLayerH layer, uint32_t owner, double off_x, double off_y, float radius, float start, float sweep, int16_t unit, uint32_t id, int32_t order, const ColorInfo* oc, int16_t f_show) {
    BEGIN_MAKE;
    Obj* o = Centre(New(l, 10, id, order, owner, oc, f_show), Off(l, owner, off_x, off_y, unit), radius, radius, start, sweep);
    Put(o, {{"offX", off_x}, {"offY", off_y}, {"unit", unit}});
    return Reg(o);
}
/* sector2 and donut: radW = inner radius, radH = outer radius */
EncObjH IEncLayerObj_MakeSector2(EncLayerH layer, double lon, double lat, float rad_i, float rad_o, float start, float sweep, int16_t unit, uint32_t id, int32_t order, uint32_t owner, const ColorInfo* oc, int16_t f_show, int16_t f_select) {
    BEGIN_MAKE;
    Obj* o = Centre(New(l, 11, id, order, owner, oc, f_show, f_select), PointD{lon, lat}, rad_i, rad_o, start, sweep);
    Put(o, {{"unit", unit}});
    return Reg(o);
}
EncObjH IEncLayerObj_MakeSector2_BearingDistance(EncLayerH layer, uint32_t owner, double bearing, double dist, float rad_i, float rad_o, float start, float sweep, int16_t unit, uint32_t id, int32_t order, const ColorInfo* oc, int16_t f_show) {
    BEGIN_MAKE;
    Obj* o = Centre(New(l, 11, id, order, owner, oc, f_show), BD(l, owner, bearing, dist, unit), rad_i, rad_o, start, sweep);
    Put(o, {{"bearing", bearing}, {"dist", dist}, {"unit", unit}});
    return Reg(o);
}
EncObjH IEncLayerObj_MakeSector2_Offset(EncLayerH layer, uint32_t owner, double off_x, double off_y, float rad_i, float rad_o, float start, float sweep, int16_t unit, uint32_t id, int32_t order, const ColorInfo* oc, int16_t f_show) {
    BEGIN_MAKE;
    Obj* o = Centre(New(l, 11, id, order, owner, oc, f_show), Off(l, owner, off_x, off_y, unit), rad_i, rad_o, start, sweep);
    Put(o, {{"offX", off_x}, {"offY", off_y}, {"unit", unit}});
    return Reg(o);
}
EncObjH IEncLayerObj_MakeDonut(EncLayerH layer, double lon, double lat, float rad_i, float rad_o, int16_t unit, uint32_t id, int32_t order, uint32_t owner, const ColorInfo* oc, int16_t f_show, int16_t f_select) {
    BEGIN_MAKE;
    Obj* o = Centre(New(l, 12, id, order, owner, oc, f_show, f_select), PointD{lon, lat}, rad_i, rad_o, 0, 360);
    Put(o, {{"unit", unit}});
    return Reg(o);
}
EncObjH IEncLayerObj_MakeDonut_BearingDistance(EncLayerH layer, uint32_t owner, double bearing, double dist, float rad_i, float rad_o, int16_t unit, uint32_t id, int32_t order, const ColorInfo* oc, int16_t f_show) {
    BEGIN_MAKE;
    Obj* o = Centre(New(l, 12, id, order, owner, oc, f_show), BD(l, owner, bearing, dist, unit), rad_i, rad_o, 0, 360);
    Put(o, {{"bearing", bearing}, {"dist", dist}, {"unit", unit}});
    return Reg(o);
}
EncObjH IEncLayerObj_MakeDonut_Offset(EncLayerH layer, uint32_t owner, double off_x, double off_y, float rad_i, float rad_o, int16_t unit, uint32_t id, int32_t order, const ColorInfo* oc, int16_t f_show) {
    BEGIN_MAKE;
    Obj* o = Centre(New(l, 12, id, order, owner, oc, f_show), Off(l, owner, off_x, off_y, unit), rad_i, rad_o, 0, 360);
    Put(o, {{"offX", off_x}, {"offY", off_y}, {"unit", unit}});
    return Reg(o);
}

/* ---- text ---- */
EncObjH IEncLayerObj_MakeText(EncLayerH layer, const char* text, double lon, double lat, uint32_t id, int32_t order, uint32_t owner, int16_t text_type, int16_t text_pos, int16_t text_size, uint32_t text_color, const ColorInfo* oc, int16_t f_show, int16_t f_select) {
    BEGIN_MAKE;
    Obj* o = New(l, 15, id, order, owner, oc, f_show, f_select);
    o->pts = {PointD{lon, lat}};
    Text(o, text, text_type, text_pos, text_size, text_color);
    return Reg(o);
}
EncObjH IEncLayerObj_MakeText_BearingDistance(EncLayerH layer, uint32_t owner, const char* text, double bearing, double dist, int16_t unit, int16_t text_type, int16_t text_pos, int16_t text_size, uint32_t text_color, uint32_t id, int32_t order, const ColorInfo* oc, int16_t f_show) {
    BEGIN_MAKE;
    Obj* o = New(l, 15, id, order, owner, oc, f_show);
    o->pts = {BD(l, owner, bearing, dist, unit)};
    Text(o, text, text_type, text_pos, text_size, text_color);
    Put(o, {{"bearing", bearing}, {"dist", dist}, {"unit", unit}});
    return Reg(o);
}
EncObjH IEncLayerObj_MakeText_Offset(EncLayerH layer, uint32_t owner, const char* text, double off_x, double off_y, int16_t unit, int16_t text_type, int16_t text_pos, int16_t text_size, uint32_t text_color, uint32_t id, int32_t order, const ColorInfo* oc, int16_t f_show) {
    BEGIN_MAKE;
    Obj* o = New(l, 15, id, order, owner, oc, f_show);
    o->pts = {Off(l, owner, off_x, off_y, unit)};
    Text(o, text, text_type, text_pos, text_size, text_color);
    Put(o, {{"offX", off_x}, {"offY", off_y}, {"unit", unit}});
    return Reg(o);
}

/* ---- images (file name in text) and streams (the bytes are not kept) ---- */
static Obj* Image(Layer* l, const char* image, uint32_t id, int32_t order, uint32_t owner, int16_t f_show, int16_t f_select, std::vector<PointD> pts) {
    Obj* o = New(l, 13, id, order, owner, nullptr, f_show, f_select);
    o->text = Str(image);
    o->pts = std::move(pts);
    return o;
}
EncObjH IEncLayerObj_MakeImage(EncLayerH layer, const char* image, double lon, double lat, int32_t cx, int32_t cy, uint32_t id, int32_t order, uint32_t owner, int16_t f_show, int16_t f_select) {
    BEGIN_MAKE;
    Obj* o = Image(l, image, id, order, owner, f_show, f_select, {PointD{lon, lat}});
    Put(o, {{"cx", cx}, {"cy", cy}});
    return Reg(o);
}
EncObjH IEncLayerObj_MakeImage_Rect(EncLayerH layer, const char* image, double l_, double t, double r, double b, uint32_t id, int32_t order, uint32_t owner, int16_t f_show, int16_t f_select) {
    BEGIN_MAKE;
    return Reg(Image(l, image, id, order, owner, f_show, f_select, {PointD{l_, t}, PointD{r, b}}));
}
EncObjH IEncLayerObj_MakeImage_RectBearingDistance(EncLayerH layer, uint32_t owner, const char* image, double lt_bearing, double lt_dist, double rb_bearing, double rb_dist, int16_t unit, uint32_t id, int32_t order, int16_t f_show) {
    BEGIN_MAKE;
    Obj* o = Image(l, image, id, order, owner, f_show, 1, {BD(l, owner, lt_bearing, lt_dist, unit), BD(l, owner, rb_bearing, rb_dist, unit)});
    Put(o, {{"ltBearing", lt_bearing}, {"ltDist", lt_dist}, {"rbBearing", rb_bearing}, {"rbDist", rb_dist}, {"unit", unit}});
    return Reg(o);
}
EncObjH IEncLayerObj_MakeImage_RectOffset(EncLayerH layer, uint32_t owner, const char* image, double off_l, double off_t, double off_r, double off_b, int16_t unit, uint32_t id, int32_t order, int16_t f_show) {
    BEGIN_MAKE;
    Obj* o = Image(l, image, id, order, owner, f_show, 1, {Off(l, owner, off_l, off_t, unit), Off(l, owner, off_r, off_b, unit)});
    Put(o, {{"offL", off_l}, {"offT", off_t}, {"offR", off_r}, {"offB", off_b}, {"unit", unit}});
    return Reg(o);
}
EncObjH IEncLayerObj_MakeImage_BearingDistance(EncLayerH layer, uint32_t owner, const char* image, double bearing, double dist, int16_t unit, int32_t cx, int32_t cy, uint32_t id, int32_t order, int16_t f_show) {
    BEGIN_MAKE;
    Obj* o = Image(l, image, id, order, owner, f_show, 1, {BD(l, owner, bearing, dist, unit)});
    Put(o, {{"bearing", bearing}, {"dist", dist}, {"unit", unit}, {"cx", cx}, {"cy", cy}});
    return Reg(o);
}
EncObjH IEncLayerObj_MakeImage_Offset(EncLayerH layer, uint32_t owner, const char* image, double off_x, double off_y, int16_t unit, int32_t cx, int32_t cy, uint32_t id, int32_t order, int16_t f_show) {
    BEGIN_MAKE;
    Obj* o = Image(l, image, id, order, owner, f_show, 1, {Off(l, owner, off_x, off_y, unit)});
    Put(o, {{"offX", off_x}, {"offY", off_y}, {"unit", unit}, {"cx", cx}, {"cy", cy}});
    return Reg(o);
}
static Obj* Stream(Layer* l, int32_t width, int32_t height, int16_t imgtype, int32_t cx, int32_t cy, uint32_t id, int32_t order, uint32_t owner, int16_t f_show, int16_t f_select, PointD at) {
    Obj* o = New(l, 14, id, order, owner, nullptr, f_show, f_select);
    o->pts = {at};
    Put(o, {{"width", width}, {"height", height}, {"imgType", imgtype}, {"cx", cx}, {"cy", cy}});
    return o;
}
EncObjH IEncLayerObj_MakeStream(EncLayerH layer, const uint8_t* image, int32_t width, int32_t height, double lon, double lat, int16_t imgtype, int32_t cx, int32_t cy, uint32_t id, int32_t order, uint32_t owner, int16_t f_show, int16_t f_select) {
    BEGIN_MAKE;
    if (!image) return Bad(__func__, "no image");
    return Reg(Stream(l, width, height, imgtype, cx, cy, id, order, owner, f_show, f_select, PointD{lon, lat}));
}
EncObjH IEncLayerObj_MakeStream_BearingDistance(EncLayerH layer, uint32_t owner, const uint8_t* image, int32_t width, int32_t height, double bearing, double dist, int16_t unit, int16_t imgtype, int32_t cx, int32_t cy, uint32_t id, int32_t order, int16_t f_show) {
    BEGIN_MAKE;
    if (!image) return Bad(__func__, "no image");
    Obj* o = Stream(l, width, height, imgtype, cx, cy, id, order, owner, f_show, 1, BD(l, owner, bearing, dist, unit));
    Put(o, {{"bearing", bearing}, {"dist", dist}, {"unit", unit}});
    return Reg(o);
}
EncObjH IEncLayerObj_MakeStream_Offset(EncLayerH layer, uint32_t owner, const uint8_t* image, int32_t width, int32_t height, double off_x, double off_y, int16_t unit, int16_t imgtype, int32_t cx, int32_t cy, uint32_t id, int32_t order, int16_t f_show) {
    BEGIN_MAKE;
    if (!image) return Bad(__func__, "no image");
    Obj* o = Stream(l, width, height, imgtype, cx, cy, id, order, owner, f_show, 1, Off(l, owner, off_x, off_y, unit));
    Put(o, {{"offX", off_x}, {"offY", off_y}, {"unit", unit}});
    return Reg(o);
}

/* ---- label, ownship, symbol, track ---- */
EncObjH IEncLayerObj_MakeLabel(EncLayerH layer, uint32_t owner, const char* label, int32_t index, int32_t order, int16_t type, int16_t pos, int16_t tsz, uint32_t tcolor, const ColorInfo* oc, int16_t f_show) {
    BEGIN_MAKE;
    Obj* o = New(l, 19, NO_ID, order, owner, oc, f_show);
    Text(o, label, type, pos, tsz, tcolor);
    Put(o, {{"index", index}});
    return Reg(o);
}
EncObjH IEncLayerObj_MakeOwnship(EncLayerH layer, const char* sym, double lon, double lat, float speed, float course, float heading, int32_t cx, int32_t cy, uint32_t id, int16_t f_show, int16_t f_select) {
    BEGIN_MAKE;
    Obj* o = Centre(New(l, 20, id, 0, NO_ID, nullptr, f_show, f_select), PointD{lon, lat}, 0, 0);
    Symbol(o, sym, speed, course, heading, cx, cy);
    return Reg(o);
}
EncObjH IEncLayerObj_MakeSymbol(EncLayerH layer, const char* sym, double lon, double lat, int16_t ttype, float speed, float course, float heading, int32_t cx, int32_t cy, uint32_t id, int16_t f_show, int16_t f_select) {
    BEGIN_MAKE;
    Obj* o = Centre(New(l, 21, id, 0, NO_ID, nullptr, f_show, f_select), PointD{lon, lat}, 0, 0);
    Symbol(o, sym, speed, course, heading, cx, cy);
    Put(o, {{"trackType", ttype}});
    return Reg(o);
}
EncObjH IEncLayerObj_MakeTrack(EncLayerH layer, const double* lons, const double* lats, uint32_t count, uint32_t id, uint32_t owner, const ColorInfo* oc, int16_t h_gap, int16_t f_line, int16_t f_text, int16_t f_show, int16_t f_select) {
    BEGIN_MAKE;
    if (!lons || !lats || count < 1) return Bad(__func__, "need at least 1 point");
    Obj* o = New(l, 18, id, 0, owner, oc, f_show, f_select);
    for (uint32_t i = 0; i < count; i++) o->pts.push_back(PointD{lons[i], lats[i]});
    Put(o, {{"highlightGap", h_gap}, {"showLine", f_line}, {"showText", f_text}});
    return Reg(o);
}

/* ---- bearing tracks (28) and bearing symbols (22): centre = given position or the owner's ---- */
static Obj* BearingTrack(Layer* l, PointD at, uint32_t owner, double bearing, uint8_t text, float radius, int16_t unit, uint32_t id, int16_t tsz, uint32_t tcolor, const ColorInfo* oc, int16_t f_show, int16_t f_select) {
    Obj* o = Centre(New(l, 28, id, 0, owner, oc, f_show, f_select), at, radius, radius);
    if (text) o->text = std::string(1, (char)text);
    Put(o, {{"bearing", bearing}, {"unit", unit}, {"textSize", tsz}, {"textColor", tcolor}});
    return o;
}
EncObjH IEncLayerObj_MakeBearingTrack(EncLayerH layer, double bearing, uint8_t text, float radius, int16_t unit, uint32_t id, int16_t tsz, uint32_t tcolor, const ColorInfo* oc, int16_t f_show, int16_t f_select) {
    BEGIN_MAKE;
    return Reg(BearingTrack(l, PointD{0, 0}, NO_ID, bearing, text, radius, unit, id, tsz, tcolor, oc, f_show, f_select));
}
EncObjH IEncLayerObj_MakeBearingTrack_Owner(EncLayerH layer, uint32_t owner, double bearing, uint8_t text, float radius, int16_t unit, uint32_t id, int16_t tsz, uint32_t tcolor, const ColorInfo* oc, int16_t f_show, int16_t f_select) {
    BEGIN_MAKE;
    return Reg(BearingTrack(l, OwnerPt(l, owner), owner, bearing, text, radius, unit, id, tsz, tcolor, oc, f_show, f_select));
}
EncObjH IEncLayerObj_MakeBearingTrack_Position(EncLayerH layer, double lon, double lat, double bearing, uint8_t text, float radius, int16_t unit, uint32_t id, int16_t ext, int16_t tsz, uint32_t tcolor, const ColorInfo* oc, int16_t f_show, int16_t f_select, int32_t ext_sz) {
    BEGIN_MAKE;
    Obj* o = BearingTrack(l, PointD{lon, lat}, NO_ID, bearing, text, radius, unit, id, tsz, tcolor, oc, f_show, f_select);
    Put(o, {{"ext", ext}, {"extSize", ext_sz}});
    return Reg(o);
}
static Obj* BearingSymbol(Layer* l, PointD at, uint32_t owner, double bearing, const char* sym, int16_t ttype, float speed, float course, float heading, int32_t cx, int32_t cy, uint32_t id, const ColorInfo* oc, int16_t f_show, int16_t f_select, double maxrange, int16_t unit) {
    Obj* o = Centre(New(l, 22, id, 0, owner, oc, f_show, f_select), at, 0, 0);
    Symbol(o, sym, speed, course, heading, cx, cy);
    Put(o, {{"bearing", bearing}, {"trackType", ttype}, {"maxRange", maxrange}, {"unit", unit}});
    return o;
}
EncObjH IEncLayerObj_MakeBearingSymbol(EncLayerH layer, double bearing, const char* sym, int16_t ttype, float speed, float course, float heading, int32_t cx, int32_t cy, uint32_t id, const ColorInfo* oc, int16_t f_show, int16_t f_select, double maxrange, int16_t unit) {
    BEGIN_MAKE;
    return Reg(BearingSymbol(l, PointD{0, 0}, NO_ID, bearing, sym, ttype, speed, course, heading, cx, cy, id, oc, f_show, f_select, maxrange, unit));
}
EncObjH IEncLayerObj_MakeBearingSymbol_Owner(EncLayerH layer, uint32_t owner, double bearing, const char* sym, int16_t ttype, float speed, float course, float heading, int32_t cx, int32_t cy, uint32_t id, const ColorInfo* oc, int16_t f_show, int16_t f_select, double maxrange, int16_t unit) {
    BEGIN_MAKE;
    return Reg(BearingSymbol(l, OwnerPt(l, owner), owner, bearing, sym, ttype, speed, course, heading, cx, cy, id, oc, f_show, f_select, maxrange, unit));
}
EncObjH IEncLayerObj_MakeBearingSymbol_Position(EncLayerH layer, double lon, double lat, double bearing, const char* sym, int16_t ttype, float speed, float course, float heading, int32_t cx, int32_t cy, uint32_t id, int16_t ext, const ColorInfo* oc, int16_t f_show, int16_t f_select, int32_t ext_sz, double maxrange, int16_t unit) {
    BEGIN_MAKE;
    Obj* o = BearingSymbol(l, PointD{lon, lat}, NO_ID, bearing, sym, ttype, speed, course, heading, cx, cy, id, oc, f_show, f_select, maxrange, unit);
    Put(o, {{"ext", ext}, {"extSize", ext_sz}});
    return Reg(o);
}

/* ---- IEncShapeObj_ ---- */
int16_t IEncShapeObj_SetColor(EncLayerH layer, uint32_t id, const ColorInfo* oc) { BEGIN_ID(0); o->color = ColorOf(oc); return 1; }
int16_t IEncShapeObj_GetColor(EncLayerH layer, uint32_t id, ColorInfo* oc) {
    BEGIN_ID(0);
    if (!oc) return 0;
    *oc = o->color;
    return 1;
}
uint32_t IEncShapeObj_GetMakeObjId(EncObjH obj) { LOCK; CHECK_HANDLE(obj, Kind::Obj, NO_ID); return static_cast<Obj*>(obj)->id; }
static EncObjH Shape(Layer* l, const char* shapeFile, const char* epsg, int32_t simplify, uint32_t id, const ColorInfo* oc, int16_t fShow, const char* func) {
    FILE* f = shapeFile ? std::fopen(shapeFile, "rb") : nullptr;
    if (!f) return Bad(func, "cannot open the shape file");
    std::fclose(f);
    Obj* o = New(l, 16, id, 0, NO_ID, oc, fShow);
    o->text = shapeFile;
    Put(o, {{"simplify", simplify}});
    if (epsg) o->values["epsg"] = std::atof(std::strchr(epsg, ':') ? std::strchr(epsg, ':') + 1 : epsg);
    return Reg(o);
}
EncObjH IEncShapeObj_MakeShape(EncLayerH layer, const char* shapeFile, const char* epsg, int32_t simplify, uint32_t id, const ColorInfo* oc, int16_t fShow) {
    BEGIN_MAKE;
    return Shape(l, shapeFile, epsg, simplify, id, oc, fShow, __func__);
}
EncObjH IEncShapeObj_MakeShapeWithName(EncLayerH layer, const char* shapeFile, const char* epsg, int32_t nameField, int16_t textType, int32_t simplify, uint32_t id, int16_t textSize, uint32_t textColor, const ColorInfo* oc, int16_t fShow) {
    BEGIN_MAKE;
    EncObjH h = Shape(l, shapeFile, epsg, simplify, id, oc, fShow, __func__);
    if (h) Put(static_cast<Obj*>(h), {{"nameField", nameField}, {"textType", textType}, {"textSize", textSize}, {"textColor", textColor}});
    return h;
}

/* ---- IEncRadarObj_: setters keep their values on the object with that id ---- */
static std::string Trail(int16_t order) { return "trail." + std::to_string(order) + "."; }
int16_t IEncRadarObj_SetScanInfo(EncLayerH layer, uint32_t id, float resolution, uint16_t type, int16_t cnt, float radius, int16_t unit, const ColorInfo* oc, int16_t fShow) {
    BEGIN_ID(0);
    Put(o, {{"resolution", resolution}, {"scanType", type}, {"scanCount", cnt}, {"scanRadius", radius}, {"scanUnit", unit}, {"scanShow", fShow}});
    o->color = ColorOf(oc);
    return 1;
}
int16_t IEncRadarObj_SetShowTrail(EncLayerH layer, uint32_t id, int16_t order, int16_t fShow) { BEGIN_ID(0); o->values[Trail(order) + "show"] = fShow; return 1; }
int16_t IEncRadarObj_SetFadeOut(EncLayerH layer, uint32_t id, int16_t fFadeout) { BEGIN_ID(0); Put(o, {{"fadeOut", fFadeout}}); return 1; }
int16_t IEncRadarObj_SetTrailColor(EncLayerH layer, uint32_t id, int16_t order, const ColorInfo* oc) { BEGIN_ID(0); PutColor(o, Trail(order) + "color", oc); return 1; }
int16_t IEncRadarObj_SetPrevTrailColor(EncLayerH layer, uint32_t id, int16_t order, const ColorInfo* oc) { BEGIN_ID(0); PutColor(o, Trail(order) + "prevColor", oc); return 1; }
int16_t IEncRadarObj_SetTrailIntegrate(EncLayerH layer, uint32_t id, int16_t refCnt, int16_t order, int16_t fIntegrate) {
    BEGIN_ID(0);
    o->values[Trail(order) + "refCnt"] = refCnt;
    o->values[Trail(order) + "integrate"] = fIntegrate;
    return 1;
}
/* order -1 removes every trail */
int16_t IEncRadarObj_RemoveTrail(EncLayerH layer, uint32_t id, int16_t order) {
    BEGIN_ID(0);
    std::string p = order == -1 ? "trail." : Trail(order);
    for (auto it = o->values.begin(); it != o->values.end();) it = it->first.rfind(p, 0) == 0 ? o->values.erase(it) : std::next(it);
    return 1;
}
static std::string Range(uint16_t start, uint16_t end) { return "scanRange." + std::to_string(start) + "-" + std::to_string(end); }
int16_t IEncRadarObj_AddScanRange(EncLayerH layer, uint32_t id, uint16_t start, uint16_t end, int16_t fApply) { BEGIN_ID(0); o->values[Range(start, end)] = fApply; return 1; }
int16_t IEncRadarObj_RemoveScanRange(EncLayerH layer, uint32_t id, uint16_t start, uint16_t end) { BEGIN_ID(0); o->values.erase(Range(start, end)); return 1; }
EncObjH IEncRadarObj_MakeRadarByOwner(EncLayerH layer, uint32_t owner, float range, int16_t unit, uint16_t cycle, uint32_t id, float trail, int16_t fShow) {
    BEGIN_MAKE;
    Obj* o = Centre(New(l, 27, id, 0, owner, nullptr, fShow), OwnerPt(l, owner), range, range);
    Put(o, {{"unit", unit}, {"cycle", cycle}, {"trail", trail}});
    return Reg(o);
}
EncObjH IEncRadarObj_MakeRadarByPosition(EncLayerH layer, double lon, double lat, float range, int16_t unit, uint16_t cycle, uint32_t id, float trail, int16_t fShow) {
    BEGIN_MAKE;
    Obj* o = Centre(New(l, 27, id, 0, NO_ID, nullptr, fShow), PointD{lon, lat}, range, range);
    Put(o, {{"unit", unit}, {"cycle", cycle}, {"trail", trail}});
    return Reg(o);
}
/* keeps the number of scan bytes (sz samples x cnt lines), not the bytes */
EncObjH IEncRadarObj_MakeRadarDetectInfo(EncLayerH layer, uint32_t id, float bearing, const uint8_t* scan, uint16_t sz, int16_t cnt, int16_t order, int16_t fMove) {
    BEGIN_MAKE;
    if (!scan || !sz || cnt < 1) return Bad(__func__, "no scan data");
    Obj* o = New(l, 27, id, order);
    Put(o, {{"bearing", bearing}, {"scanBytes", (double)sz * cnt}, {"scanSize", sz}, {"scanCount", cnt}, {"move", fMove}});
    return Reg(o);
}

/* ---- IEncSceneObj_: scenes (type 17) are children of the object with that id ---- */
static Obj* FindDeep(Layer* l, uint32_t id, const char* func) {
    if (Obj* o = l->Find(id)) return o;
    for (auto& o : l->objs)
        for (auto& c : o->children)
            if (c->id == id) return c.get();
    SetError(func, 3, "no object with id " + std::to_string(id));
    return nullptr;
}
static int SceneCount(Obj* o) { return (int)std::count_if(o->children.begin(), o->children.end(), [](const std::unique_ptr<Obj>& c) { return c->type == 17; }); }
static std::vector<std::unique_ptr<Obj>>::iterator SceneAt(Obj* o, int pos) {
    int n = 0;
    for (auto it = o->children.begin(); it != o->children.end(); ++it)
        if ((*it)->type == 17 && n++ == pos) return it;
    return o->children.end();
}
static int16_t InsertScene(Layer* l, uint32_t id, int pos, EncObjH scene, const char* func) {
    Obj* o = Need(l, id, func);
    if (!o) return 0;
    if (!IsLive(scene, Kind::Obj)) { SetError(func, 2, "not a scene made by MakeScene"); return 0; }
    if (pos < 0 || pos > SceneCount(o)) { SetError(func, 2, "position out of range"); return 0; }
    Unregister(scene);
    o->children.emplace(SceneAt(o, pos), static_cast<Obj*>(scene));
    return 1;
}
int16_t IEncSceneObj_SetDuetime(EncLayerH layer, uint32_t id, int32_t duetime) {
    LOCK;
    CHECK_HANDLE(layer, Kind::Layer, -1);
    Obj* o = FindDeep(LAYER(layer), id, __func__);
    if (!o) return 0;
    o->values["duetime"] = duetime;
    return 1;
}
/* -1 = no due time kept */
int32_t IEncSceneObj_Duetime(EncLayerH layer, uint32_t id) {
    LOCK;
    CHECK_HANDLE(layer, Kind::Layer, -1);
    Obj* o = FindDeep(LAYER(layer), id, __func__);
    if (!o) return 0;
    auto it = o->values.find("duetime");
    return it == o->values.end() ? -1 : (int32_t)it->second;
}
int16_t IEncSceneObj_Add(EncLayerH layer, uint32_t id, EncObjH scene) {
    LOCK;
    CHECK_HANDLE(layer, Kind::Layer, -1);
    Obj* o = Need(LAYER(layer), id, __func__);
    return o ? InsertScene(LAYER(layer), id, SceneCount(o), scene, __func__) : 0;
}
int16_t IEncSceneObj_Insert(EncLayerH layer, uint32_t id, int16_t pos, EncObjH scene) {
    LOCK;
    CHECK_HANDLE(layer, Kind::Layer, -1);
    return InsertScene(LAYER(layer), id, pos, scene, __func__);
}
int16_t IEncSceneObj_RemoveByPos(EncLayerH layer, uint32_t id, int16_t pos) {
    BEGIN_ID(0);
    if (pos < 0 || pos >= SceneCount(o)) { SetError(__func__, 2, "position out of range"); return 0; }
    o->children.erase(SceneAt(o, pos));
    return 1;
}
int16_t IEncSceneObj_RemoveById(EncLayerH layer, uint32_t id, uint32_t sceneId) {
    BEGIN_ID(0);
    for (auto it = o->children.begin(); it != o->children.end(); ++it)
        if ((*it)->type == 17 && (*it)->id == sceneId) { o->children.erase(it); return 1; }
    SetError(__func__, 3, "no scene with id " + std::to_string(sceneId));
    return 0;
}
EncObjH IEncSceneObj_MakeScene(EncLayerH layer, uint32_t id, int32_t duetime, int16_t fShow) {
    BEGIN_MAKE;
    Obj* o = New(l, 17, id, 0, NO_ID, nullptr, fShow);
    Put(o, {{"duetime", duetime}});
    return Reg(o);
}
