/*
 * Plain value holding an object's ID, ObjType and longitude/latitude position.
 */
namespace EnChart.Core.Shared.Constants
{
    public struct ObjectInfo
    {
        public int ID { get; set; }

        public ObjType Type { get; set; }

        public double Longitude { get; set; }

        public double Latitude { get; set; }
    }
}
