/* Part of the plain stand-in for the maker's native chart engine EnChart.Native: layers (Layer, IEncLayer_). */
#include "stand_in.h"
#include <algorithm>

/* ---- Layer ---- */
Chart* Layer::chart() const { return mgr ? mgr->chart : nullptr; }

Obj* Layer::Find(uint32_t id) {
    for (auto& o : objs)
        if (o->id == id) return o.get();
    return nullptr;
}

uint32_t NextFreeId(Layer* l) {
    while (l->nextId == NO_ID || l->Find(l->nextId)) l->nextId++;
    return l->nextId++;
}

static void Drop(std::vector<uint32_t>& v, uint32_t id) { v.erase(std::remove(v.begin(), v.end(), id), v.end()); }
static bool Has(const std::vector<uint32_t>& v, uint32_t id) { return std::find(v.begin(), v.end(), id) != v.end(); }

uint32_t Layer::Add(Obj* o) {
    std::unique_ptr<Obj> p(o);
    if (p->id == NO_ID) p->id = NextFreeId(this);
    uint32_t id = p->id;
    p->selected = Has(selected, id);
    for (auto& e : objs)
        if (e->id == id) { e = std::move(p); return id; }
    objs.push_back(std::move(p));
    return id;
}

bool Layer::Remove(uint32_t id) {
    Drop(selected, id);
    Drop(found, id);
    for (auto it = objs.begin(); it != objs.end(); ++it)
        if ((*it)->id == id) { objs.erase(it); return true; }
    return false;
}

/* ---- helpers ---- */
Obj* Need(Layer* l, uint32_t id, const char* func) {
    Obj* o = l->Find(id);
    if (!o) SetError(func, 3, "no object with id " + std::to_string(id));
    return o;
}
Layer* MakeLayer(uint32_t id, int16_t fShow, int16_t type) {
    LOCK;
    Layer* l = new Layer;
    l->id = id;
    l->type = type;
    l->show = fShow != 0;
    Register(l, Kind::Layer);
    return l;
}

void DropLayer(Layer* l) {   /* safe for a layer still in a manager */
    if (l->mgr) l->mgr->layers.erase(std::remove(l->mgr->layers.begin(), l->mgr->layers.end(), l), l->mgr->layers.end());
    Unregister(l);
    delete l;
}

static Obj* Get(Layer* l, uint64_t id) { return id >= NO_ID ? nullptr : l->Find((uint32_t)id); }
static int16_t Status(Obj* o) { return !o ? -1 : o->show ? 1 : 0; }

typedef std::vector<std::pair<double, double>> Pts;
static Pts Project(const Settings& s, const Obj& o) {
    Pts p;
    double x, y;
    if (o.pts.empty()) { LL2XY(s, o.lon, o.lat, x, y); p.push_back({x, y}); }
    for (auto& q : o.pts) { LL2XY(s, q.x, q.y, x, y); p.push_back({x, y}); }
    return p;
}
static double SegDist(std::pair<double, double> a, std::pair<double, double> b, double x, double y) {
    double dx = b.first - a.first, dy = b.second - a.second, len = dx * dx + dy * dy;
    double t = len > 0 ? std::max(0.0, std::min(1.0, ((x - a.first) * dx + (y - a.second) * dy) / len)) : 0;
    return std::hypot(a.first + t * dx - x, a.second + t * dy - y);
}
static bool AtPos(const Obj& o, const Pts& p, double x, double y) {
    for (auto& q : p)
        if (std::hypot(q.first - x, q.second - y) <= 5) return true;
    bool lines = o.type == 2 || o.type == 4 || o.type == 5 || o.type == 6 || o.type == 18;
    for (size_t i = 1; lines && i < p.size(); i++)
        if (SegDist(p[i - 1], p[i], x, y) <= 5) return true;
    if (o.type == 3 && p.size() >= 2)
        return x >= std::min(p[0].first, p[1].first) && x <= std::max(p[0].first, p[1].first) &&
               y >= std::min(p[0].second, p[1].second) && y <= std::max(p[0].second, p[1].second);
    bool in = false;
    if (o.type == 4)
        for (size_t i = 0, j = p.size() - 1; i < p.size(); j = i++)
            if ((p[i].second > y) != (p[j].second > y) &&
                x < (p[j].first - p[i].first) * (y - p[i].second) / (p[j].second - p[i].second) + p[i].first)
                in = !in;
    return in;
}
static bool InRect(const Pts& p, int32_t l, int32_t t, int32_t r, int32_t b) {
    for (auto& q : p)
        if (q.first >= std::min(l, r) && q.first <= std::max(l, r) && q.second >= std::min(t, b) && q.second <= std::max(t, b))
            return true;
    return false;
}
/* ids of shown objects (selectable ones when sel) of type ot (0 = all) that `hit` accepts; the layer must be in a chart */
template <class F> static bool Hits(Layer* l, int16_t ot, bool sel, const char* func, std::vector<uint32_t>& out, F hit) {
    out.clear();
    if (!l->chart()) { SetError(func, 4, "layer is not in a chart"); return false; }
    for (auto& o : l->objs)
        if (o->show && (!sel || o->selectable) && (ot == 0 || o->type == ot) && hit(*o, Project(l->chart()->settings, *o)))
            out.push_back(o->id);
    return true;
}
static void Select(Layer* l, uint32_t id) {
    if (Obj* o = l->Find(id)) {
        if (!Has(l->selected, id)) l->selected.push_back(id);
        o->selected = true;
    }
}
static void Unselect(Layer* l, uint32_t id) {
    Drop(l->selected, id);
    if (Obj* o = l->Find(id)) o->selected = false;
}
static void UnselectAll(Layer* l) {
    std::vector<uint32_t> ids = l->selected;
    for (uint32_t id : ids) Unselect(l, id);
}
static int16_t CopyIds(const std::vector<uint32_t>& v, uint32_t* ids, uint32_t count) {
    if (!ids) return 0;
    for (uint32_t i = 0; i < count && i < v.size(); i++) ids[i] = v[i];
    return 1;
}
static bool LabelMatch(const Obj& c, int32_t order, int32_t index) {
    auto it = c.values.find("index");
    int32_t idx = it == c.values.end() ? 0 : (int32_t)it->second;
    return c.type == 19 && (order == -1 || c.order == order) && (index == -1 || idx == index);
}
static std::string PeriodKey(uint32_t id) { return "period." + std::to_string(id); }

/* ---- exports ---- */
EncLayerH IEncLayer_Create(uint32_t id, int16_t f_show) { return MakeLayer(id, f_show, 9); }

void IEncLayer_Destroy(EncLayerH handle) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, );
    DropLayer(LAYER(handle));
}

uint64_t IEncLayer_ID(EncLayerH handle) { LOCK; CHECK_HANDLE(handle, Kind::Layer, NO_ID); return LAYER(handle)->id; }
int16_t IEncLayer_Type(EncLayerH handle) { LOCK; CHECK_HANDLE(handle, Kind::Layer, -1); return LAYER(handle)->type; }
int16_t IEncLayer_SetShow(EncLayerH handle, int16_t f_show) { LOCK; CHECK_HANDLE(handle, Kind::Layer, -1); LAYER(handle)->show = f_show != 0; return 1; }
int16_t IEncLayer_Show(EncLayerH handle) { LOCK; CHECK_HANDLE(handle, Kind::Layer, -1); return LAYER(handle)->show ? 1 : 0; }

int16_t IEncLayer_SetShowObject(EncLayerH handle, uint64_t id, int16_t f_show) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, -1);
    Obj* o = Get(LAYER(handle), id);
    if (o) o->show = f_show != 0;
    return Status(o);
}
int16_t IEncLayer_SetShowObjectWithOrder(EncLayerH handle, uint64_t id, int32_t, int16_t f_show) { return IEncLayer_SetShowObject(handle, id, f_show); }
int16_t IEncLayer_ShowObject(EncLayerH handle, uint64_t id) { LOCK; CHECK_HANDLE(handle, Kind::Layer, -1); return Status(Get(LAYER(handle), id)); }
int16_t IEncLayer_ShowObjectWithOrder(EncLayerH handle, uint64_t id, int32_t) { return IEncLayer_ShowObject(handle, id); }

int16_t IEncLayer_SetBrightness(EncLayerH handle, float bright) { LOCK; CHECK_HANDLE(handle, Kind::Layer, -1); LAYER(handle)->bright = bright; return 1; }
int16_t IEncLayer_SetLabelBrightness(EncLayerH handle, float bright) { LOCK; CHECK_HANDLE(handle, Kind::Layer, -1); LAYER(handle)->labelBright = bright; return 1; }
float IEncLayer_Brightness(EncLayerH handle) { LOCK; CHECK_HANDLE(handle, Kind::Layer, 0); return LAYER(handle)->bright; }
float IEncLayer_LabelBrightness(EncLayerH handle) { LOCK; CHECK_HANDLE(handle, Kind::Layer, 0); return LAYER(handle)->labelBright; }

uint32_t IEncLayer_AddObject(EncLayerH handle, EncObjH obj) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, NO_ID);
    if (!IsLive(obj, Kind::Obj)) { SetError(__func__, 2, "not an object made by a Make function"); return NO_ID; }
    Unregister(obj);
    return LAYER(handle)->Add(static_cast<Obj*>(obj));
}

int16_t IEncLayer_RemoveObject(EncLayerH handle, uint32_t id) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, -1);
    if (LAYER(handle)->Remove(id)) return 1;
    SetError(__func__, 3, "no object with id " + std::to_string(id));
    return 0;
}
int16_t IEncLayer_RemoveObjectWithOrder(EncLayerH handle, uint32_t id, int32_t) { return IEncLayer_RemoveObject(handle, id); }

int16_t IEncLayer_RemoveAllObject(EncLayerH handle) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, -1);
    Layer* l = LAYER(handle);
    l->objs.clear();
    l->selected.clear();
    l->found.clear();
    return 1;
}

int16_t IEncLayer_SetAlphaObject(EncLayerH handle, uint32_t id, float alpha) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, -1);
    Obj* o = Need(LAYER(handle), id, __func__);
    if (!o) return 0;
    o->alpha = alpha;
    return 1;
}
int16_t IEncLayer_SetBrightObject(EncLayerH handle, uint32_t id, float bright) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, -1);
    Obj* o = Need(LAYER(handle), id, __func__);
    if (!o) return 0;
    o->bright = bright;
    return 1;
}

uint32_t IEncLayer_ObjectCount(EncLayerH handle, int16_t ot) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, 0);
    uint32_t n = 0;
    for (auto& o : LAYER(handle)->objs)
        if (ot == 0 || o->type == ot) n++;
    return n;
}
int16_t IEncLayer_ObjectId(EncLayerH handle, uint32_t* ids, uint32_t count, int16_t ot) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, -1);
    std::vector<uint32_t> v;
    for (auto& o : LAYER(handle)->objs)
        if (ot == 0 || o->type == ot) v.push_back(o->id);
    return CopyIds(v, ids, count);
}

uint32_t IEncLayer_FindObject(EncLayerH handle, uint32_t id) { LOCK; CHECK_HANDLE(handle, Kind::Layer, 0); return LAYER(handle)->Find(id) ? 1 : 0; }

uint32_t IEncLayer_FindObjectByPos(EncLayerH handle, int32_t x, int32_t y, int16_t type) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, NO_ID);
    Layer* l = LAYER(handle);
    if (!Hits(l, type, false, __func__, l->found, [&](const Obj& o, const Pts& p) { return AtPos(o, p, x, y); })) return NO_ID;
    return l->found.empty() ? NO_ID : l->found[0];
}
uint32_t IEncLayer_FindObjectByRect(EncLayerH handle, int32_t left, int32_t top, int32_t right, int32_t bottom, int16_t type) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, 0);
    Layer* l = LAYER(handle);
    Hits(l, type, false, __func__, l->found, [&](const Obj&, const Pts& p) { return InRect(p, left, top, right, bottom); });
    return (uint32_t)l->found.size();
}
int16_t IEncLayer_FindObjectId(EncLayerH handle, uint32_t* ids, uint32_t count) { LOCK; CHECK_HANDLE(handle, Kind::Layer, -1); return CopyIds(LAYER(handle)->found, ids, count); }

uint32_t IEncLayer_TrackingObject(EncLayerH handle, int32_t x, int32_t y, int16_t type) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, NO_ID);
    std::vector<uint32_t> v;
    Hits(LAYER(handle), type, false, __func__, v, [&](const Obj& o, const Pts& p) { return AtPos(o, p, x, y); });
    return v.empty() ? NO_ID : v[0];
}

int16_t IEncLayer_SelectObjectById(EncLayerH handle, uint32_t id, int16_t fMulti) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, -1);
    Layer* l = LAYER(handle);
    if (!Need(l, id, __func__)) return 0;
    if (!fMulti) UnselectAll(l);
    Select(l, id);
    return 1;
}
uint32_t IEncLayer_SelectObjectByPos(EncLayerH handle, int32_t x, int32_t y, int16_t type, int16_t fMulti) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, NO_ID);
    Layer* l = LAYER(handle);
    std::vector<uint32_t> v;
    if (!Hits(l, type, true, __func__, v, [&](const Obj& o, const Pts& p) { return AtPos(o, p, x, y); })) return NO_ID;
    if (!fMulti) UnselectAll(l);
    if (v.empty()) return NO_ID;
    Select(l, v[0]);
    return v[0];
}
uint32_t IEncLayer_SelectObjectByRect(EncLayerH handle, int32_t left, int32_t top, int32_t right, int32_t bottom, int16_t type, int16_t fMulti) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, 0);
    Layer* l = LAYER(handle);
    std::vector<uint32_t> v;
    if (!Hits(l, type, true, __func__, v, [&](const Obj&, const Pts& p) { return InRect(p, left, top, right, bottom); })) return 0;
    if (!fMulti) UnselectAll(l);
    for (uint32_t id : v) Select(l, id);
    return (uint32_t)v.size();
}

/* id NO_ID (or 0, which the managed side passes for "all") clears the whole selection */
int16_t IEncLayer_SelectClear(EncLayerH handle, uint32_t id, int16_t fDelete) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, -1);
    Layer* l = LAYER(handle);
    std::vector<uint32_t> ids;
    if (id == NO_ID || id == 0) ids = l->selected;
    else if (Need(l, id, __func__)) ids.push_back(id);
    else return 0;
    for (uint32_t i : ids) {
        Unselect(l, i);
        if (fDelete) l->Remove(i);
    }
    return 1;
}
uint32_t IEncLayer_SelectObjectCount(EncLayerH handle) { LOCK; CHECK_HANDLE(handle, Kind::Layer, 0); return (uint32_t)LAYER(handle)->selected.size(); }
int16_t IEncLayer_SelectObjectId(EncLayerH handle, uint32_t* ids, uint32_t count) { LOCK; CHECK_HANDLE(handle, Kind::Layer, -1); return CopyIds(LAYER(handle)->selected, ids, count); }

/* ---- labels: child objects (type 19) of their owner; order / index -1 = all ---- */
int16_t IEncLayer_SetShowLabel(EncLayerH handle, uint32_t owner, int32_t order, int32_t index, int16_t fShow) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, -1);
    Obj* o = Need(LAYER(handle), owner, __func__);
    if (!o) return 0;
    int n = 0;
    for (auto& c : o->children)
        if (LabelMatch(*c, order, index)) { c->show = fShow != 0; n++; }
    return n ? 1 : 0;
}

uint32_t IEncLayer_AddLabel(EncLayerH handle, uint32_t owner, const char* label, int32_t index, int32_t order, int16_t type,
                            int16_t pos, int16_t tsz, uint32_t tcolor, const ColorInfo* oc, int16_t fShow) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, NO_ID);
    Layer* l = LAYER(handle);
    Obj* o = Need(l, owner, __func__);
    if (!o) return NO_ID;
    auto& ch = o->children;
    ch.erase(std::remove_if(ch.begin(), ch.end(), [&](const std::unique_ptr<Obj>& c) { return c->type == 19 && c->order == order && LabelMatch(*c, -1, index); }), ch.end());
    Obj* c = new Obj;
    c->id = NextFreeId(l);
    c->type = 19;
    c->owner = owner;
    c->text = Str(label);
    c->order = order;
    c->color = ColorOf(oc);
    c->show = fShow != 0;
    c->values = {{"index", index}, {"textType", type}, {"textPos", pos}, {"textSize", tsz}, {"textColor", tcolor}};
    ch.emplace_back(c);
    return c->id;
}

int16_t IEncLayer_RemoveLabel(EncLayerH handle, uint32_t owner, int32_t order, int32_t index) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, -1);
    Obj* o = Need(LAYER(handle), owner, __func__);
    if (!o) return 0;
    auto& ch = o->children;
    size_t n = ch.size();
    ch.erase(std::remove_if(ch.begin(), ch.end(), [&](const std::unique_ptr<Obj>& c) { return LabelMatch(*c, order, index); }), ch.end());
    return ch.size() < n ? 1 : 0;
}

/* ---- period (blink) objects: layer->values["period.<id>"] = due time, ["period.<id>.alpha"] = alpha ---- */
static int16_t AddPeriod(Layer* l, const uint32_t* ids, uint32_t count, uint32_t dueTime, float alpha, const char* func) {
    if (!ids || !count) { SetError(func, 2, "no ids"); return 0; }
    for (uint32_t i = 0; i < count; i++)
        if (!Need(l, ids[i], func)) return 0;
    for (uint32_t i = 0; i < count; i++) {
        l->values[PeriodKey(ids[i])] = dueTime;
        l->values[PeriodKey(ids[i]) + ".alpha"] = alpha;
    }
    return 1;
}
int16_t IEncLayer_AddPeriodObject(EncLayerH handle, uint32_t id, uint32_t dueTime, float alpha) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, -1);
    return AddPeriod(LAYER(handle), &id, 1, dueTime, alpha, __func__);
}
int16_t IEncLayer_AddPeriodObjects(EncLayerH handle, const uint32_t* ids, uint32_t count, uint32_t dueTime, float alpha) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, -1);
    return AddPeriod(LAYER(handle), ids, count, dueTime, alpha, __func__);
}
int16_t IEncLayer_RemovePeriodObject(EncLayerH handle, uint32_t id) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, -1);
    Layer* l = LAYER(handle);
    if (!l->values.erase(PeriodKey(id))) { SetError(__func__, 3, "no period object with id " + std::to_string(id)); return 0; }
    l->values.erase(PeriodKey(id) + ".alpha");
    return 1;
}
int16_t IEncLayer_RemoveAllPeriodObject(EncLayerH handle) {
    LOCK;
    CHECK_HANDLE(handle, Kind::Layer, -1);
    auto& v = LAYER(handle)->values;
    for (auto it = v.begin(); it != v.end();) it = it->first.rfind("period.", 0) == 0 ? v.erase(it) : std::next(it);
    return 1;
}
