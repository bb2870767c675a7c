/*
 * Describes a line between two targets that are named only by their ids, with optional arrow
 * heads, and turns it into a native layer object. BuildInternal gets the layer's native handle,
 * creates the line from Target1, Target2, the ID, the paint and visibility, and only then applies
 * the arrow settings to the returned pointer. The string, hash, equality and copy members each
 * walk the same six fields after the base record's, so a new field has to be added to all of them.
 */
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Infrastructure.Native.Handle;
using EnChart.Core.Infrastructure.Native.Handle.Layer;
using EnChart.Core.Infrastructure.Native.Wrapper.Layer;
using System.Text;
using System.Text.Json.Serialization;

namespace EnChart.Core.Domain.Entities.Objects.BaseObject
{
    /// <summary>
    /// Represents a pairing line between two targets.
    /// Unique ID and dynamic properties are inherited from <see cref="EncObject"/>.
    /// </summary>
    public record EncPairingLine : EncObject
    {
        /// <summary>
        /// Initialize new instance of PairingLine.
        /// </summary>
        public EncPairingLine()
        {
            // A new line starts with an arrow head size of 8; a with-expression copy goes through
            // the copy constructor instead and keeps the source's size.
            _arrowHeadSize = 8;
        }

        /// <summary>
        /// Only target ids are held here, with no coordinates; the native line is created from the
        /// two ids alone.
        /// </summary>
        private uint _target1;
        /// <summary>
        /// Get or set unique id of Target1.
        /// </summary>
        [JsonPropertyName("target1")]
        public uint Target1 { get => _target1; set => _target1 = value; }

        private uint _target2;

        /// <summary>
        /// Get or set unique id of Target2.
        /// </summary>
        [JsonPropertyName("target2")]
        public uint Target2 { get => _target2; set => _target2 = value; }

        /// <summary>
        /// Backing field for IsArrowFilled, serialized as isArrowFilled despite the shorter field
        /// name.
        /// </summary>
        private bool _isArrow;
        /// <summary>
        /// Get or set whether the arrow is filled.
        /// </summary>
        [JsonPropertyName("isArrowFilled")]
        public bool IsArrowFilled { get => _isArrow; set => _isArrow = value; }

        private bool _isStartArrow;
        /// <summary>
        /// Get or set whether the start arrow is enabled.
        /// </summary>
        [JsonPropertyName("isStartArrow")]
        public bool IsStartArrow { get => _isStartArrow; set => _isStartArrow = value; }


        private bool _isEndArrow;
        /// <summary>
        /// Get or set whether the end arrow is enabled.
        /// </summary>
        [JsonPropertyName("isEndArrow")]
        public bool IsEndArrow { get => _isEndArrow; set => _isEndArrow = value; }

        private float _arrowHeadSize;
        /// <summary>
        /// Get or set the size of arrow head.
        /// </summary>
        [JsonPropertyName("arrowHeadSize")]
        public float ArrowHeadSize { get => _arrowHeadSize; set => _arrowHeadSize = value; }

        /// <summary>
        /// Build pairing line object at layer.
        /// </summary>
        /// <param name="layer">
        /// <see cref="EncLayer"/> instance to append this object.
        /// </param>
        /// <param name="outObj">
        /// Pointer to native object.
        /// </param>
        /// <returns>
        /// <see cref="bool"/>
        /// </returns>
        protected override bool BuildInternal(EnChart.Core.Domain.Interfaces.IChartLayer layer, out nint outObj)
        {
            // Zeroing outObj first leaves it defined as no object on every early return.
            outObj = IntPtr.Zero;
            LayerHandle handle = ((EncLayer)layer).GetNativeHandle();
            if (handle == null || handle.IsInvalid)
                return false;

            // Without a Paint, ColorInfoHandle.Null is passed; the using block disposes the handle
            // after the native calls inside it return.
            using (ColorInfoHandle paintHanle = Paint?.CreateHandle() ?? ColorInfoHandle.Null)
            {
                outObj = NativeEncLayerObj.MakeLineOwnerTarget(handle,
                    Target1, Target2, this.ID, paintHanle, this.IsShow);

                // A zero pointer means no line was created, so arrow setup is skipped and the
                // build fails.
                if (outObj == IntPtr.Zero)
                    return false;

                // Arrows are configured only when at least one end is enabled, so ArrowHeadSize
                // and IsArrowFilled have no effect while both flags are false.
                if (IsStartArrow || IsEndArrow)
                {

                    NativeEncLayerObj.SetArrowLine(outObj,
                        ArrowHeadSize,
                        IsArrowFilled, IsStartArrow, IsEndArrow, true);
                }
            }


            // The result of SetArrowLine, if any, is not checked, so once the line exists the
            // build reports success.
            return true;
        }

        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("EncPairingLine");
            stringBuilder.Append(" { ");
            // PrintMembers returns true here, so the text ends with a space before the brace, for
            // example EncPairingLine { ..., Target1 = 3, Target2 = 7, ..., ArrowHeadSize = 8 }.
            if (PrintMembers(stringBuilder))
            {
                stringBuilder.Append(' ');
            }
            stringBuilder.Append('}');
            return stringBuilder.ToString();
        }

        protected override bool PrintMembers(StringBuilder builder)
        {
            // The separator is added only when the base printed members, which avoids a leading
            // comma.
            if (base.PrintMembers(builder))
            {
                builder.Append(", ");
            }
            builder.Append("Target1 = ");
            builder.Append(Target1.ToString());
            builder.Append(", Target2 = ");
            builder.Append(Target2.ToString());
            builder.Append(", IsArrowFilled = ");
            builder.Append(IsArrowFilled.ToString());
            builder.Append(", IsStartArrow = ");
            builder.Append(IsStartArrow.ToString());
            builder.Append(", IsEndArrow = ");
            builder.Append(IsEndArrow.ToString());
            builder.Append(", ArrowHeadSize = ");
            builder.Append(ArrowHeadSize.ToString());
            return true;
        }

        public override int GetHashCode()
        {
            // Each step multiplies the running hash by -1521134295 and adds the next field's hash,
            // in the same field order that Equals compares.
            return (((((base.GetHashCode() * -1521134295 + EqualityComparer<uint>.Default.GetHashCode(_target1)) * -1521134295 + EqualityComparer<uint>.Default.GetHashCode(_target2)) * -1521134295 + EqualityComparer<bool>.Default.GetHashCode(_isArrow)) * -1521134295 + EqualityComparer<bool>.Default.GetHashCode(_isStartArrow)) * -1521134295 + EqualityComparer<bool>.Default.GetHashCode(_isEndArrow)) * -1521134295 + EqualityComparer<float>.Default.GetHashCode(_arrowHeadSize);
        }

        public virtual bool Equals(EncPairingLine? other)
        {
            // The same instance returns true at once; otherwise base fields are checked first,
            // then the six fields here, stopping at the first mismatch.
            return (object)this == other || (base.Equals(other) && EqualityComparer<uint>.Default.Equals(_target1, other._target1) && EqualityComparer<uint>.Default.Equals(_target2, other._target2) && EqualityComparer<bool>.Default.Equals(_isArrow, other._isArrow) && EqualityComparer<bool>.Default.Equals(_isStartArrow, other._isStartArrow) && EqualityComparer<bool>.Default.Equals(_isEndArrow, other._isEndArrow) && EqualityComparer<float>.Default.Equals(_arrowHeadSize, other._arrowHeadSize));
        }

        /// <summary>
        /// Copy constructor used by with-expressions; every field here is a value type, so each
        /// copy is independent of the source.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SetsRequiredMembers]
        protected EncPairingLine(EncPairingLine original) : base(original)
        {
            _target1 = original._target1;
            _target2 = original._target2;
            _isArrow = original._isArrow;
            _isStartArrow = original._isStartArrow;
            _isEndArrow = original._isEndArrow;
            _arrowHeadSize = original._arrowHeadSize;
        }
    }
}
