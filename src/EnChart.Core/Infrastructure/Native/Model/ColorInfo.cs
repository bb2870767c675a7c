using System.Runtime.InteropServices;

namespace EnChart.Core.Infrastructure.Native.Model;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct ColorInfo
{
    public uint flags;   // 0:normal 1:Line 2:Fill 3:Line+Fill 100:Paint Color 101:Text 103:Background 120:Highlight1 121:Highlight2 140:Sounding
    public uint lcolor;  // Line Color
    public float lwidth; // Line Width
    public uint fcolor;  // Fill Color
}
