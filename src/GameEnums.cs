/// <summary>
/// The basic kind of a card. Any is used only by the placeholder for a card with no data.
/// </summary>
public enum CardType
{
    Any,
    Asset,
    Attack,
    Defense,
    Event
}

/// <summary>
/// The subtype printed after a card's type. NULL marks a card without a subtype.
/// </summary>
public enum CardSubtype
{
    NULL,
    Data,
    DataBreach,
    Denial,
    Encryption,
    Hack,
    Hardware,
    ISP,
    InformationGathering,
    Malware,
    Mobile,
    Personnel,
    Phishing,
    Policy,
    Server,
    Service,
    Software,
    SoftwareUpdate,
    System,
    Upgrade,
    WirelessNetwork,
    WirelessSystem
}

/// <summary>
/// Where a card is. Scenes store drop zones by number, so members keep their order.
/// None leaves a card's size unchanged; Unassigned is a new card's zone.
/// </summary>
public enum ZoneType
{
    None,
    Unassigned,
    Hand,
    Deck,
    Discard,
    Asset,
    Defense,
    Attack
}

/// <summary>
/// The points in a round at which delayed card effects can fire.
/// </summary>
public enum DelayLocation
{
    beginningOfRound,
    beginningOfTurn,
    beforeDrawing,
    afterDrawing
}

/// <summary>
/// Where a card goes back into a deck: top is index 0, bottom the end of the list.
/// </summary>
public enum DeckPosition
{
    top,
    bottom
}

/// <summary>
/// Pace of play. The settings slider maps 0, 1 and 2 to Slow, Normal and Fast; simulations run at
/// Instant.
/// </summary>
public enum GameSpeed
{
    Slow,
    Normal,
    Fast,
    Instant
}

/// <summary>
/// How a simulated player chooses its plays.
/// </summary>
public enum AIType
{
    Random,
    Attacker,
    Defender,
    AssetBuilder
}

/// <summary>
/// The game's sounds, effects first and then music.
/// </summary>
public enum AudioType
{
    CardDraw,
    CardPlayed,
    CardDiscarded,
    ButtonClick,
    IntroMusic,
    GameMusic,
    BuildMusic,
    MenuMusic
}

/// <summary>
/// The scenes the game loads; EnumHelper.GetSceneNameFromEnum gives each one's name.
/// </summary>
public enum SceneType
{
    MainMenu,
    Gameplay,
    DeckBuilder,
    Tutorial,
    SplashIntro,
    SplashOutro
}

/// <summary>
/// Whether an advertisement is an image or a video.
/// </summary>
public enum AdType
{
    Image,
    Video
}

/// <summary>
/// The slot an image advertisement is made for. NULL for video advertisements.
/// </summary>
public enum AdImageType
{
    NULL,
    GameBoardLarge,
    GameBoardMedium,
    SetupLogo,
    GameBoardLogo
}

/// <summary>
/// The use a video advertisement is made for. NULL for image advertisements.
/// </summary>
public enum AdVideoType
{
    NULL,
    CommercialMedium,
    IncentiveLong,
    Intro
}

/// <summary>
/// Columns of the account database's query results; WWWUtility maps each to its column name.
/// </summary>
public enum DBColumn
{
    username,
    userID,
    question,
    ID,
    icon,
    iconname,
    iconimage,
    XML,
    bytes_current,
    bytes_total
}

/// <summary>
/// Fields of the forms posted to the game server; WWWUtility maps each to its form name.
/// </summary>
public enum PostParam
{
    username,
    userID,
    statDelta,
    password,
    bytes_current,
    icon,
    questionID,
    securityAnswer,
    XML,
    adName,
    wins,
    losses,
    ties,
    accumulatedScore,
    accumulatedRounds,
    CTDreq
}
