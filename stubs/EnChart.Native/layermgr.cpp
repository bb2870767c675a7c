// Part of the plain stand-in for the maker's native chart engine EnChart.Native: IEncLayerMgr_ exports.
#include "stand_in.h"
#include <algorithm>
#include <filesystem>
#include <fstream>
#include <set>

namespace {
std::set<LayerMgr*> owned;   /* made by IEncLayerMgr_Create */
LayerMgr* M(void* h) { return static_cast<LayerMgr*>(h); }

Layer* Find(LayerMgr* m, uint32_t id) {
    for (Layer* l : m->layers)
        if (l->id == id) return l;
    return nullptr;
}

int16_t Append(LayerMgr* m, Layer* l, const char* func) {
    if (l->mgr) { SetError(func, 2, "layer " + std::to_string(l->id) + " is already in a layer manager"); return 0; }
    if (Find(m, l->id)) { SetError(func, 2, "a layer with id " + std::to_string(l->id) + " is already there"); return 0; }
    l->mgr = m;
    m->layers.push_back(l);
    return 1;
}

}

extern "C" {
ENC_API EncLayerMgrH IEncLayerMgr_Create(EnChartH chart) {
    LOCK;
    CHECK_HANDLE(chart, Kind::Chart, nullptr);
    LayerMgr* m = new LayerMgr();
    m->chart = static_cast<Chart*>(chart);
    owned.insert(m);
    Register(m, Kind::LayerMgr);
    return m;
}

ENC_API void IEncLayerMgr_Destroy(EncLayerMgrH handle) {
    LOCK;
    CHECK_HANDLE(handle, Kind::LayerMgr, );
    LayerMgr* m = M(handle);
    if (!owned.erase(m)) return;   /* a chart's own manager is not the caller's */
    for (Layer* l : m->layers) { Unregister(l); delete l; }
    Unregister(m);
    delete m;
}

ENC_API EncLayerH IEncLayerMgr_AddLayerById(EncLayerMgrH handle, uint32_t id, int16_t f_show, int16_t type) {
    LOCK;
    CHECK_HANDLE(handle, Kind::LayerMgr, nullptr);
    LayerMgr* m = M(handle);
    if (Find(m, id)) { SetError(__func__, 2, "a layer with id " + std::to_string(id) + " is already there"); return nullptr; }
    Layer* l = new Layer();
    l->id = id;
    l->show = f_show != 0;
    l->type = type;
    Register(l, Kind::Layer);
    Append(m, l, __func__);
    return l;
}

ENC_API int16_t IEncLayerMgr_AddLayer(EncLayerMgrH handle, EncLayerH layer) {
    LOCK;
    CHECK_HANDLE(handle, Kind::LayerMgr, -1);
    CHECK_HANDLE(layer, Kind::Layer, -1);
    return Append(M(handle), LAYER(layer), __func__);
}

ENC_API int16_t IEncLayerMgr_RemoveLayer(EncLayerMgrH handle, uint32_t id) {
    LOCK;
    CHECK_HANDLE(handle, Kind::LayerMgr, -1);
    Layer* l = Find(M(handle), id);
    if (!l) { SetError(__func__, 3, "layer not found"); return 0; }
    DropLayer(l);
    return 1;
}

ENC_API int16_t IEncLayerMgr_RemoveLayerByHandle(EncLayerMgrH handle, EncLayerH layer) {
    LOCK;
    CHECK_HANDLE(handle, Kind::LayerMgr, -1);
    CHECK_HANDLE(layer, Kind::Layer, -1);
    if (LAYER(layer)->mgr != M(handle)) { SetError(__func__, 3, "layer not in this layer manager"); return 0; }
    DropLayer(LAYER(layer));
    return 1;
}

ENC_API EncLayerH IEncLayerMgr_FindLayer(EncLayerMgrH handle, uint32_t id) {
    LOCK;
    CHECK_HANDLE(handle, Kind::LayerMgr, nullptr);
    Layer* l = Find(M(handle), id);
    if (!l) SetError(__func__, 3, "layer not found");
    return l;
}

ENC_API int16_t IEncLayerMgr_SetSelectColor(EncLayerMgrH handle, uint32_t lcolor, float lwidth) {
    LOCK;
    CHECK_HANDLE(handle, Kind::LayerMgr, -1);
    M(handle)->selectColor.lcolor = lcolor;
    M(handle)->selectColor.lwidth = lwidth;
    return 1;
}

ENC_API int16_t IEncLayerMgr_SelectAllClear(EncLayerMgrH handle, int16_t f_delete) {
    LOCK;
    CHECK_HANDLE(handle, Kind::LayerMgr, -1);
    for (Layer* l : M(handle)->layers) {
        std::vector<uint32_t> ids = l->selected;
        for (uint32_t id : ids) {
            if (f_delete) l->Remove(id);
            else if (Obj* o = l->Find(id)) o->selected = false;
        }
        l->selected.clear();
    }
    return 1;
}

ENC_API int16_t IEncLayerMgr_SetImageFolder(EncLayerMgrH handle, const char* folder) {
    LOCK;
    CHECK_HANDLE(handle, Kind::LayerMgr, -1);
    std::string path = Str(folder);
    std::error_code ec;
    if (!std::filesystem::is_directory(path, ec)) { SetError(__func__, 2, "no folder '" + path + "'"); return 0; }
    M(handle)->imageFolder = path;
    return 1;
}

ENC_API const char* IEncLayerMgr_ImageFolder(EncLayerMgrH handle) {
    LOCK;
    CHECK_HANDLE(handle, Kind::LayerMgr, nullptr);
    return M(handle)->imageFolder.c_str();
}

ENC_API int16_t IEncLayerMgr_LoadSymbol(EncLayerMgrH handle, const char* sfile) {
    LOCK;
    CHECK_HANDLE(handle, Kind::LayerMgr, -1);
    std::string path = Str(sfile);
    if (!Readable(path)) { SetError(__func__, 2, "cannot read the symbol file '" + path + "'"); return 0; }
    M(handle)->symbols.push_back(path);
    return 1;
}

ENC_API int16_t IEncLayerMgr_AddLinePattern(EncLayerMgrH handle, const float* interval, int16_t count) {
    LOCK;
    CHECK_HANDLE(handle, Kind::LayerMgr, -1);
    if (!interval || count < 1) { SetError(__func__, 2, "no intervals"); return 0; }
    M(handle)->linePatterns.emplace_back(interval, interval + count);
    return 1;
}

ENC_API int16_t IEncLayerMgr_AddFillPattern(EncLayerMgrH handle, const char* fname) {
    LOCK;
    CHECK_HANDLE(handle, Kind::LayerMgr, -1);
    std::string path = Str(fname);
    if (!Readable(path)) { SetError(__func__, 2, "cannot read the fill pattern file '" + path + "'"); return 0; }
    M(handle)->fillPatterns.push_back(path);
    return 1;
}

ENC_API int16_t IEncLayerMgr_Render(EncLayerMgrH handle, int32_t width, int32_t height) {
    Chart* c;
    {
        LOCK;
        CHECK_HANDLE(handle, Kind::LayerMgr, -1);
        c = M(handle)->chart;
        if (!IsLive(c, Kind::Chart)) { SetError(__func__, 2, "the layer manager's chart is gone"); return 0; }
    }
    return IEnChart_Render(c, width, height);
}
}
