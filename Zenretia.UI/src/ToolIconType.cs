namespace Zenretia.UI;
public enum ToolIconType
{
    // Basic
    Select,             // 선택도구
    Draw,               // 그리기
    PerpendicularLine,  // 수직선
    MidLine,            // 중간선
    Rectangle,          // 사각형(다각형)
    Circle,             // 원
    Arc,                // 호
    RoundCorner,        // 모서리 둥글게
    Parallel,           // 평행
    ChangeLineType,     // 선 종류 변경
    PointConvert,       // 점 변환
    Text,               // 문자
    Symbol,             // 심볼
    // Transform
    Move,               // 이동
    Rotate,             // 회전
    Flip,               // 뒤집기
    PatternTransform,   // 패턴 변환
    Align,              // 정렬
    PatternAlignment,   // 패턴 일치
    // Modify
    Scale,              // 축소/확대
    Modify,             // 수정
    LineLengthAdjust,   // 선 길이 조정
    LineLengthRatioAdjust,  // 선 길이 비율 조정
    CurveSimplify,      // 곡선 단순화
    CurveBlend,         // 곡선 블렌드
    LineDuplicate,      // 선 복제(등몰림)
    Merge,              // 합병
    LineCut,            // 선 자르기
    Trim,               // 다듬기
    Extend,             // 연장하기
    // Measurement
    LengthMeasure,      // 길이 측정
    DistanceMeasure,    // 거리 측정
    AngleMeasure,       // 각도 측정
    // Dart
    DartCreate,         // 다트 생성
    DartBlend,          // 다트 블렌드
    DartFill,           // 다트 채우기
    DartInsert,         // 다트 끼워 넣기
    DartMove,           // 다트 이동
    // Pleat
    OnewayPleat,        // 돌림 주름
    InvertedPleat,      // 맞주름
    // Construction
    Pivot,              // 피벗
    // Core
    PatternTrace,       // 패턴 뜨기
    PatternDivide,      // 패턴 나누기
    PatternCombine,     // 패턴 합치기
    PatternUnfold,      // 패턴 펼치기
    PatternFold,        // 패턴 접기
    // Sum Sleeve
    PatternWalking,     // 패턴 걷기
    PatternSpread,      // 패턴 퍼지기
    // Seam
    PatternMerge,       // 패턴 병합
    PatternOriginal,

    ConvertBoundary,    // 경계선 변환

    ChangeStartingPoint, // 시작점 변경
    // Grain line
    GrainEdit,          // 결 수정
    GrainRotate,        // 결 회전
    GrainCenterAlign,   // 결 중심 정렬
    // Seam
    SeamEdit,           // 봉합선 수정
    SeamSwitch,         // 봉합점 변경
    SeamLink,           // 봉합선수 연결
    MatchSeam,          // 봉합 매칭
    // Notch
    NotchSettings,      // 노치 생성
    NotchEdit,          // 노치 수정
    NotchLink,          // 노치 연결
    // Size
    SizeLibrary,        // 사이즈 라이브러리
    LandmarkApply,      // 랜드마크 일괄 적용
    Grading,            // 그레이딩 

    ResetAxis,          // 축 초기화

    ParallelGrading,    // 평행 이동
    LengthGrading,      // 길이 그레이딩
    RatioGrading,       // 비율 그레이딩
    ExtendGrading,      // 확장 그레이딩
    ManualGrading,      // 수동 그레이딩

    RuleRegister,       // 그레이딩 규칙 차트 등록
    RuleApply,          // 그레이딩 규칙 차트 적용
    AutoGrading,        // 자동 그레이딩
    CopyDelta,          // 델타 복사 붙여넣기

    DeltaFlip,          // 델타 좌우 뒤집기

    GradingAlignLine,       // 선 맞추기
    GradingAlignX,          // X축 정렬
    GradingAlignY,          // Y축 정렬
    GradingAlignXY,         // XY축 정렬
    MeasureDelta,       // 측정하기

    GradingAlignDefault,    // 기준으로 정렬

    DragZoom,

    Editing,
}
