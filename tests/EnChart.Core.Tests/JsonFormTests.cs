/*
 * Checks the JSON form of chart data with System.Text.Json: a polymorphic chart object inside
 * AddObject, the inputs ColorJsonConverter accepts and the form it writes, and the mapping between
 * the string-based EncPaint and the native ColorInfo with its flag bits. Each test serialises or
 * builds a value and reads it back, so a failure points at one direction of a conversion.
 */
using System.Drawing;
using System.Text.Json;
using EnChart.Core.Application.Commands.Layer.Object;
using EnChart.Core.Domain.Entities.Objects.BaseObject;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Infrastructure.Native.Model;
using EnChart.Core.Shared.Constants;
using EnChart.Core.Shared.Converters;
using Xunit;

namespace EnChart.Core.Tests;

public class JsonFormTests
{
    [Fact]
    public void AddObject_with_a_circle_reads_back_through_the_type_discriminator()
    {
        var cmd = new AddObject
        {
            LayerId = 7,
            ObjectData = new EncCircle(new LatLng(35.5, 129.25), 2, UnitType.NM) { ID = 42, Paint = new EncPaint { LineColor = "#FF112233" } },
        };

        var json = JsonSerializer.Serialize(cmd);
        using (var doc = JsonDocument.Parse(json))
        {
            // Property names come out camel-cased, and the object is tagged type "circle", which
            // is what lets Deserialize rebuild an EncCircle instead of a base type.
            var data = doc.RootElement.GetProperty("objectData");
            Assert.Equal("circle", data.GetProperty("type").GetString());
            Assert.Equal(129.25, data.GetProperty("center").GetProperty("lon").GetDouble());
            Assert.Equal("#FF112233", data.GetProperty("paint").GetProperty("lineColor").GetString());
        }

        var back = JsonSerializer.Deserialize<AddObject>(json)!;
        var circle = Assert.IsType<EncCircle>(back.ObjectData);
        Assert.Equal(7u, back.LayerId);
        Assert.Equal(42u, circle.ID);
        Assert.Equal(new LatLng(35.5, 129.25), circle.Center);
        Assert.Equal(UnitType.NM, circle.Unit);
        // The hex string "#FF112233" becomes the packed ARGB value 0xFF112233 once the paint is
        // cast to ColorInfo.
        Assert.Equal(0xFF112233u, ((ColorInfo)circle.Paint).lcolor);
    }

    [Fact]
    public void ColorJsonConverter_reads_numbers_hex_and_names_and_writes_argb_numbers()
    {
        var options = new JsonSerializerOptions { Converters = { new ColorJsonConverter() } };

        // A bare number is read as packed ARGB: 2148540464 = 0x80102030, alpha 0x80 followed by R,
        // G and B.
        Assert.Equal(Color.FromArgb(0x80, 0x10, 0x20, 0x30).ToArgb(), JsonSerializer.Deserialize<Color>("2148540464", options).ToArgb());
        // Six hex digits get full alpha; eight digits put alpha first.
        Assert.Equal(Color.FromArgb(255, 0x12, 0x34, 0x56).ToArgb(), JsonSerializer.Deserialize<Color>("\"#123456\"", options).ToArgb());
        Assert.Equal(Color.FromArgb(0x7F, 0x12, 0x34, 0x56).ToArgb(), JsonSerializer.Deserialize<Color>("\"#7F123456\"", options).ToArgb());
        Assert.Equal(Color.Red.ToArgb(), JsonSerializer.Deserialize<Color>("\"Red\"", options).ToArgb());
        // A hex string of unusable length yields black instead of an error.
        Assert.Equal(Color.Black.ToArgb(), JsonSerializer.Deserialize<Color>("\"#12\"", options).ToArgb());
        // Written as the unsigned ARGB number: 0xFF00FF00 = 4278255360.
        Assert.Equal("4278255360", JsonSerializer.Serialize(Color.FromArgb(255, 0, 255, 0), options));
    }

    [Fact]
    public void EncPaint_maps_onto_ColorInfo_and_back()
    {
        // Only a line colour is set, so only the stroke flag is on, and "#FF0000" without alpha
        // gains 0xFF.
        var stroke = new EncPaint { LineColor = "#FF0000", LineWidth = 2.5f }.Build();
        Assert.Equal(ColorFlagsConstants.STROKE_FLAG, stroke.flags);
        Assert.Equal(0xFFFF0000u, stroke.lcolor);
        Assert.Equal(2.5f, stroke.lwidth);

        // Make uses one colour for both stroke and fill and keeps its alpha of 0x40.
        var both = (ColorInfo)EncPaint.Make(Color.FromArgb(0x40, 1, 2, 3));
        Assert.Equal(ColorFlagsConstants.STROKE_FLAG | ColorFlagsConstants.FILL_FLAG, both.flags);
        Assert.Equal(0x40010203u, both.fcolor);

        // A fill-only ColorInfo reads back with IsStroke false, and building from a rebuilt paint
        // equals building the first one, so the mapping round-trips.
        var back = new EncPaint(new ColorInfo { flags = ColorFlagsConstants.FILL_FLAG, lcolor = 0xFF000001, lwidth = 3, fcolor = 0x80FFFFFF });
        Assert.False(back.IsStroke);
        Assert.True(back.IsFill);
        Assert.Equal("#80FFFFFF", back.FillColor);
        Assert.Equal(back.Build(), new EncPaint(back.Build()).Build());
    }
}
