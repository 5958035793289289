using System;
using System.Collections.Generic;
using UnityEngine;

public delegate void DelegatePlay();
public delegate void DelegateTopbarV2Pause();
/// <summary>글자 정렬에 대한 기준</summary>
public enum DescAlignment
{
    /// <summary>왼쪽</summary>
    Left,
    /// <summary>오른쪽</summary>
    Right,
    /// <summary>가운데</summary>
    Center,
}
public enum DeviceRegisteredReturn
{
    /// <summary>
    /// Success is 0, so an unassigned field of this type reads as Success. A failure has to be set
    /// explicitly.
    /// </summary>
    Success,
    DeviceBlock,
    ApiDenied,
    UnknownError
}
public enum DialogInputType
{
    None,               // '다음'버튼만으로 다이얼로그 상태변화
    Auto,               // 다이얼로그 상태변화 없음.(Set_Script로 직접 변경)
    BlackScreen,        // 다이얼로그 상태와 꺼풀검정 화면터치로 변화
    OtherObject,        // 다이얼로그 상태와 Mask상 다른 오브젝트 터치로 변화
    ScreenAndSkipBtn,   // 다이얼로그 상태+스킵버튼+화면터치
    ObjectAndSkipBtn,   // 다이얼로그 상태+스킵버튼+mask상 다른 오브젝트 터치
    DELAYED_UNTIL_DIALOG_END,   // input waits for the dialog's end; PopupNpcDialogCamera then stays off the popup stack
}
public enum DialogType
{
    Long,
    Short,
    Warning,
    Infomation,
    Skill,
}
public enum DivisionAniType
{
    Start,
    FirstRanking,
    NewPoint,
    NewRank,                // 부진 -> 일반
    NewRankByFishList,      // 부진 -> 일반 랭크
    FirstFishList,
}
public enum DivisionFishType
{
    /// <summary>
    /// Values start at 1, so 0, the default of an unassigned field, is not a named member.
    /// </summary>
    Normal = 1,
    Wild = 2,
    Hidden = 3,
}
public enum DivisionNewType
{
    First,
    NewOpen,
    Start,
    Finish,
    NewRank,
    DailyRank_Gold,	// daily ranking badges, a contiguous range DivisionNewEventManager clears
    DailyRank_Battle,
    /// <summary>
    /// NewRecord is 100 and the ten members after it count up without gaps, so NewRecord10 is 110
    /// and NewRecord + 3 is NewRecord3. Values 7 through 99 are unused.
    /// </summary>
    NewRecord = 100,
    NewRecord1,
    NewRecord2,
    NewRecord3,
    NewRecord4,
    NewRecord5,
    NewRecord6,
    NewRecord7,
    NewRecord8,
    NewRecord9,
    NewRecord10,
    /// <summary>
    /// HasReward is pinned to 111, directly after NewRecord10. A NewRecord11 added above would also
    /// be 111 and compare equal to HasReward.
    /// </summary>
    HasReward = 111,
}
/// <summary>던전 정보의 버튼상태</summary>
public enum DungeonInfoItemType
{
    /// <summary>목록 및 입장</summary>
    Enable,
    /// <summary>잠금상태</summary>
    Lock,
    /// <summary>완료상태</summary>
    Complete,
}
/// <summary>던전맵의 아이템 타입</summary>
public enum DungeonMapItemType
{
    None,
    /// <summary>현재 선택된 아이템</summary>
    Select,
    /// <summary>선택되지 않은 아이템</summary>
    Unselect,
}
/// <summary>스탬프에 해당하는 상태값 (Check/UnCheck로 분류하려면 (int)==2 를 체크)</summary>
public enum DungeonRewardState
{
    /// <summary>
    /// The summary's (int)==2 check matches Possible only while Lock, Default and Possible keep
    /// this order from 0. Inserting a member above Possible moves it to 3, and the check stops
    /// matching.
    /// </summary>
    Lock,       // 잠금표시
    Default,    // 클리어못한 던전인지 표시
    Possible,   // 보상받을 수 있는지 표시
    PreComplete,// 보상받았는지는 확인해야함
    Complete,   // 보상받았는지, 더이상 클리어할 수 없는지 표시(둘다 가능)
}
/// <summary>던전UI의 상태값</summary>
public enum DungeonUIState
{
    /// <summary>버튼 눌러진 상태</summary>
    None,
    /// <summary>버튼이 잠금상태</summary>
    Lock,
    /// <summary>현재시간에 입장가능</summary>
    OnTime,
    /// <summary>입장 가능시간이 아닌상태</summary>
    OffTime,
}
public enum EQUIP_ITEM_TYPE
{
    /// <summary>
    /// None is -1, so Rod is 0 and Buff is 7. An unassigned field of this type reads as Rod, not
    /// None.
    /// </summary>
    None = -1,
    Rod,
    Reel,
    Line,
    Lure,
    Booster,
    Pearl,
    Accessory,
    Buff,
}
public enum EQUIP_UI_EVENT
{
    TapAccessory,
    TapKeys,
    TapLure,
    TapLine,
    TapRod,
    TapReel,

    TapRental,
    TapMission,
    TapQuest,

    /// <summary>
    /// TapBooster1 to TapBooster6 are consecutive (9 to 14), so TapBooster1 + (n - 1) is slot n.
    /// Keep them in one run.
    /// </summary>
    TapBooster1,
    TapBooster2,
    TapBooster3,
    TapBooster4,
    TapBooster5,
    TapBooster6,

    TapReset,
}
public enum EQUIP_UI_STATE
{
    Idle,
    BringIn,
    Dismiss,
    Hide,
    HideAfterDismiss,
}
/// <summary>연출도를 계산하기 위한 이징 타입</summary>
public enum EasingType
{
    /// <summary>스텝단위로 값변화</summary>
    Step = 0,
    /// <summary>선형</summary>
    Linear,
    /// <summary>사인 곡선</summary>
    Sine,
    /// <summary>2차 방정식</summary>
    Quadratic,
    /// <summary>3차 방정식</summary>
    Cubic,
    /// <summary>4차 방정식</summary>
    Quartic,
    /// <summary>5차 방정식</summary>
    Quintic,
}
/// <summary>FB피드 허용 설정 값</summary>
public enum FB_SETTING
{
    /// <summary>
    /// NONE_SETTING marks "not chosen". NO_USE_FEED is 0, so an unassigned field reads as
    /// NO_USE_FEED, not NONE_SETTING.
    /// </summary>
    NONE_SETTING = -1,
    NO_USE_FEED = 0,
    USE_FEED = 1,
}
public enum FEVER_ANITYPE
{
    NONE,
    MOVE,
    SCALE,
    ALPHA,
    COLOR,
}
public enum FEVER_STATUS
{
    /// <summary>
    /// NONE is -1, so READY is 0 and an unassigned field reads as READY, not NONE.
    /// </summary>
    NONE = -1,
    READY,
    ACTIVE,
    END,
}
public enum FIGHTING_CYCLE_STATE
{
    /// <summary>
    /// Invalid is -1, so Fighting1StepCycle is 0 and is what an unassigned field holds.
    /// </summary>
    Invalid = -1,
    /// <summary> 1차 파이팅 구간 </summary>
    Fighting1StepCycle,
    /// <summary> 2차 파이팅 구간 </summary>
    Fighting2StepCycle,
    /// <summary> 3차 파이팅 구간 </summary>
    Fighting3StepCycle,
    /// <summary> 진짜 기절 구간 </summary>
    GroggyCycle,
    /// <summary>
    /// 가짜 기절 구간.
    /// 리얼 기절 구간은 뺏을수 없으며 끊내면 그냥 파이팅 1구간으로 돌아감 
    /// </summary>
    TempGroggyCycle,
    /// <summary>
    /// 강제 스턴 구간
    /// 스턴 구간에서는 아무런 행위도 못해보고 파이팅 구간 처음으로 돌아감
    /// 과장 스턴시 파이팅 미스 악평을 받음
    /// </summary>
    StunCycle,
    JerkingFail1Cycle,
    JerkingFail2Cycle,
    RunAwayCycle,
    DirectionalJumpCycle,
}
/// <summary> 파이팅 메시지 1:1로 매핑되어 있어야함 (FightMsg.cs 참고)</summary>
public enum FIGHTING_MSG
{
    OverTensionGage,
    ReelingCombo01,
    ReelingCombo02,
    ReelingCombo03,
    ReelingCombo04,
    ReelingCombo05,
    LongRun,
    LongRun2,
    LongRun3,
    LongRun4,
    GrabOK,
    JustMissedOne, // 반칸 감아서 그랩성공
    Groggy,
    RotatationCombo,
    TurnOverHPPotion, // 자동물약 사용
    /// <summary>
    /// OverTensionGage is 0, TurnOverHPPotion is 14 and MSG_MAX is 15, the number of messages. Add
    /// new messages above MSG_MAX, in an order that keeps the 1:1 mapping named in the summary.
    /// </summary>
    MSG_MAX,
}
public enum FIREWORKS_STATE
{
    Invalid = -1,
    Idle,
    Start,
    Play,
    Stop,
}
public enum FISHING_INFO_STATE
{
    Idle,
    BringIn,
    Dismiss,
    ScaleDown,
}
/// <summary>
/// Init is 0, so an unassigned field reads as Init. The states that follow take their values from
/// this order, so inserting one shifts every later value.
/// </summary>
public enum FISHING_STATE
{
    /// <summary> 초기 진입 </summary>
    Init,
    /// <summary> (API'로 인한) 첫 준비상태 </summary>
    FirstReady,
    /// <summary> 튜토리얼 준비상태 </summary>
    TutReady,
    /// <summary> 기본 준비상태 </summary>
    Ready,
    /// <summary> 던지기 </summary>
    Casting,
    /// <summary> 기다리기 </summary>
    Waiting,
    /// <summary> 로딩 </summary>
    Loading,
    /// <summary> 후킹 </summary>
    Hooking,
    /// <summary> 브레이크 튜토리얼 </summary>
    TutBraking,
    /// <summary> 브레이크 </summary>
    Braking,
    /// <summary> 파이팅 튜토리얼 </summary>
    TutFighting,
    /// <summary> 파이팅 </summary>
    Fighting,
    /// <summary> 랜딩 튜토리얼 </summary>
    TutLanding,
    /// <summary> 랜딩 </summary>
    Landing,
    /// <summary> 랜딩 후처리 </summary>
    PostLanding,
    /// <summary> 라인 다운 - 연출</summary>
    LineBreaking,
    /// <summary> 라인 다운 - 연출 + 선택지</summary>
    LineBreakingNoti,
    /// <summary> 텐션 부족 </summary>
    LooseTension,
    /// <summary> 낚시 재시도 상태 </summary>
    Retry,
    /// <summary> 랜딩 튜토리얼 </summary>
    BigFishLanding,
    /// <summary>Named 라인다운 대비 상태. 이 상태 이후엔 만들어진 루어에 따라 LineBreakingNoti or Landing 결정</summary>
    NamedPreLineBreaking,
    /// <summary> Past the last fishing state: a pause is allowed only in states below it. </summary>
    Pause,
}
public enum FISH_ANI_TYPE
{
    Swim = 0,
    Jump,
    Splash,
    Struggling,
    Jump_high,

    /// <summary>
    /// MAX is 5, the count of Swim through Jump_high.
    /// </summary>
    MAX
}
public enum FISH_DIR
{
    Right = 0,
    Left
}
public enum FISH_GOFPATICLE_TYPE
{
    NONE_GODFISH,
    FIRST_GODFISH,
    SECOND_GODFISH,
    THIRD_GODFISH,
}
public enum FISH_LIFTING_TYPE
{
    LIFTING_READY = 0,
    LIFTING1 = 1,
    END_LIFTING = 2
}
public enum FISH_ROTATE
{
    InvalidState = -1,
    Go,
    Big_turn,
    Short_turn,
    U_turn_pre,
    U_turn,

    /// <summary>
    /// max is 5, the count of Go through U_turn. InvalidState is not counted.
    /// </summary>
    max
}
public enum FISH_SPEED
{
    InvalidState = -1,
    Up,
    Down,
    Escape,
    Escape_post,

    /// <summary>
    /// max is 4, the count of Up through Escape_post.
    /// </summary>
    max
}
public enum FISH_STATE
{
    InvalidState = -1,
    /// <summary>게임 세션 생성 단계</summary>
    Ready,
    /// <summary>앞으로 갈 경로를 찾는 단계</summary>
    Idle,
    /// <summary>떡밥문 시전 단계</summary>
    BiteLure,
    /// <summary>도망치는 애니메이션 단계 </summary>
    RunAway,
    /// <summary>파이팅 애니메이션 대기 1단계</summary>
    PreFighting,
    /// <summary>파이팅 애니메이션 , 전후 이동 시전 단계</summary>
    Fighting,
    /// <summary>파이팅 , 점프 애니메이션 대기 단계</summary>
    PreJumping,
    /// <summary>파이팅 , 점프 애니메이션 시전 단계</summary>
    Jumping,
    /// <summary>파이팅 , 점프 후 바닥에 등짝 대고 쉬는단계</summary>
    PostJumping,
    /// <summary>3차 파이팅 종료시 파이팅 1단계 대기 애니메이션</summary>
    PreLanding,
    /// <summary>3차 파이팅 종료시 파이팅 1단계 대기 애니메이션</summary>
    Struggling,
    /// <summary>대포로 날라 가는 애니메이션 단계 </summary>
    Landing,
    /// <summary>대포 타러 가는 단계 </summary>
    Lifting,
    /// <summary> 화이트 또는 블래스트 상태</summary>
    WhiteOut,
    /// <summary> 물고기 연출 Hang</summary>
    Hanging,
    /// <summary> 물고기 연출 PostHang</summary>
    PostHanging,
    /// <summary> 물고기 연출, 라인 브레이크</summary>
    LineBreaking,
    /// <summary> 물고기 연출 튜토</summary>
    Teasing,
    /// <summary> 물고기 연출 튜토</summary>
    TeasingRecursive,
    /// <summary> 물고기 연출 튜토</summary>
    TeasingPreJump,
    /// <summary> 물고기 연출 튜토</summary>
    TeasingJump,
    /// <summary> 물고기 연출 튜토</summary>
    TeasingPostJump,
    /// <summary> 낚시 재시도 상태 </summary>
    Retry,
    /// <summary> 포기 상태</summary>
    GiveUp,
    /// <summary>도망치는 애니메이션 단계 </summary>
    Flee,
    /// <summary>도망치는 단계 </summary>
    PostFlee,
    /// <summary>Named 라인다운, 루어 생성의 순서가 뒤바낀 상황에서의 시간지연 상태</summary>
    NamedPreLineBreaking,
}
/// <summary> 월드맵의 스와이프 정보, 스폰테이블의 정보</summary>
public enum FISH_SWIM
{
    Small = 0,
    Normal = 1,
    Big = 2,
}
public enum FISH_TYPE
{
    Angle = 0,
    Middle,
    Long,
    Big,
}
delegate void FireWorksFunc();
public enum FishBookRewardAniState
{
    None,
    CompleteToNoReward,     // 보상완료 상태에서 보상해제상태로 변경되는 상태
    CompleteToPreReward,    // 보상완료 상태에서 보상대기상태로 변경되는 상태
    CompleteToNone,         // 보상완료 상태에서 보이지 않는상태로 변경되는 상태
    /// <summary>
    /// Max is 4, the count of None through CompleteToNone.
    /// </summary>
    Max,
}
/// <summary>
/// 도감 보상UI상태값, 몬스터북의 보상상태값과 동일함 참고
/// ※FishBookState를 건드리면서 흐름이 꼬여서 이름짓기를 이렇게 해버림
/// </summary>
public enum FishBookRewardUIState
{
    /// <summary>
    /// None is -1, so an unassigned field reads as Enable.
    /// </summary>
    None = -1,
    /// <summary>
    /// 마리수 미달성, 보상부조건 미달성(있음, 없음),  
    /// </summary>
    Enable,
    /// <summary>
    /// 원궁사냥해금X
    /// </summary>
    Disable,
    /// <summary>
    /// 마리수(o), 보상조건(o), 
    /// </summary>
    Complete,
}
/// <summary>
/// 물고기 도감의 정보가 얼마나 갱신되었는지에 대한 상태값, 값이 클수록 고급정보
/// </summary>
public enum FishBookState
{
    /// <summary>수집</summary>
    Collecting,
    /// <summary>(사전조건)보상대기</summary>
    PreRewardComplete,
    /// <summary>보상완료</summary>
    RewardComplete,
}
public struct FishLoaderResult
{
    /// <summary>
    /// Copying the struct copies references only. go points at the same scene object in every copy.
    /// </summary>
    public long UID;
    public FishData data;
    public GameObject go;
    public AssetBundleManager.AssetBundleRef abRef;
}
public interface FishingChatInterface
{
    void Initialize(FishingMessenger messenger);
    void OnRecvUserWideChat(bool success);
    void OnRecvUserChatNotify(string jsonSource);
    void OnRecvUserGuildChatNotify(string jsonSource);
    void OnRecvGuildUserDisconnected(long uId);
    void OnRecvLogin(int chatGroupNum);
    void OnRecvServerChatNotify(string jsonSource);
    void OnRecvChangeGroup(bool success, int chatGroupNum);
    void OnRecvChangeGuild(bool success, int chatGuildNum);
    void OnRecvChangeLanguage(bool success, int chatLangNum, int chatGroupNum);
    void OnConnected();
    void OnDisconnected();
    void OnRecvError(FishingMessenger.ERROR error);
}
public enum FriendUIState
{
    Invite,
    Add,
    Cancel,
    Receive,
    /// <summary>
    /// Total is 4, the count of Invite through Receive.
    /// </summary>
    Total
}
public enum FullAquaCode { NotFull, Private, Guild }
public enum GAME_MISSION_STATE
{
    Invalid = -1,
    Idle = 0,
    Present,
    Success,
    Fail,
    Complete,
}
public enum GachaBoxName
{
    Cash,
    Gold,
    Ticket,
    CashPearl,
    GoldPearl,
    /// <summary>
    /// Total is 5, the count of box kinds. Add new kinds above it.
    /// </summary>
    Total
}
public enum GachaIconAniStep
{
    START_ICON_ANI,
    MOVE_ICON_ANI,
    END_ICON_ANI,
    STOP_ICON_ANI
}
public enum GACHA_EFFECT_SOUND
{
    Invalid = -1,
    Turn,
    Open,
    ShakeBox,
    Shine,
    /// <summary>
    /// EFFECT_SOUND_MAX is 4, the count of Turn through Shine. Invalid (-1) is not counted.
    /// </summary>
    EFFECT_SOUND_MAX,
}
delegate void GameMissionFunc();
public enum GuestLoginReturn
{
    /// <summary>
    /// Success is 0, so a default value reads as Success, not as a failure.
    /// </summary>
    Success,
    LoginBlock,
    ApiDenied,
    UnknownError
}
enum GuideState
{
    /// <summary>어장으로 진입했을 때. "물고기를 잡아보자!"로 시작하고, 메시지가 마지막으로 어군UI가 등장하면서 끝난다.</summary>
    LANDING_FISHISTAR,
    /// <summary>물고기를 잡았을 때. "잡으면 등급 평가" "V를 누르면 시세를 확인"</summary>
    LANDING_FISHGRADE,
    /// <summary>평가등급 UI가 완료되었을 때. "잡으면 포인트!" "잡은 물고기의 점수는 더해진다"</summary>
    LANDING_FISHPOINT,
    /// <summary>"판매하면 돈!"</summary>
    LANDING_FISHSELL,
    /// <summary>길드에 예약완료 버튼 눌렀을때." "기록은 영원히" "길드-누적점수"</summary>
    LANDING_GUILDPOINT,
    /// <summary>"잡은 물고기는 헌팅기록에…" "수족관의 사본은 헌팅기록에서 고대기"</summary>
    LANDING_FISHTANK,
    /// <summary>카테고리가 해금되었을 때. "신규 어장 해금! 지도에서 낚시터를 확인" "업그레이드 하면 어장 카테고리가 늘어나요! 업그레이드에서도 새 어장" </summary>
    LANDING_FISHPLACE,
    /// <summary>제작이 가능해졌을 때 (예약주문) "루어를 제작! 잡으러 가보자!" 하나만 잡아도 한큐에 쭉 풀림.<br/></summary>
    LANDING_MAKELURE,
    /// <summary>길드는 시세상관없이 대체가 가능해졌을 때. "길드 수조가 5마리 추가! 개개인 포인트로 잡아도 되고" "생산길드 목표물 포인트로 잡아도 되고"</summary>
    LANDING_GUILDTANK,
    /// <summary>마지막 대화. "다음엔 잡을 수 있을지~?" "또 와"</summary>
    LANDING_OUTRO,
    /// <summary>랜딩 인트로가 들어오기 전. 이속 넘어가서 활성화</summary>
    LANDING_GUIDEEND,
}
public enum GuideStyle
{
    GUIDE_LANDING = 0,
    GUIDE_BATTLE,
    GUIDE_FIRST_MAKELURE,
    GUIDE_FIRST_GUILDINFO,
}
public interface GuildBattlePanelBase
{
    void Init();
    void Refresh();
    void OnShow();
}
public enum GuildInfoTabState
{
    NONE = -1,
    /// <summary>낚시 길드의 뉴스 탭</summary>
    GUILD_NEWS,
    /// <summary>낚시 길드의 정보 탭</summary>
    GUILD_INTRODUCE,
    /// <summary>낚시 길드의 게시판 탭</summary>
    GUILD_BOARD
}
public enum GuildLogMsgType
{
    None,
    GUILD_ShopOpen,
    GUILD_BuyBuf,
    GUILD_LevelUp,
    GUILD_GiveGold,
    GUILD_CustomMessage
}
public interface IEffectController
{
    event EventHandler PlayEndEvent;
    void Play();
    void Stop();
    void SetCustomSoundPlay(Action delCustomSoundPlay);
}
public interface IInAppCallback
{
    void GET_ITEM_LIST(string pid, int quantity, string uid, string additionalInfo, object stateValue);
    void BUY_SUCCESS(string pid, int quantity, string uid, string additionalInfo, object stateValue);
    void BUY_FAILED(string pid, int quantity, string uid, string additionalInfo, object stateValue);
    void BUY_CANCELED(string pid, int quantity, string uid, string additionalInfo, object stateValue);
    void RESTORE_SUCCESS(string pid, int quantity, string uid, string additionalInfo, object stateValue);
    void PURCHASE_UPDATED(string pid, int quantity, string uid, string additionalInfo, object stateValue);
}
public interface ILicenseCallback
{
    void AUTHORIZE_LICENSE_SUCCESS(object stateValue);
    void AUTHORIZE_LICENSE_FAILED(object stateValue);
}
public interface IMercuryCallback
{
    void onMercuryResult(int result);
}
public interface IMercuryCallbackWithData
{
    void onMercuryResultWithData(int result, string jsonData);
}
public enum INGAME_EFFECT_SOUND
{
    Invalid = -1,
    DecEnergy,
    HitGageSuccess,
    HitGageFail,
    NormalHit,
    SpecialBossHit,
    FightingFailBG,
    Nice,   // excellent, good, bad도 이걸 사용.
    Perfect,
    Slash,
    TensionWarning,
    LandingFish001,
    FlashBang,
    Counting,
    OverTensionGage,
    TouchFish,
    BigNumber,
    UnderWater,
    /// <summary>
    /// Excellent01 to Excellent05 are consecutive (17 to 21), so Excellent01 + (n - 1) is the nth
    /// one. Keep them together.
    /// </summary>
    Excellent01,
    Excellent02,
    Excellent03,
    Excellent04,
    Excellent05,
    Reeling,
    ResultMark,
    FishStamp,

    LureCasting,
    LureFallInto,
    RodCasting,
    Hooking,
    FishJump,
    FishDive,
    FishSplash,
    CameraZoomIn,
    LineSnapped,
    RodSound01,
    RodSound02,
    ReelReleasing,
    JerkOK,
    Thunder01,
    RecordStamp,
    LandingResult,
    AddAquarium,
    LandingResultBig,

    /// <summary>물고기 발버둥 타이밍(스폰 10초지나서)에 1회 재생</summary>
    FishStruggling,
    /// <summary>cm&rarr;mm 레이블 기울어지며 변경 연출</summary>
    CountLength,
    /// <summary>Named피쉬 랜딩성공 사운드</summary>
    LandingNamed,
    /// <summary>텐션게이지 노란색 사운드</summary>
    TextEffect01,
    /// <summary>텐션게이지 빨간색 사운드</summary>
    TextEffect03,

    RouletteSpin,
    LightEffect,
    Fishing_FEVER,
    RESULT_BIGFISH_START,
    RESULT_BIGFISH_END,
    Miss,

    /// <summary>
    /// EFFECT_SOUND_MAX is 54, the number of sounds from DecEnergy (0) to Miss (53). Add new sounds
    /// above it so the count stays right. Invalid (-1) is outside that range.
    /// </summary>
    EFFECT_SOUND_MAX
}
public enum INGAME_MODE
{
    Normal = 0,
    Contest,
    Battle,
    Tutorial,
    Named,
    God,
    Dungeon
}
/// <summary>입력의 종류</summary>
public enum INPUT_DRAG_STATE
{
    Invalid = -1,
    /// <summary>입력이 시작됨</summary>
    Begin = 0,
    /// <summary>드래그 중임</summary>
    Dragging,
    /// <summary>오른쪽? 왼쪽? 위쪽? 아래쪽?</summary>
    Judge,
    /// <summary>입력이 끝났다, 라인 드래그일 수 있다</summary>
    End
}
public enum INTRO_EFFECT_SOUND
{
    Invalid = -1,
    Reeling,
    Impact,
    LureCasting,
    LureFallInto,
    RodCasting,
    Hooking,
    FishJump,
    RodSound01,

    /// <summary>
    /// EFFECT_SOUND_MAX is 8, the count of Reeling through RodSound01.
    /// </summary>
    EFFECT_SOUND_MAX
}
public enum INTRO_STATE
{
    Invalid = -1,
    Idle,
    Ready,
    Casting,
    Waiting,
    Hooking,
    Braking,
    Fighting,
    Ending,
}
public interface IPlayableEffect
{
    event EventHandler<EffectEndArgs> EffectEndEvent;
    void Init();
    void Play(EffectPlayArgs arg);
    void SetActive(bool bActive);
    void Stop();
    string EffectName { get; }
}
public interface IPopupCamera
{
    Camera GetCamera();
    void OnEscape();
}
public interface ISelectTargetCallback
{
    void TARGETING_SUCCESS(int target);
    void TARGETING_FAILED(int error);
}
public interface ITopbar
{
    Component GetComponent();
    Vector3 GetGoldScreenPos();
    Vector3 GetCashScreenPos();
    Vector3 GetXpScreenPos();
    Vector3 GetEnergyScreenPos();
    void SetShow();
    void SetGold();
    void SetCash();
    void SetExp();
    void SetEnergy();
    Vector3 GetGuildGoldPos();
    Vector3 GetGuildPointPos();
    void SetGuildGold();
    void SetGuildPoint();
}
public struct IconLoadResult
{
    public int iIdx;
    public bool bFromPatch;
    public string strID;
    public GameObject go;
}
/// <summary>
/// Max is 3, the count of None, New and Events. Add new marks above Max.
/// </summary>
public enum IconMarkType
{
    /// <summary>마크 없음</summary>
    None,
    /// <summary>새로 생김마크</summary>
    New,
    /// <summary>이벤트 열림 마크</summary>
    Events,
    /// <summary>마크 갯수 최대값(갯수 변경을 위해 여기에 적어둠) </summary>
    Max,
}
/// <summary>
/// Values rise with grade, from None at 0 to Unique at 6, so grades compare by number. A new grade
/// needs its own explicit value to keep that order.
/// </summary>
public enum ItemGrade
{
    None = 0,
    Normal = 1,
    /// <summary>희귀한</summary>
    Rare = 2,
    /// <summary>특출난</summary>
    Epic = 3,
    /// <summary>전설적인</summary>
    Legend = 4,
    /// <summary>호화로운</summary>
    Luxury = 5,
    /// <summary>유일한</summary>
    Unique = 6,
}
public struct ItemLoadResult
{
    public string strModelID;
    public GameObject go;
}
public enum LANDING_PANEL_STATE
{
    InvalidState = -1,
    Idle,
    LandingInfo,
    CountLength,
}
public enum LENS_EFF_STATE
{
    Invalid = -1,
    Idle,
    StartLensEffect,
    LensEffect,
    EndLensEffect,
}
public enum LIGHTNING_STATE
{
    Invalid = -1,
    Idle,
    StartBolt,
    StartLightning,
    Lightning,
    EndLightning,

    /// <summary>
    /// Max is 5, the count of Idle through EndLightning. Invalid is not counted.
    /// </summary>
    Max,
}
public enum LINE_DIST_EFFECT
{
    Idle = 0,
    ScaleUp,
    ScaleDown,
    Vibrate,
    End,
}
public enum LINE_STATE
{
    InvalidState = -1,
    Ready = 0,
    Straight,
    Curve,
    CurveCalc,
    CurveToStraight,
    LerpCurveToStraight,
    LineBreaking,
    PostLineBreaking,
    Landing,
    Retry,
    LoadModelWating,
}
public enum LOADING_STATE
{
    InvalidState = -1,
    LoadMissionReq,
    LoadMissionReqWait,
    LoadInGameCamera,
    LoadSound,
    LoadWaterReq,
    LoadWaterWaiting,
    LoadMap,
    LoadRod,
    LoadReel,
    LoadCastingBar,
    LoadLure,
    LoadEffect,
    LoadLine,
    LoadFishReq,
    LoadFishWaiting,
    LoadEtc,
    LoadMissionData,
    /// <summary> 로딩 후처리 완료 후 단계 ( 로딩 페이지 OnHide되면서 튜토리얼 연출 가능 </summary>
    PostLoadComplete,
    /// <summary> 로딩 페이지가 OnHide되기 전에 스킵해도 되는 로딩 단계(로딩에서 로딩&로딩정보UI와 특정 페이지를 구분하기 위한 조건) </summary>
    LoadWaiting,
    /// <summary>
    /// Max is 19, the count of LoadMissionReq through LoadWaiting. PostLoadComplete is 17 and
    /// LoadWaiting is 18, both after LoadMissionData.
    /// </summary>
    Max,
}
public enum LURE_STATE
{
    InvalidState = -1,
    Ready = 0,
    Idle,
    Casting,
    PostCasting,
    EmitParticle,
    Waiting,
    StopAnimate,
    Retry,
    State_Num,
}
public enum LandingFailEvent
{
    Shop,
    Retry,
    RetryExperience,
    GiveUp,
    Hide,
    SkipWithNoRetry,
    InAppRecShow,
    InAppRecHide
}
public struct LandingGuideInfo
{
    public int m_guideState;
    /// <summary>
    /// A copy of this struct shares the same List instance with the original. A default value has a
    /// null list until one is assigned.
    /// </summary>
    public List<string> m_listGuideContentsText;
}
delegate void LandingPanelFunc();
public enum LandingSuccessEvent
{
    ShowBegin,
    Show,
    Share,
    Sell,
    Aqua,
    Hide,
    ContestTimeover,
    MakeLure,
    AquaGuild,
    NextFish
}
public enum LastUIState
{
    Open,
    Close,
}
/// <summary>
/// Same steps and values as ResolveAniState: None is -1, DisappearBar is 0, and the end step is 6.
/// The values line up only while both lists change together.
/// </summary>
public enum MakeLureAniState
{
    None = -1,
    DisappearBar = 0,
    RodReelUp,
    StartParticleAni,
    PlayParticleAni,
    EndParticleAni,
    AppearBar,
    MakeLureAniEnd
}
delegate void LineDistEffectFunc();
delegate void LoadingFunc();
public enum LoginEvent
{
    Guest,
    Join,
    Login,
}
public enum MAIN_PANEL_CTRL
{
    LineBreak,      // 라인 끊김에 대한 경고(물고기 체력 회복)
    LeftDir,        // 왼쪽 방향으로 도망감
    RightDir,       // 오른쪽 방향으로 도망감
    StunDir,        // 강제 스턴 상황 발생, 물고기 체력회복
    ReelEffect,// 꼬인 현상 발생/해제
    DebugText,      // 테스트 메시지
}
public enum MAP_TYPE
{
    BlueWater = 0,
    /// <summary>
    /// MaxType is 1, the count of map types. Add a new type above it.
    /// </summary>
    MaxType = 1,
}
public enum MAT_DIM_TYPE
{
    NONE,
    LOCK,
    EQUIP,
}
public enum MISC_PANEL_CTRL
{
    OverTension,
}
enum MakeLureGuideState
{
    MAKELURE_INTRO,
    MAKELURE_OUTRO,
    MAKELURE_END,
}
public struct MapLoaderResult
{
    public string strMapID;
    public GameObject goMap;
    public GameObject goBoat;
}
public enum MapLocIdxType
{
    /// <summary>
    /// Unknown is 0 and Idx1 to Idx5 are 1 to 5, so the number in the name equals the value.
    /// </summary>
    Unknown = 0,
    Idx1,
    Idx2,
    Idx3,
    Idx4,
    Idx5,
}
public enum NOTICE_TYPE
{
    NOTICE_TYPE_HOUREVENT,
    NOTICE_TYPE_DAYEVENT,
}
public enum NPC_DIALOG_MODE
{
    FirstReady,
    MainTitleTutorial,
    InGameTutorial,
    WorldMapGuide,
    InGameInfo,
    Contest,
    PreQuest,
    PostQuest,
    Custom,
    SkillTuto,
}
public enum NPC_ID
{
    NPC01,
    NPC02,
    NPC03,
    NPC04,
    NPC05,
    NPC06,
}
public enum NPC_Type
{
    Main,
    Small,
    Face,
}
public enum NpcType
{
    None = -2,
    /// <summary>
    /// Only None is pinned, so this member is -1 and the one after it is 0. A negative value
    /// therefore does not always mean None. End is 13: it counts the members from 0 on and leaves
    /// out this one.
    /// </summary>
    Rachel_Large,
    Rachel_Small,
    Camilla,
    Victor,
    Steve,
    Alexa,
    Dominique,
    Dominique1,
    Dominique2,
    ShenLing,
    ShenChao,
    Ashley,
    Alice,
    Yohen,
    End,
}
public struct EtcLoaderResult
{
    public string strModel;
    public GameObject go;
}
delegate void OverTensionAniFunc();
public enum OVERTENSION_ANI_STATE
{
    InvalidState = -1,
    OverTension = 0,
    PostOverTension
}
public enum OpenScene
{
    MainMenu,
    InGame,
    Gacha
}
/// <summary>패키지샵 정렬기준</summary>
public enum PACKAGESTORE_TYPE
{
    /// <summary>
    /// Every value is explicit, so reordering members keeps their numbers. A new type needs its own
    /// number; 7 is the next free one.
    /// </summary>
    NONE = 0,
    SPECICAL_PRICE = 1,  // 1+1
    DAILY = 2,  // 날짜별
    BIGFISH = 3,  // 대물
    EQUIP_INIT = 4,  // 장비잠금해제 초기지급
    EVOLUTION = 5,  // 진화 할때 추가 지급
    LOW_PRICE = 6,  // 저가 패키지
}
public enum PEARL_DIM_TYPE
{
    NONE,
    NO_MATERIAL,
    GRADE_LOW,
    GRADE_HIGH,
    EQUIP,
    SELETED_MATERIAL,
    OWN,
    MAIN_PEARL,
}
public enum PEARL_LIST_TYPE
{
    ALL,
    ALL_NO_SELECTED_EQUIP,
    ALL_DIM_SELECTED_EQUIP,
    NO_EQUIP,
    ALL_MATERIAL,
}
public enum POPUP_DROP_TYPE
{
    NAMED,  // {"status":"OPEN","action":"DROP","data":{"type":"NAMED"}}
    NORMAL, // {"status":"OPEN","action":"DROP"}
}
public enum POWERZONE_ANI_STATE
{
    InvalidState = -1,
    PowerZone = 0,
    PostPowerZone
}
public delegate void PageChangedDelegate(int iCurrentPage);
public enum PearlBasicTutState
{
    InGameQuickSlot,
    PearlSlot,
    PearlSelect,
    PearlEquipBtn,
    EquipAfter,
    EvolutionAfter,
}
public enum PearlHelpPointTutState
{
    None = -1,
    UseHelpPoint,
    UseHelpPointAfter,
    Finish,
}
public enum PearlRentalTutState
{
    None = -2,
    /// <summary>
    /// Pinned to -1, so ReachRequiredLvCase2 is 0 and Finish is 8. An unassigned field of this type
    /// reads as ReachRequiredLvCase2, not None.
    /// </summary>
    ReachRequiredLvCase1 = -1,  // 진진 베테랑이 되었군? 동료한테 빌려줄 수 있겠어
    ReachRequiredLvCase2,       // 진주를 등록하는 방법을 알려줄께
    SetMainPearl,               // ~라고 돼있습니다 터치해보세요
    WaitSetMainPearl,           // 메인진주 버튼 누르면 종료
    SetMainPearlAfter,          // API콜 응답 후
    RentalPearl,                // 보유진주로 변경해서 보여주고 ~터치해보세요
    RentalPearlNext,            // 결재하기 버튼 터치할때까지만
    RentalNpcPearl,             // NPC대여 버튼 누르면 재료추가로 진행 or NoNpcPearl
    RentalFriendPearl,          // 도움 재료 No.1 터치하면 재료추가로 진행
    Finish,
}
public enum PlayerRewardAction
{
    RewardError,
    RewardAqua,
    RewardSell,
    RewardLiveBait,
    RewardAquaGuild
}
public enum PopupAquaUIType
{
    SellFish,BuyAqua,BuySlot,
}
public delegate void PopupDelegateAction();
public delegate void PopupDelegateClose();
public delegate void PopupDelegateProcress(float progress);
public delegate void PopupDelegateReturnBool(bool success);
public delegate void PopupDelegateString(string s);
public delegate void PopupDelegateUpdateUI();
public enum PopupPearlCaseCommandType
{
    Close,
    /// <summary>진화</summary>
    Evolution,
    /// <summary>판매</summary>
    Sell,
    /// <summary>교체</summary>
    Change,
}
public enum PopupPearlEquipCommandType
{
    Close,
    /// <summary>장착/진화</summary>
    Equip, 
    /// <summary>해제</summary>
    Unequip,
    /// <summary>진화</summary>
    Evolution, 
    /// <summary>판매</summary>
    Sell, 
    /// <summary>교체</summary>
    Change,
}
delegate void PowerZoneAniFunc();
public enum PriceType
{
    Gold, Shell, Cash,
}
public enum PrintGuideState
{
    All_RESET,
    All_PAGESET,
    All_SCALEUP,
}
public enum QUEST_MODE
{
    Invalid = -1,
    Default = 0,
    CurrMainQuest,
    CurrDailyQuest1,
    CurrDailyQuest2,
    CurrDailyQuest3,
}
/// <summary>퀘스트 스탬프의 상태</summary>
public enum QuestMarkType
{
    /// <summary>
    /// Unknown is 0, so an unassigned field reads as Unknown, and Buy through Upgrade keep their
    /// explicit numbers.
    /// </summary>
    Unknown = 0,
    Buy = 1,
    Equip = 2,
    Upgrade = 3,
}
/// <summary>
/// 퀘스트의 종류
/// 0부터
/// 0핵심(Main), 1일반(Daily)
/// </summary>
public enum QuestType
{
    /// <summary>
    /// Invalid is -1, so an unassigned field reads as Main, not Invalid.
    /// </summary>
    Invalid = -1,
    Main = 0,
    Daily = 1,
}
public enum RADIALBLUR_STATE
{
    InvalidState = -1,
    Idle = 0,
    SpeedUp,
    SpeedDown,
}
public enum RANGE_ALIGN
{
    Top,
    Bottom,
    Center,
}
/// <summary>현재 인게임 상황에 대한 유료 패키지 추천타입 </summary>
public enum RECOMMEND_IN_APP_TYPE
{
    None = -1,
    OverTension,
    OverLine,
    CommonFish,
}
public enum REEL_BTN_STATE
{
    Invalid = -1,
    /// <summary> 기본 상태</summary>
    Idle,
    /// <summary> 누르고 있는 상태</summary>
    Press,
    /// <summary> 뗀 상태</summary>
    Release,
    /// <summary> 뗀 상태가 롱클릭인 경우</summary>
    ReleaseOff,
    /// <summary> 누르고 있는데 이동한 상태</summary>
    Drag,
}
public enum REEL_SCALE_STATE
{
    InvalidState = -1,
    ReelScaleIdle = 0,
    ReelScaleIncrease,
    ReelScaleDecrease,
}
/// <summary> 릴 UI에 관련된 각종 애니메이션 상태, 245, RODREEL </summary>
public enum REEL_UI_ANI_STATE
{
    /// <summary>
    /// InvalidState is -1, so an unassigned field reads as ReelUIIdle.
    /// </summary>
    InvalidState = -1,
    /// <summary> 기본 상태 </summary>
    ReelUIIdle = 0,
    /// <summary> 좌-우 막대 등장 </summary>
    ReelUIReady,
    /// <summary> 게이지 보이기 </summary>
    ReelUIReadyToCast,
    /// <summary> 게이지 움직이기 </summary>
    ReelUICastGageStart,
    /// <summary> 게이지 멈춰짐 </summary>
    ReelUIWaitForCast,
    /// <summary> 게이지 멈춘후 대기 </summary>
    ReelUIWindUp,
    /// <summary> 버튼 등장 </summary>
    ReelUICasting,
    /// <summary> 버튼 사라짐 </summary>
    ReelUIHitWater,
    /// <summary> 후킹되기 전까지 버튼 상태 </summary>
    ReelUIWaiting,
    /// <summary> 후킹 되었을 때, 게이지 등장 </summary>
    ReelUIHooking,
    /// <summary> 게이지 움직여서 버튼 활성화 </summary>
    ReelUIActive,
    /// <summary> 적정 게이지 표시상태에서 버튼누를 시 </summary>
    ReelUIPressActive,
    /// <summary> 게이지 확대하면서 버튼 활성화 </summary>
    ReelUIActiveScaleUp,
    /// <summary> 송수 타이밍때 과가속 상실로 인한 패널티 </summary>
    ReelUIActiveScaleDown,
    /// <summary> 게이지 축소하면서 버튼 비활성화 </summary>
    ReelUIInactive,
    /// <summary> 잭킹 상태에서, 게이지 표시 </summary>
    ReelUIJerking,
    /// <summary> 잭킹 성공시, 기존 게이지로 돌아감 </summary>
    ReelUIJerkingBack,
    /// <summary> 잭킹에 실패해 바이브레이션성 패널티를 받을 때 </summary>
    ReelUIVibrating,
    /// <summary> 강제스턴-두번째 팅기기부터 막대가 발사됨 </summary>
    ReelUIStunFire,
    /// <summary> 강제스턴-팅기고 막대가 깨짐 </summary>
    ReelUIStunBack,
    /// <summary> 강제스턴-꼬임 연출 </summary>
    ReelUIStunVibrating,
    /// <summary> 강제스턴-막대 사라짐 </summary>
    ReelUIStunEnd,
    /// <summary> 좌-우 막대 사라짐 </summary>
    ReelUIRetry,
}
/// <summary> 로드, 인  게임 상태, 247, ROD </summary>
public enum ROD_STATE
{
    /// <summary>
    /// InvalidState is -1, so an unassigned field reads as Ready.
    /// </summary>
    InvalidState = -1,
    /// <summary> 기본 상태 </summary>
    Ready = 0,
    /// <summary> 아무 동작을 하지 않고 있는 상태 </summary>
    Idle,
    /// <summary> 캐스팅 Ready 상태 </summary>
    WindUp,
    /// <summary> 캐스팅 애니메이션을 실행한 상태 </summary>
    Casting,
    /// <summary> 캐스팅 애니메이션 종료 후 상태 </summary>
    PostCasting,
    /// <summary> 캐스팅 후 물고기 입질을 기다리는 상태 </summary>
    Waiting,
    /// <summary> 낚싯대를 끌어 당길때의 상태 </summary>
    Hooking,
    /// <summary> 릴을 감을 때 낚싯대의 상태 </summary>
    Pulling,
    /// <summary> 물고기 립객에 성공한 후 상태 </summary>
    Landing,
    /// <summary> 고기가 라인이 끊어질 수 있는 상태 </summary>
    LineBreaking,
    /// <summary> 물고기를 잡은 후 해제하는 상태 </summary>
    Straighten,
    /// <summary> 전투 중 낚시대에 진동이 걸린 경우 </summary>
    Vibrating,
    /// <summary> 진동 이후 처리상태 </summary>
    PostVibrating,
    /// <summary> 물고가가 라인을 팽팽하게 끌고 갈 때 상태 </summary>
    ContinuePulling,
    /// <summary> 당기기를 해제하는 상태 </summary>
    ReleasePulling,
    /// <summary> 잭킹 상태로 계속 감기 </summary>
    Jerking,
    /// <summary> 잭킹 이후 처리상태 </summary>
    PostJerking,
    /// <summary> 낚시 재시도 상태 </summary>
    Retry,
}
public struct ReelBtnLoadResult
{
    public string strID;
    public GameObject go;
}
delegate void ReelScaleFunc();
delegate void ReelUIAniFunc();
/// <summary>
/// Mirrors MakeLureAniState step for step, with ResolveAniEnd at 6.
/// </summary>
public enum ResolveAniState
{
    None = -1,
    DisappearBar = 0,
    RodReelUp,
    StartParticleAni,
    PlayParticleAni,
    EndParticleAni,
    AppearBar,
    ResolveAniEnd
}
public enum SCENE_PROC
{
    None = 0,
    Logo,
    Intro,
    MainMenu,
    Option,
    WorldMap,
    InGame,
    InGameSkill,
    iQuarium,
    Gacha,
    Credit,
    Shop,
    End
}
/// <summary>
/// Both alignment enums start at 1, so a default 0 matches no alignment.
/// </summary>
public enum SCREEN_HORIZONTAL_ALIGN { LEFT = 1, RIGHT = 2, CENTER = 3 };
public enum SCREEN_VERTICAL_ALIGN { TOP = 1, BOTTOM = 2, CENTER = 3 }
public enum SHOP_EFFECT_SOUND
{
    Invalid = -1,
    CountLength,
    StatUpgradeTextEffect,
    StatUpgradeParticle,
    StatUpgradePress,
    /// <summary>
    /// EFFECT_SOUND_MAX is 4, the count of CountLength through StatUpgradePress.
    /// </summary>
    EFFECT_SOUND_MAX,
}
public enum SKILL_LOADING_STATE
{
    InvalidState = -1,
    LoadSound,
    LoadMap,
    LoadWaiting,
    LoadRod,
    LoadReel,
    LoadLure,
    LoadEffect,
    LoadLine,
    LoadFishReq,
    LoadFishWaiting,
    LoadEtc,
    LoadMissionData,
    PostLoadComplete,
    /// <summary>
    /// Max is 13. LoadWaiting is 2 here but 18 in LOADING_STATE, and PostLoadComplete is 12 here
    /// but 17 there, so the same name does not mean the same number in the two enums.
    /// </summary>
    Max,
}
public enum SKILL_STATE
{
    Init = 0,
    FirstReady,
    Ready,
    Casting,
    Hooking,
    Braking,
    Fighting,
    Landing, 
    Reward,
    LineBreaking,
    LooseTension,
    Select,
}
public enum SOCIALFEED_CATEGORY
{
    /// <summary>
    /// Only the default is pinned at 0. BOSS_CATCHING is 1 and LUXURY_ROD_7TH_UPGRADE is 8, so
    /// inserting a member shifts every value after it.
    /// </summary>
    SOCIALFEED_CATEGORY_DEFAULT = 0,    // General(페이스북에 일반적으로 올라가는 건 PHOTO Type, Category는 0번)
    BOSS_CATCHING,
    LANDING_100,
    RANKER,
    FISH_NEWRECORD,
    GACHA_4TH_ROD_GET,
    GACHA_5TH_ROD_GET,
    NORMAL_ROD_10TH_UPGRADE,
    LUXURY_ROD_7TH_UPGRADE,
}
/// <summary>
/// 마우스 드래그 관련
/// 스와이프의 입력 정보, 월드맵의 스와이프 정보
/// </summary>
public enum SWIPE_DIR
{
    /// <summary>가로 방향</summary>
    Horz = 0,
    /// <summary>세로 방향</summary>
    Vert,
    /// <summary>드래그 되지 않음</summary>
    None,
}
