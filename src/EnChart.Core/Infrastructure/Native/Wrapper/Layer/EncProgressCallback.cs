namespace EnChart.Core.Infrastructure.Native.Wrapper.Layer;

/// <summary>
/// Progress callback for layer operations.
/// </summary>
public delegate void EncProgressCallback(string msg, short progress, short state);
