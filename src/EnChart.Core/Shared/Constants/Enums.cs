namespace EnChart.Core.Shared.Constants;

/// <summary>
/// ENC object type definitions.
/// </summary>
public enum EnObjDefines : ulong
{
    NoneObj = 0xFFFFFFFF,
}
