using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Shared.Constants;
using System.Text.Json.Serialization;

namespace EnChart.Core.Domain.Entities
{
    /// <summary>
    /// 차트 상태 스냅샷
    /// </summary>
    /// <remarks>
    /// <para>Python/TypeScript 간 차트 상태 교환에 사용되는 DTO입니다.</para>
    /// </remarks>
    public class ChartSnapshot
    {
        #region Properties - Display
        /// <summary>
        /// 화면 해상도 Width
        /// </summary>
        public int Width { get; set; } = 800;

        /// <summary>
        /// 화면 해상도 Height
        /// </summary>
        public int Height { get; set; } = 600;

        /// <summary>
        /// 차트 회전각도 (radian)
        /// </summary>
        public double Rotation { get; set; } = 0.0;
        #endregion

        #region Properties - Viewport
        /// <summary>
        /// 좌표중심 경도
        /// </summary>
        public double CenterLongitude { get; set; } = CoordinateConstants.DEFAULT_LONGITUDE;

        /// <summary>
        /// 좌표중심 위도
        /// </summary>
        public double CenterLatitude { get; set; } = CoordinateConstants.DEFAULT_LATITUDE;

        /// <summary>
        /// 축척 (1:Scale)
        /// </summary>
        public double Scale { get; set; } = 100000.0;

        /// <summary>
        /// 화면 밝기 (0.0 ~ 1.0)
        /// </summary>
        public float Brightness { get; set; } = 1.0f;
        #endregion

        #region Properties - Rendering
        /// <summary>
        /// 글꼴 크기
        /// </summary>
        public short TextSize { get; set; } = 12;

        /// <summary>
        /// 차트표시모드
        /// </summary>
        public ChartDisplayMode ChartMode { get; set; }

        /// <summary>
        /// 지도 표시 여부
        /// </summary>
        public bool ShowMap { get; set; } = true;

        /// <summary>
        /// 전자해도 표시 여부
        /// </summary>
        public bool ShowChart { get; set; } = true;

        /// <summary>
        /// 차트표시내용 (표준/전체/최소)
        /// </summary>
        public ChartDisplayCategory DisplayCategory { get; set; } = ChartDisplayCategory.Standard;

        /// <summary>
        /// 차트지도모드
        /// </summary>
        public ChartMapMode ChartMapMode { get; set; }
        #endregion

        #region Properties - Colors
        /// <summary>
        /// 배경색
        /// </summary>
        public string BackgroundColor { get; set; } = "#FF0000FF";

        /// <summary>
        /// 육지색
        /// </summary>
        public string LandColor { get; set; } = "#FFCCCCCC";

        /// <summary>
        /// 해안선색
        /// </summary>
        public string CoastLineColor { get; set; } = "#FF000000";
        #endregion

        #region Properties - Contours
        /// <summary>
        /// 안전수심 (f)
        /// </summary>
        public float SafetyContour { get; set; } = 30.0f;

        /// <summary>
        /// 천해 (f)
        /// </summary>
        public float ShallowContour { get; set; } = 10.0f;

        /// <summary>
        /// 심해 (f)
        /// </summary>
        public float DeepContour { get; set; } = 100.0f;

        /// <summary>
        /// 천해색
        /// </summary>
        public string ShallowContourColor { get; set; } = "#FF00FFFF";

        /// <summary>
        /// 심해색
        /// </summary>
        public string DeepContourColor { get; set; } = "#FFFF0000";

        /// <summary>
        /// 천해패턴 표시 여부
        /// </summary>
        public bool ShowShallowPattern { get; set; } = true;
        #endregion

        #region Properties - ScaleBar
        /// <summary>
        /// 축척바 색상
        /// </summary>
        public string ScaleBarColor { get; set; } = "#FFFFFFFF";

        /// <summary>
        /// 축척바 여백
        /// </summary>
        public float ScaleBarMargin { get; set; } = 10.0f;

        /// <summary>
        /// 축척바 해리(NM) 표시 여부
        /// </summary>
        public bool ScaleBarShowNauticalMiles { get; set; } = true;

        /// <summary>
        /// 축척바 표시 여부
        /// </summary>
        public bool ScaleBarShow { get; set; } = true;

        /// <summary>
        /// 축척바 위치
        /// </summary>
        public ScreenPosition ScaleBarPosition { get; set; }

        /// <summary>
        /// 축척바 상단정렬 여부
        /// </summary>
        public bool ScaleBarLineup { get; set; }
        #endregion

        #region Properties - Compass
        /// <summary>
        /// 나침원 반경
        /// </summary>
        public float CompassRadius { get; set; } = CompassConstants.DEFAULT_RADIUS;

        /// <summary>
        /// 나침원 색상
        /// </summary>
        public string CompassCircleColor { get; set; } = "#FFFFFFFF";

        /// <summary>
        /// 나침원 북쪽 색상
        /// </summary>
        public string CompassNorthColor { get; set; } = "#FFFF0000";

        /// <summary>
        /// 나침원 남쪽 색상
        /// </summary>
        public string CompassSouthColor { get; set; } = "#FF0000FF";

        /// <summary>
        /// 나침원 표시 여부
        /// </summary>
        public bool CompassShow { get; set; } = true;

        /// <summary>
        /// 나침원 위치
        /// </summary>
        public ScreenPosition CompassPosition { get; set; }
        #endregion

        #region Properties - Headup
        /// <summary>
        /// 헤드업 표시 여부
        /// </summary>
        public bool HeadupShow { get; set; } = false;

        /// <summary>
        /// 헤드업 방위 여부
        /// </summary>
        public bool HeadupHeading { get; set; } = false;
        #endregion

        #region Properties - Sounding
        /// <summary>
        /// 수심 표시 여부
        /// </summary>
        public bool SoundingsVisible { get; set; } = true;
        #endregion

        #region Properties - Lights
        /// <summary>
        /// 등화시현 표시 여부
        /// SOLARCT(92) 기반 Sector Light 렌더링 제어
        /// </summary>
        public bool LightsVisible { get; set; } = true;
        #endregion

        #region Properties - View
        /// <summary>
        /// 뷰모드 (항해중/항해준비/물표.../썸네일)
        /// </summary>
        public ViewMode ViewModeMode { get; set; }

        /// <summary>
        /// 뷰모드 gid
        /// </summary>
        public uint ViewModeTid { get; set; }
        #endregion

        #region Properties - File Resources
        /// <summary>
        /// 설정파일 경로
        /// </summary>
        public string ConfigFile { get; set; } = string.Empty;

        /// <summary>
        /// 이미지 경로
        /// </summary>
        public string ImageFolder { get; set; } = string.Empty;

        /// <summary>
        /// 심볼 경로
        /// </summary>
        public string SymbolPath { get; set; } = string.Empty;
        #endregion

        #region Properties - Display Options
        /// <summary>
        /// 그래픽스 스타일
        /// </summary>
        public short GraphicsStyle { get; set; }

        /// <summary>
        /// 경계 스타일
        /// </summary>
        public short BoundaryStyle { get; set; }

        /// <summary>
        /// 국가 언어 여부
        /// </summary>
        public bool UseNationalLanguage { get; set; }
        #endregion

        #region Properties - Layers
        /// <summary>
        /// 레이어 목록 (z-order 순서, bottom to top)
        /// LC_LAYER_S57, LC_LAYER_OP_LINE, LC_LAYER_EDIT
        /// </summary>
        public List<LayerConfig> Layers { get; set; } = [];
        #endregion

        #region Properties - Layer Objects
        /// <summary>
        /// LayerId → 객체 목록 맵
        /// 인덱스 값 = ChartObjectId:{LayerId}:{ObjectId}:{COL:ROW}
        /// LC_GEO_MAP(DMA9) → ChartObjectId:DMA9:0:*
        /// </summary>
        public Dictionary<ulong, LayerObjectSnapshot>
            LayerObjects { get; set; } = [];

        #endregion

        #region Color Helpers (internal utility)
        /// <summary>
        /// #AARRGGBB hex 문자열을 uint(0xAARRGGBB)으로 변환
        /// Python hex_to_unsigned() 동일 로직
        /// </summary>
        public static uint HexToArgb(string hex)
        {
            // Null, empty or missing-'#' input returns uint.MaxValue without throwing. "#FFFFFFFF"
            // also parses to uint.MaxValue, so that return value alone cannot tell an opaque white
            // colour from rejected input.
            if (string.IsNullOrEmpty(hex) || !hex.StartsWith('#'))
                return uint.MaxValue;

            // TrimStart removes every leading '#', not just one, so "##FF000000" is accepted the
            // same way as "#FF000000".
            hex = hex.TrimStart('#');
            // Exactly eight hex digits are required, alpha first. "#FF0000FF" passes (alpha FF,
            // red 00, green 00, blue FF), but a six-digit "#RRGGBB" string is rejected with
            // uint.MaxValue rather than being given a default alpha.
            if (hex.Length != 8)
                return uint.MaxValue;

            // Base-16 parsing accepts both upper- and lower-case digits. An eight-character string
            // holding a non-hex character makes Convert.ToUInt32 throw FormatException instead of
            // returning uint.MaxValue. ArgbToHex is the inverse: X8 always pads to eight
            // upper-case digits, so 0x000000FF becomes "#000000FF".
            return Convert.ToUInt32(hex, 16);
        }

        /// <summary>
        /// uint(0xAARRGGBB) → #AARRGGBB hex 문자열 변환
        /// Python make_hex_color() 동일 로직
        /// </summary>
        public static string ArgbToHex(uint argb)
            => $"#{argb:X8}";
        #endregion
    }

    /// <summary>
    /// LayerId 단위 객체 스냅샷
    /// Objects가 polymorphic 직렬화 되려면 IChartObject 타입 명시 필요
    /// </summary>
    /// <remarks>
    /// <para>Python: <c>chart/desktop/entity/ChartSnapshot.py</c></para>
    /// <para>C#: <c>Domain/Entities/ChartSnapshot.cs</c></para>
    /// </remarks>
    public class LayerObjectSnapshot
    {
        /// <summary>
        /// This has the same type as the ChartSnapshot.LayerObjects key. The uint ids used by
        /// LayerConfig.Id and EncLayer.ID widen into it without loss.
        /// </summary>
        public ulong LayerId { get; set; }

        /// <summary>
        /// 반드시 List<IChartObject> (또는 IEnumerable<IChartObject>)
        /// 구체 타입이면 polymorphic 직렬화 힌트가 누락됨
        /// </summary>
        public List<IChartObject> Objects { get; set; } = new();
    }

    /// <summary>
    /// 레이어 구성 항목
    /// JSON 출력 예시:
    /// {
    ///   "type": 1,
    ///   "id": 16645,
    ///   "isShow": false
    /// }
    ///
    /// </summary>
    public class LayerConfig
    {
        /// <summary>
        /// 레이어 ID
        /// </summary>
        public uint Id { get; set; }

        /// <summary>
        /// 레이어 타입
        /// </summary>
        public LayerType Type { get; set; }

        /// <summary>
        /// 레이어 표시 여부
        /// </summary>
        public bool IsShow { get; set; } = true;
    }

    internal class MinimapContext
    {
    }

    internal class TracemapContext
    {
    }
}
