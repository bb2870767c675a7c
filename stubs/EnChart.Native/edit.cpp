/* Part of the plain stand-in for the maker's native chart engine EnChart.Native: IEncLayerEdit_, the object editor of a layer. */
#include "stand_in.h"

namespace {

struct Editor {
    bool isNew = false;
    std::unique_ptr<Obj> obj;     /* the object being drawn (new) */
    uint32_t id = NO_ID;          /* the id given (new) or the edited object's id */
    std::vector<PointD> pts;      /* the points being edited, lon/lat */
    bool hasColor = false;        /* BeginEdit's colour, if given */
    ColorInfo color{};
    int picked = -1;              /* the picked vertex */
    bool rubber = false;          /* new object: the last point follows the pointer */
};

Editor* Ed(Layer* l) { return static_cast<Editor*>(l->editor.get()); }

/* pixel -> lon/lat through the layer's chart; false (and an error) if the layer is in no chart */
bool ToLL(Layer* l, int32_t x, int32_t y, PointD& p, const char* func) {
    Chart* c = l->chart();
    if (!c) { SetError(func, 4, "the layer is not in a chart"); return false; }
    XY2LL(c->settings, x, y, p.x, p.y);
    return true;
}

/* the vertex nearest to (x, y) within 8 px, or -1 */
int Nearest(Layer* l, const Editor& e, int32_t x, int32_t y) {
    Chart* c = l->chart();
    if (!c) return -1;
    int best = -1;
    double bestD = 8.0 * 8.0;
    for (size_t i = 0; i < e.pts.size(); ++i) {
        double px, py;
        LL2XY(c->settings, e.pts[i].x, e.pts[i].y, px, py);
        double d = (px - x) * (px - x) + (py - y) * (py - y);
        if (d <= bestD) { bestD = d; best = (int)i; }
    }
    return best;
}

int16_t StartNew(Layer* l, int32_t x, int32_t y, Obj* o, const char* func) {
    std::unique_ptr<Obj> owned(o);
    PointD p;
    if (!ToLL(l, x, y, p, func)) return 0;
    auto e = std::make_shared<Editor>();
    e->isNew = true;
    e->id = o->id;
    e->pts = {p};
    e->obj = std::move(owned);
    l->editor = e;
    return 1;
}

} // namespace

int16_t IEncLayerEdit_BeginNew(EncLayerH layer, int32_t x, int32_t y, int16_t type, const ColorInfo* oc, uint32_t id) {
    LOCK;
    CHECK_HANDLE(layer, Kind::Layer, -1);
    Obj* o = new Obj;
    o->type = type;
    o->id = id;
    o->color = ColorOf(oc);
    return StartNew(LAYER(layer), x, y, o, __func__);
}

int16_t IEncLayerEdit_BeginNewText(EncLayerH layer, int32_t x, int32_t y, const char* text, const ColorInfo* oc, uint32_t id, int16_t textType, int16_t textPos, int16_t textSize, uint32_t textColor) {
    LOCK;
    CHECK_HANDLE(layer, Kind::Layer, -1);
    Obj* o = new Obj;
    o->type = 15;
    o->id = id;
    o->color = ColorOf(oc);
    o->text = Str(text);
    o->values["TextType"] = textType;
    o->values["TextPos"] = textPos;
    o->values["TextSize"] = textSize;
    o->values["TextColor"] = textColor;
    if (!StartNew(LAYER(layer), x, y, o, __func__)) return 0;
    Ed(LAYER(layer))->picked = 0;  /* a text has one point: Move moves it */
    return 1;
}

int16_t IEncLayerEdit_BeginEdit(EncLayerH layer, uint32_t id, int32_t x, int32_t y, const ColorInfo* oc) {
    LOCK;
    CHECK_HANDLE(layer, Kind::Layer, -1);
    Layer* l = LAYER(layer);
    Obj* o = l->Find(id);
    if (!o) { SetError(__func__, 3, "no object with id " + std::to_string(id)); return 0; }
    if (!l->chart()) { SetError(__func__, 4, "the layer is not in a chart"); return 0; }
    auto e = std::make_shared<Editor>();
    e->id = id;
    e->pts = o->pts;
    e->hasColor = oc != nullptr;
    e->color = ColorOf(oc);
    e->picked = Nearest(l, *e, x, y);
    l->editor = e;
    return 1;
}

int16_t IEncLayerEdit_Select(EncLayerH layer, int32_t x, int32_t y) {
    LOCK;
    CHECK_HANDLE(layer, Kind::Layer, -1);
    Editor* e = Ed(LAYER(layer));
    if (!e) return 0;
    e->picked = Nearest(LAYER(layer), *e, x, y);
    return e->picked >= 0 ? 1 : 0;
}

int16_t IEncLayerEdit_Move(EncLayerH layer, int32_t x, int32_t y) {
    LOCK;
    CHECK_HANDLE(layer, Kind::Layer, -1);
    Editor* e = Ed(LAYER(layer));
    if (!e) return 0;
    PointD p;
    if (!ToLL(LAYER(layer), x, y, p, __func__)) return 0;
    if (e->picked >= 0 && e->picked < (int)e->pts.size()) {
        e->pts[e->picked] = p;
    } else if (e->isNew) {
        if (e->rubber) e->pts.back() = p;
        else { e->pts.push_back(p); e->rubber = true; }
    } else {
        return 0;
    }
    return 1;
}

int16_t IEncLayerEdit_AddPoint(EncLayerH layer, int32_t x, int32_t y) {
    LOCK;
    CHECK_HANDLE(layer, Kind::Layer, -1);
    Editor* e = Ed(LAYER(layer));
    if (!e) return 0;
    PointD p;
    if (!ToLL(LAYER(layer), x, y, p, __func__)) return 0;
    if (e->rubber) { e->pts.back() = p; e->rubber = false; }  /* the rubber point becomes this one */
    else e->pts.push_back(p);
    e->picked = -1;
    return 1;
}

int16_t IEncLayerEdit_InsertPoint(EncLayerH layer, int32_t x, int32_t y) {
    LOCK;
    CHECK_HANDLE(layer, Kind::Layer, -1);
    Editor* e = Ed(LAYER(layer));
    if (!e) return 0;
    if (e->picked < 0 || e->picked >= (int)e->pts.size()) { SetError(__func__, 2, "no vertex picked"); return 0; }
    PointD p;
    if (!ToLL(LAYER(layer), x, y, p, __func__)) return 0;
    e->pts.insert(e->pts.begin() + e->picked + 1, p);
    e->picked += 1;
    return 1;
}

int16_t IEncLayerEdit_RemovePoint(EncLayerH layer) {
    LOCK;
    CHECK_HANDLE(layer, Kind::Layer, -1);
    Editor* e = Ed(LAYER(layer));
    if (!e || e->pts.empty()) return 0;
    int i = (e->picked >= 0 && e->picked < (int)e->pts.size()) ? e->picked : (int)e->pts.size() - 1;
    if (i == (int)e->pts.size() - 1) e->rubber = false;
    e->pts.erase(e->pts.begin() + i);
    e->picked = -1;
    return 1;
}

int16_t IEncLayerEdit_Remove(EncLayerH layer) {
    LOCK;
    CHECK_HANDLE(layer, Kind::Layer, -1);
    Layer* l = LAYER(layer);
    Editor* e = Ed(l);
    if (!e) return 0;
    if (!e->isNew) l->Remove(e->id);  /* an edited object is removed from the layer; a new one is dropped */
    l->editor.reset();
    return 1;
}

uint32_t IEncLayerEdit_End(EncLayerH layer) {
    LOCK;
    CHECK_HANDLE(layer, Kind::Layer, NO_ID);
    Layer* l = LAYER(layer);
    Editor* e = Ed(l);
    if (!e) { SetError(__func__, 2, "nothing is being edited"); return NO_ID; }
    uint32_t id = NO_ID;
    if (e->isNew) {
        Obj* o = e->obj.release();
        o->pts = e->pts;
        if (!o->pts.empty()) { o->lon = o->pts[0].x; o->lat = o->pts[0].y; }
        id = l->Add(o);
    } else if (Obj* o = l->Find(e->id)) {
        o->pts = e->pts;
        if (e->hasColor) o->color = e->color;
        id = e->id;
    } else {
        SetError(__func__, 3, "the edited object is gone");
    }
    l->editor.reset();
    return id;
}
