using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.Interfaces.Internals;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Infrastructure.Native.Handle;
using EnChart.Core.Infrastructure.Native.Wrapper.Layer;
using EnChart.Core.Shared.Constants;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;

namespace EnChart.Core.Domain.Entities.Objects
{
    /// <summary>
    /// The "type" property carries the concrete record type in JSON, so no subclass may declare a
    /// property with that name.
    /// </summary>
    [JsonPolymorphic(TypeDiscriminatorPropertyName = "type")]
    public abstract record EncObject() : IChartObject, IChartObject_Internal
    {
        #region Kind
        /// <summary>
        /// 객체 렌더링 시각 속성 기본값
        /// </summary>
        internal EncPaint paint = new()
        {
            IsFill = false,
            IsStroke = true,
            LineColor = "#FFFFFF",
        };

        /// <summary>
        /// 객체 표시 여부
        /// </summary>
        [JsonPropertyName("isShow")]
        public bool IsShow { get; set; } = true;


        /// <summary>
        /// 축척에 따른 가시성 상속 여부
        /// false → <see cref="MinViewScale"/>, <see cref="MaxViewScale"/> 값 무시
        /// </summary>
        /// <remarks>
        /// Python: mbForcedDisplay / C++: (mnInheritance) SER_VISIBILITY_INHERIT (0x1)
        /// </remarks>
        [JsonPropertyName("visInherit")]
        public bool IsVisibilityInherit { get; set; } = false;


        /// <summary>
        /// 회전 상속 동작 방식.
        /// </summary>
        /// <remarks>
        /// Python: mb_keepShape / C++: (mnInheritance) SER_ROTATION_INHERIT (0x2)
        /// </remarks>
        [JsonPropertyName("rotInherit")]
        public RotationInheritMode RotationInherit { get; set; } = RotationInheritMode.PositionOnly;


        /// <summary>
        /// 선택 상태 여부
        /// 선택 색상(clr_touched) 및 HighSpeed Flag 결정
        /// </summary>
        /// <remarks>
        /// Python: pickOnObject() / C++: TOUCHED_FLAG 0x02, m_nFlags, STYLE_f_selected
        /// </remarks>
        [JsonPropertyName("isSelect")]
        public bool IsSelect { get; set; } = true;

        /// <summary>
        /// 고유 식별자
        /// DisplayGroup 번호(nDispGrp)와 무관
        /// 동일 심볼을 여러 위치에 삽입할 때 각각 고유 ID를 부여
        /// </summary>
        /// <remarks>
        /// Python: oid / C++: m_lID (= C++ m_lZValue 아님)
        /// </remarks>
        [JsonPropertyName("id")]
        public required uint ID { get; init; } = uint.MaxValue;

        /// <summary>
        /// 동일 점/선/면/심볼 중첩 시 표시 우선순위
        /// 높은 숫자가 최상단에 표시됨(-1: set order 로 강제로 지정해줌)
        /// </summary>
        /// <remarks>
        /// Python: 없음 / C++: m_lZValue
        /// </remarks>
        [JsonPropertyName("order")]
        public int Order { get; set; } = -1;


        /// <summary>
        /// 객체 최소 표시 축척(double)
        /// / 예: 100000.0 = 1/100,000(가까워질수록 큰 수)
        /// </summary>
        /// <remarks>
        /// Python: nmax_s / C++: m_fMinScale(rzpara[0])
        /// </remarks>
        [JsonPropertyName("minViewScale")]
        public virtual double MinViewScale { get; set; } = 0;

        /// <summary>
        /// 객체 최대 표시 축척(double)
        /// 예: 50000.0 = 1/50,000(멀수록 작은 수)
        /// </summary>
        /// <remarks>
        /// Python: nmax_s / C++: (m_fMaxScale = rzpara[1])
        /// </remarks>
        [JsonPropertyName("maxViewScale")]
        public virtual double MaxViewScale { get; set; } = 0;


        /// <summary>
        /// 객체 그룹 번호
        /// / 설정파일에서 사용자가 심볼 그룹 번호를 지정해 심볼을 그룹 단위로 on/off
        /// </summary>
        /// <remarks>
        /// Python: nDispGrp (EncMapObject)
        /// C++: n_dispGrp (EncOMSYM)
        /// </remarks>
        [JsonPropertyName("displayGroup")]
        public virtual byte DisplayGroup
        {
            get => _displayGroup;
            set
            {
                // 255 is refused without error and the previous group is kept, so the stored range
                // is 0 to 254.
                if (value < 255)
                    _displayGroup = value;
            }
        }
        /// <summary>
        /// Defaults to group 0.
        /// </summary>
        private byte _displayGroup;

        /// <summary>
        /// 객체 링크 ID
        /// / 객체 간 종속/연결 관계 표현
        /// </summary>
        /// <remarks>
        /// Python: nLink / mw_owner (mwObject.set_owner)
        /// </remarks>
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        [JsonPropertyName("owner")]
        public uint Owner
        {
            // WhenWritingDefault compares with 0, not with the uint.MaxValue that marks an unset
            // owner: an unset owner is written as 4294967295, and an owner of 0 is left out.
            get => _owner;
            set => _owner = value;
        }


        /// <summary>
        /// 객체 렌더링 시각 속성.
        /// </summary>
        /// <remarks>Python: setPaint()</remarks>
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        [JsonPropertyName("paint")]
        public EncPaint Paint
        {
            get => paint;
            set
            {
                // Assigning null is ignored and keeps the current paint.
                if (value is not null)
                    SetPaint(value);
            }
        }
        /// <summary>
        /// 객체 렌더링 시각 속성.
        /// </summary>
        /// <remarks>Python: setPaint()</remarks>
        public bool SetPaint(EncPaint paint)
        {
            this.paint = paint;
            return true;
        }

        /// <summary>
        /// 객체 링크 ID 지정
        /// 반환 값이 부모 객체의 ID이며 객체 간 연결(종속/연결 관계 표현)
        /// </summary>
        /// <remarks>Python: setOwner()</remarks>
        public virtual bool SetOwner(IChartObject owner)
        {
            // A null owner resets to uint.MaxValue, the same value a new object starts with.
            _owner = owner != null ? owner.ID : uint.MaxValue;
            return true;
        }

        /// <summary>
        /// 객체 링크 ID 지정
        /// 반환 값이 부모 객체의 ID이며 객체 간 연결(종속/연결 관계 표현)
        /// </summary>

        public virtual bool SetOwner(uint id)
        {
            // Any id is accepted; 0 makes a non-fixed EncBearingTrack take its screen-position
            // branch.
            _owner = id;
            return true;
        }

        /// <summary>
        /// Build is reachable only through IChartObject_Internal; it hands an EncLayer to
        /// BuildInternal, which casts it back.
        /// </summary>
        bool IChartObject_Internal.Build(EncLayer layer, out nint outObj)
            => BuildInternal(layer, out outObj);

        #endregion
        #region Kind
        /// <summary>
        /// uint.MaxValue means no owner was set; Owner, SetOwner and the subclasses' native calls
        /// all read this field.
        /// </summary>
        internal uint _owner = uint.MaxValue;

        /// <summary>
        /// Implementations set outObj to IntPtr.Zero first and return true only when the native
        /// call gave a non-zero pointer.
        /// </summary>
        protected abstract bool BuildInternal(IChartLayer layer, out nint outObj);
        #endregion
    }
}
