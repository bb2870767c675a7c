/*
 * Declares a disposable layer manager. Layers are added, removed and looked up by uint id, by
 * IChartLayer or by native LayerHandle. It also covers selection styling, image, symbol and
 * pattern resources, and rendering at a given width and height.
 */
using EnChart.Core.Infrastructure.Native;
using EnChart.Core.Infrastructure.Native.Handle.Layer;

namespace EnChart.Core.Domain.Interfaces;

public interface IEncLayerMgr : IDisposable
{
    // Layer management
    LayerHandle AddLayerById(uint id, bool isShow = true, short type = 0);
    void AddLayer(IChartLayer layer);
    void AddLayer(LayerHandle handle);
    void RemoveLayer(uint id);
    void RemoveLayer(IChartLayer layer);
    void RemoveLayer(LayerHandle handle);
    LayerHandle FindLayer(uint id);

    // Selection
    void SetSelectColor(uint color, float width = 1.0f);
    void SelectAllClear(bool delete = false);

    // Resource management
    void SetImageFolder(string folder);
    string GetImageFolder();
    bool LoadSymbol(string symbolFile);
    void AddLinePattern(float[] intervals);
    void AddFillPattern(string fileName);

    // Rendering
    void Render(int width, int height);
}
