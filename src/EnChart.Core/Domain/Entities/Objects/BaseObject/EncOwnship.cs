using System.Text;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Infrastructure.Native.Handle.Layer;
using EnChart.Core.Infrastructure.Native.Wrapper.Layer;
using EnChart.Core.Shared.Constants;
using System.Text.Json.Serialization;


namespace EnChart.Core.Domain.Entities.Objects.BaseObject
{
/// <summary>
/// Represents a ship figure on the electronic navigation chart.
/// </summary>
    public record EncOwnship : EncObject
    {
        /// <summary>
        /// Never null: both position-taking constructors replace a null symbol with an empty
        /// string.
        /// </summary>
        private string _symbol = string.Empty;
        /// <summary>
        /// Get or set the name of symbol to display and symbol file/pattern to use.
        /// </summary>
        [JsonPropertyName("symbolName")]
        public string Symbol { get => _symbol; set => _symbol = value; }


        /// <summary>
        /// With no position given, the ownship starts at the configured default coordinates.
        /// </summary>
        private LatLng _position = new LatLng(CoordinateConstants.DEFAULT_LATITUDE, CoordinateConstants.DEFAULT_LONGITUDE);
        /// <summary>
        /// Get or set the position of this object. It is a pair of Latitude, Longitude.
        /// </summary>
        [JsonPropertyName("position")]
        public LatLng Position { get => _position; set => _position = value; }

        /// <summary>
        /// Auto size lets the native side pick the symbol size unless one is set.
        /// </summary>
        private PixelSize _size = PixelSize.Auto;
        /// <summary>
        /// Get or set the size of the ownship.
        /// </summary>
        [JsonPropertyName("size")]
        public PixelSize Size { get => _size; set => _size = value; }

        private float _speed;
        /// <summary>
        /// Get or set the speed of this ownship.
        /// </summary>
        [JsonPropertyName("speed")]
        public float Speed { get => _speed; set => _speed = value; }


        private float _course;
        /// <summary>
        /// Get or set the course of this ownship.
        /// </summary>
        [JsonPropertyName("course")]
        public float Course { get => _course; set => _course = value; }

        private float _heading;
        /// <summary>
        /// Get or set the heading of this ownship.
        /// </summary>
        [JsonPropertyName("heading")]
        public float Heading { get => _heading; set => _heading = value; }

        private bool _rotateWithHead;
        /// <summary>
        /// Get or set value that indicate whether the ownship will be rotated with heading.
        /// </summary>
        [JsonPropertyName("rothead")]
        public bool RotateWithHead { get => _rotateWithHead; set => _rotateWithHead = value; }

        /// <summary>
        /// Initialize instance of EncOwnship with no parameter.
        /// </summary>
        public EncOwnship()
        {
            Symbol = string.Empty;
        }

        /// <summary>
        /// Initialize new instance of EncOwnship with position and symbol.
        /// </summary>
        /// <param name="position">
        /// Position of this ownship.(WGS84 based)
        /// </param>
        /// <param name="symbol">
        /// Name of symbol to display.
        /// </param>
        public EncOwnship(LatLng position, string symbol = "")
        {
            this.Position = position;
            this.Symbol = symbol ?? string.Empty;

        }

        /// <summary>
        /// Initialize a new instance of EncOwnship with specified...
        /// </summary>
        /// <param name="lon">
        /// Parameter that specifies the position of this ownship.(WGS84 based)
        /// </param>
        /// <param name="lat">
        /// Parameter that specifies the position of this ownship.(WGS84 based)
        /// </param>
        /// <param name="symbol">
        /// Specified name of symbol to display.
        /// </param>
        public EncOwnship(double lon, double lat, string symbol = "")
        {
            // Parameters arrive as (lon, lat), but LatLng takes (lat, lon), so the order is
            // swapped here.
            this.Position = new LatLng(lat, lon);
            this.Symbol = symbol ?? string.Empty;
        }


        /// <summary>
        /// Build this object at layer.
        /// </summary>
        /// <param name="layer">
        /// <see cref="EncLayer"/> instance to append this object.
        /// </param>
        /// <param name="outObj">
        /// Pointer to native object
        /// </param>
        /// <returns>
        /// <see cref="bool"/>
        /// </returns>
        protected override bool BuildInternal(Domain.Interfaces.IChartLayer layer, out nint outObj)
        {
            outObj = IntPtr.Zero;
            // The layer must be an EncLayer, or the cast throws.
            LayerHandle handle = ((EncLayer)layer).GetNativeHandle();
            if (handle == null || handle.IsInvalid)
                return false;

            // Longitude goes before latitude here, as the native call expects.
            outObj = NativeEncLayerObj.MakeOwnship(handle, this.Symbol,
                this.Position.Lon, this.Position.Lat, this.Speed, this.Course, this.Heading,
                this.Size.Width, this.Size.Height, this.ID, this.IsShow, this.IsSelect);

            // Rotation can only be applied to an object that was actually created, so SetRotate is
            // skipped when MakeOwnship returns zero.
            if (outObj != IntPtr.Zero)
            {
                NativeEncLayerObj.SetRotate(outObj, RotateWithHead);
            }

            return outObj != IntPtr.Zero;
        }


        /// <summary>
        /// Produces "EncOwnship { &lt;base members&gt;, Symbol = ..., ... }". The space before the
        /// closing brace appears only when PrintMembers reports output.
        /// </summary>
        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("EncOwnship");
            stringBuilder.Append(" { ");
            if (PrintMembers(stringBuilder))
            {
                stringBuilder.Append(' ');
            }
            stringBuilder.Append('}');
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Always returns true, so ToString always adds the space before "}".
        /// </summary>
        protected override bool PrintMembers(StringBuilder builder)
        {
            if (base.PrintMembers(builder))
            {
                builder.Append(", ");
            }
            builder.Append("Symbol = ");
            builder.Append(Symbol);
            builder.Append(", Position = ");
            builder.Append(Position.ToString());
            builder.Append(", Size = ");
            builder.Append(Size.ToString());
            builder.Append(", Speed = ");
            builder.Append(Speed.ToString());
            builder.Append(", Course = ");
            builder.Append(Course.ToString());
            builder.Append(", Heading = ");
            builder.Append(Heading.ToString());
            builder.Append(", RotateWithHead = ");
            builder.Append(RotateWithHead.ToString());
            return true;
        }

        /// <summary>
        /// Hashes every field that Equals compares, chained by multiply-and-add on top of the base
        /// hash. Equal ownships therefore hash equally. A new field must be added here, in Equals,
        /// in PrintMembers and in the copy constructor together.
        /// </summary>
        public override int GetHashCode()
        {
            return ((((((base.GetHashCode() * -1521134295 + EqualityComparer<string>.Default.GetHashCode(_symbol)) * -1521134295 + EqualityComparer<LatLng>.Default.GetHashCode(_position)) * -1521134295 + EqualityComparer<PixelSize>.Default.GetHashCode(_size)) * -1521134295 + EqualityComparer<float>.Default.GetHashCode(_speed)) * -1521134295 + EqualityComparer<float>.Default.GetHashCode(_course)) * -1521134295 + EqualityComparer<float>.Default.GetHashCode(_heading)) * -1521134295 + EqualityComparer<bool>.Default.GetHashCode(_rotateWithHead);
        }

        /// <summary>
        /// Compares the base state first, then all seven ownship fields. Speed, course and heading
        /// compare as exact float values.
        /// </summary>
        public virtual bool Equals(EncOwnship? other)
        {
            return (object)this == other || (base.Equals(other) && EqualityComparer<string>.Default.Equals(_symbol, other._symbol) && EqualityComparer<LatLng>.Default.Equals(_position, other._position) && EqualityComparer<PixelSize>.Default.Equals(_size, other._size) && EqualityComparer<float>.Default.Equals(_speed, other._speed) && EqualityComparer<float>.Default.Equals(_course, other._course) && EqualityComparer<float>.Default.Equals(_heading, other._heading) && EqualityComparer<bool>.Default.Equals(_rotateWithHead, other._rotateWithHead));
        }

        /// <summary>
        /// Used by record 'with' expressions. Every field is copied as-is, so a clone starts with
        /// the same symbol, position and motion values.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SetsRequiredMembers]
        protected EncOwnship(EncOwnship original) : base(original)
        {
            _symbol = original._symbol;
            _position = original._position;
            _size = original._size;
            _speed = original._speed;
            _course = original._course;
            _heading = original._heading;
            _rotateWithHead = original._rotateWithHead;
        }
    }
}
