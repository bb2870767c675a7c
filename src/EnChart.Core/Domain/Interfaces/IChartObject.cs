/*
 * Declares the shared contract for every chart object: show and select flags, visibility and
 * rotation inheritance settings, a read-only ID, draw order, a view-scale range and display group,
 * plus paint and owner setters. The attributes make System.Text.Json treat IChartObject as
 * polymorphic, so a collection typed as IChartObject serializes each element with its concrete
 * class recorded.
 */
using System.Text.Json.Serialization;
using EnChart.Core.Domain.Entities.Objects.BaseObject;
using EnChart.Core.Domain.Entities.Objects.Bearing;
using EnChart.Core.Domain.Entities.Objects.Offset;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Shared.Constants;

namespace EnChart.Core.Domain.Interfaces;

// Each derived object is written with a "type" property holding its discriminator and read back by
// matching that string, so renaming a string breaks JSON saved earlier. EncRingSector is stored as
// "sector2". Under default settings, serializing a derived class missing from this list through
// the interface fails.
[JsonPolymorphic(TypeDiscriminatorPropertyName = "type")]
// Base types
[JsonDerivedType(typeof(EncPoint), "point")]
[JsonDerivedType(typeof(EncLine), "line")]
[JsonDerivedType(typeof(EncCircle), "circle")]
[JsonDerivedType(typeof(EncRectangle), "rectangle")]
[JsonDerivedType(typeof(EncEllipse), "ellipse")]
[JsonDerivedType(typeof(EncArc), "arc")]
[JsonDerivedType(typeof(EncSector), "sector")]
[JsonDerivedType(typeof(EncRingSector), "sector2")]
[JsonDerivedType(typeof(EncDonut), "donut")]
[JsonDerivedType(typeof(EncText), "text")]
[JsonDerivedType(typeof(EncPolygon), "polygon")]
[JsonDerivedType(typeof(EncPolyline), "polyline")]
[JsonDerivedType(typeof(EncLabel), "label")]
[JsonDerivedType(typeof(EncCurve), "curve")]
[JsonDerivedType(typeof(EncImage), "image")]
[JsonDerivedType(typeof(EncOwnship), "ownship")]
[JsonDerivedType(typeof(EncSymbol), "symbol")]
[JsonDerivedType(typeof(EncTrack), "track")]
[JsonDerivedType(typeof(EncStream), "stream")]
[JsonDerivedType(typeof(EncPath), "path")]
[JsonDerivedType(typeof(EncPairingLine), "pairingLine")]
[JsonDerivedType(typeof(EncImageStreamRect), "imageStreamRect")]
// Bearing types
[JsonDerivedType(typeof(EncBearingSector), "bearingSector")]
[JsonDerivedType(typeof(EncBearingEllipse), "bearingEllipse")]
[JsonDerivedType(typeof(EncBearingDonut), "bearingDonut")]
[JsonDerivedType(typeof(EncBearingArc), "bearingArc")]
[JsonDerivedType(typeof(EncBearingRectangle), "bearingRectangle")]
[JsonDerivedType(typeof(EncBearingText), "bearingText")]
[JsonDerivedType(typeof(EncBearingImage), "bearingImage")]
[JsonDerivedType(typeof(EncBearingPoint), "bearingPoint")]
[JsonDerivedType(typeof(EncBearingLine), "bearingLine")]
[JsonDerivedType(typeof(EncBearingPolygon), "bearingPolygon")]
[JsonDerivedType(typeof(EncBearingPolyline), "bearingPolyline")]
[JsonDerivedType(typeof(EncBearingSymbol), "bearingSymbol")]
[JsonDerivedType(typeof(EncBearingTrack), "bearingTrack")]
// Offset types
[JsonDerivedType(typeof(EncOffsetLine), "offsetLine")]
[JsonDerivedType(typeof(EncOffsetText), "offsetText")]
public interface IChartObject
{
    // Properties
    bool IsShow { get; set; }
    bool IsSelect { get; set; }
    bool IsVisibilityInherit { get; set; }
    RotationInheritMode RotationInherit { get; set; }
    // ID has no setter here, so code that holds only the interface can read it but not change it.
    uint ID { get; }
    int Order { get; set; }
    double MinViewScale { get; set; }
    double MaxViewScale { get; set; }
    byte DisplayGroup { get; set; }

    // Methods
    bool SetPaint(EncPaint paint);
    bool SetOwner(IChartObject owner);
    // The owner can be given either as an object or by its uint ID, and both overloads report the
    // outcome as a bool.
    bool SetOwner(uint id);
}
