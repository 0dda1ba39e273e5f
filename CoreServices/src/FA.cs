/*
 * Holds a flat table of named one-character string constants in the static class FA. Each
 * character comes from the Unicode Private Use Area (U+E000 through U+F8FF), to which the standard
 * assigns no glyph, so these strings only show as pictures in text drawn with a font that maps
 * those code points. No method runs and no state is kept. Every member is a compile-time const:
 * callers read FA.FA_Name and the compiler copies the character into their own assembly. Names
 * that start with A come first, then #region blocks B through Z, then a FontAwesome4 block.
 */
namespace CoreServices
{
    /// <summary>
    /// Being static, the class cannot be instantiated or derived from and has only const members,
    /// so every reference is written FA.FA_Name, or just FA_Name after a using static directive for
    /// CoreServices.FA.
    /// </summary>
    public static class FA
    {
        public const string FA_500px = "\uf26e";

        /// <summary>
        /// Order in the file follows the names, not the code points: FA_500px at U+F26E comes
        /// before FA_Abacus at U+F640. Since members are reached by name, moving a line changes no
        /// value and no caller.
        /// </summary>
        public const string FA_Abacus = "\uf640";

        public const string FA_AccessibleIcon = "\uf368";

        public const string FA_Accusoft = "\uf369";

        public const string FA_Acorn = "\uf6ae";

        public const string FA_AcquisitionsIncorporated = "\uf6af";

        /// <summary>
        /// FA_Ad at U+F641 sits one code point above FA_Abacus at U+F640, yet the two are several
        /// lines apart. Nothing in the class derives one value from another, so each literal must
        /// be set on its own.
        /// </summary>
        public const string FA_Ad = "\uf641";

        public const string FA_AddToShoppingCart = "\uf217";

        /// <summary>
        /// FA_AddressBook at U+F2B9 and FA_AddressCard at U+F2BB differ by two. Neighbouring names
        /// do not imply neighbouring code points, so a value cannot be inferred from the line above
        /// it.
        /// </summary>
        public const string FA_AddressBook = "\uf2b9";

        public const string FA_AddressCard = "\uf2bb";

        public const string FA_Adobe = "\uf778";

        public const string FA_Adversal = "\uf36a";

        /// <summary>
        /// FA_AirConditioner at U+F8F4 and the next name, FA_AirFreshener at U+F5D0, are far apart.
        /// Editing one literal never shifts another, because every const here is an independent
        /// literal.
        /// </summary>
        public const string FA_AirConditioner = "\uf8f4";

        public const string FA_AirFreshener = "\uf5d0";

        public const string FA_Airbnb = "\uf834";

        /// <summary>
        /// FA_AlarmClock is U+F34E, just past the Alternate arrow-from/arrow-to run that ends at
        /// U+F34D. FA_AlarmExclamation, FA_AlarmPlus and FA_AlarmSnooze use U+F843, U+F844 and
        /// U+F845, which continue through FA_AlignSlash U+F846 up to FA_Biking U+F84A.
        /// </summary>
        public const string FA_AlarmClock = "\uf34e";

        public const string FA_AlarmExclamation = "\uf843";

        public const string FA_AlarmPlus = "\uf844";

        public const string FA_AlarmSnooze = "\uf845";

        /// <summary>
        /// FA_Album is U+F89F and FA_AlbumCollection is U+F8A0. The run after it stays contiguous
        /// across many letters of the alphabet: FA_GuitarAmplifier U+F8A1, FA_SheriffBadge U+F8A2,
        /// FA_Banjo U+F8A3, and so on up to FA_Guitars at U+F8BF.
        /// </summary>
        public const string FA_Album = "\uf89f";

        public const string FA_AlbumCollection = "\uf8a0";

        public const string FA_Algolia = "\uf36c";

        public const string FA_Alicorn = "\uf6b0";

        /// <summary>
        /// FA_Alien U+F8F5 and FA_AlienMonster U+F8F6 follow FA_AirConditioner U+F8F4. Three
        /// consecutive code points are spread over separate lines here, and FA_AlternateBed U+F8F7
        /// continues the run further down.
        /// </summary>
        public const string FA_Alien = "\uf8f5";

        public const string FA_AlienMonster = "\uf8f6";

        public const string FA_AlignSlash = "\uf846";

        public const string FA_Alipay = "\uf642";

        public const string FA_Allergies = "\uf461";

        /// <summary>
        /// These twelve Alternate arrow names fill U+F350 through U+F35B without gaps: the square
        /// variants Down, Left, Right, Up take U+F350 to U+F353, the plain ones take U+F354 to
        /// U+F357, and the circle ones take U+F358 to U+F35B. Within each group the order is always
        /// Down, Left, Right, Up.
        /// </summary>
        public const string FA_AlternateArrowCircleDown = "\uf358";

        public const string FA_AlternateArrowCircleLeft = "\uf359";

        public const string FA_AlternateArrowCircleRight = "\uf35a";

        public const string FA_AlternateArrowCircleUp = "\uf35b";

        public const string FA_AlternateArrowDown = "\uf354";

        public const string FA_AlternateArrowLeft = "\uf355";

        public const string FA_AlternateArrowRight = "\uf356";

        public const string FA_AlternateArrowSquareDown = "\uf350";

        public const string FA_AlternateArrowSquareLeft = "\uf351";

        public const string FA_AlternateArrowSquareRight = "\uf352";

        public const string FA_AlternateArrowSquareUp = "\uf353";

        public const string FA_AlternateArrowUp = "\uf357";

        /// <summary>
        /// The eight Alternate from/to arrows fill U+F346 through U+F34D in Bottom, Left, Right,
        /// Top order: From takes U+F346 to U+F349 and To takes U+F34A to U+F34D. The text order
        /// here puts From after the Up arrow, not among the other arrows.
        /// </summary>
        public const string FA_AlternateArrowFromBottom = "\uf346";

        public const string FA_AlternateArrowFromLeft = "\uf347";

        public const string FA_AlternateArrowFromRight = "\uf348";

        public const string FA_AlternateArrowFromTop = "\uf349";

        public const string FA_AlternateArrowToBottom = "\uf34a";

        public const string FA_AlternateArrowToLeft = "\uf34b";

        public const string FA_AlternateArrowToRight = "\uf34c";

        public const string FA_AlternateArrowToTop = "\uf34d";

        public const string FA_AlternateArrows = "\uF0b2";

        /// <summary>
        /// The Alternate horizontal and vertical arrows are U+F337 and U+F338. FA_ArrowsHorizontal
        /// U+F07E and FA_ArrowsVertical U+F07D further down have the opposite order, with vertical
        /// one below horizontal.
        /// </summary>
        public const string FA_AlternateArrowsHorizontal = "\uF337";

        public const string FA_AlternateArrowsVertical = "\uF338";

        /// <summary>
        /// FA_AlternateBarcode U+F463 sits just below FA_BarcodeRead U+F464 and FA_BarcodeScan
        /// U+F465. FA_Barcode itself is U+F02A in the FontAwesome4 block.
        /// </summary>
        public const string FA_AlternateBarcode = "\uf463";

        public const string FA_AlternateBed = "\uf8f7";

        public const string FA_AlternateBook = "\uf5d9";

        public const string FA_AlternateBox = "\uf49a";

        public const string FA_AlternateBoxes = "\uf4a1";

        /// <summary>
        /// FA_AlternateCss3Logo is U+F38B while FA_Css3Logo is U+F13C. An Alternate prefix carries
        /// no fixed numeric offset across the class, so each Alternate value has to be read from
        /// its own line.
        /// </summary>
        public const string FA_AlternateCss3Logo = "\uf38b";

        public const string FA_AlternateCalculator = "\uf64c";

        /// <summary>
        /// FA_AlternateCalendar at U+F073 is lower than FA_Calendar at U+F133. An Alternate
        /// constant can fall below or above its plain counterpart.
        /// </summary>
        public const string FA_AlternateCalendar = "\uf073";

        public const string FA_AlternateCamera = "\uf332";

        public const string FA_AlternateCar = "\uf5de";

        /// <summary>
        /// Each Alternate chess constant is exactly one above its plain counterpart: Bishop
        /// U+F43A/U+F43B, Clock U+F43D/U+F43E, King U+F43F/U+F440, Knight U+F441/U+F442, Pawn
        /// U+F443/U+F444, Queen U+F445/U+F446, Rook U+F447/U+F448.
        /// </summary>
        public const string FA_AlternateChessBishop = "\uf43b";

        public const string FA_AlternateChessClock = "\uf43e";

        public const string FA_AlternateChessKing = "\uf440";

        public const string FA_AlternateChessKnight = "\uf442";

        public const string FA_AlternateChessPawn = "\uf444";

        public const string FA_AlternateChessQueen = "\uf446";

        public const string FA_AlternateChessRook = "\uf448";

        /// <summary>
        /// The Alternate cloud transfer pair is U+F381 and U+F382. The plain FA_CloudDownload and
        /// FA_CloudUpload are U+F0ED and U+F0EE, so only the pairing, download below upload,
        /// carries over.
        /// </summary>
        public const string FA_AlternateCloudDownload = "\uf381";

        public const string FA_AlternateCloudUpload = "\uf382";

        public const string FA_AlternateComment = "\uf27a";

        /// <summary>
        /// The ten Alternate comment variants from Check to Times take U+F4A2 through U+F4AB. Their
        /// plain counterparts take U+F4AC through U+F4B5 in the same order, so each plain value is
        /// the Alternate one plus ten: AlternateCommentCheck U+F4A2 + 0xA = CommentCheck U+F4AC.
        /// </summary>
        public const string FA_AlternateCommentCheck = "\uf4a2";

        public const string FA_AlternateCommentDots = "\uf4a3";

        public const string FA_AlternateCommentEdit = "\uf4a4";

        public const string FA_AlternateCommentExclamation = "\uf4a5";

        public const string FA_AlternateCommentLines = "\uf4a6";

        public const string FA_AlternateCommentMinus = "\uf4a7";

        /// <summary>
        /// FA_AlternateCommentMusic at U+F8AF breaks the ten-apart pattern of the other comment
        /// variants. FA_CommentMusic is U+F8B0, one above it.
        /// </summary>
        public const string FA_AlternateCommentMusic = "\uf8af";

        public const string FA_AlternateCommentPlus = "\uf4a8";

        public const string FA_AlternateCommentSlash = "\uf4a9";

        public const string FA_AlternateCommentSmile = "\uf4aa";

        public const string FA_AlternateCommentTimes = "\uf4ab";

        /// <summary>
        /// FA_AlternateComments U+F4B6 follows FA_CommentTimes U+F4B5 directly, and
        /// FA_ContainerStorage U+F4B7 follows it in turn.
        /// </summary>
        public const string FA_AlternateComments = "\uf4b6";

        /// <summary>
        /// The four dollar comment names run U+F650 to U+F653: CommentAltDollar, CommentDollar,
        /// AlternateCommentsDollar, then CommentsDollar. Here the Alternate value lies below the
        /// plain one.
        /// </summary>
        public const string FA_AlternateCommentsDollar = "\uf652";

        /// <summary>
        /// FA_AlternateCompress U+F422 and FA_AlternateExpand U+F424 are two apart. The plain
        /// FA_Compress U+F066 and FA_Expand U+F065 are one apart, with expand below compress.
        /// </summary>
        public const string FA_AlternateCompress = "\uf422";

        /// <summary>
        /// FA_AlternateCompressArrows is U+F78C. FA_AlternateExpandArrows U+F31E is one above
        /// FA_ExpandArrows U+F31D, so the two Alternate arrow constants follow different rules.
        /// </summary>
        public const string FA_AlternateCompressArrows = "\uf78c";

        public const string FA_AlternateConveyorBelt = "\uf46f";

        /// <summary>
        /// FA_AlternateCreativeCommonsPublicDomain U+F4ED is one above
        /// FA_CreativeCommonsPublicDomain U+F4EC and sits inside the Creative Commons run that
        /// spans U+F4E7 to U+F4F3.
        /// </summary>
        public const string FA_AlternateCreativeCommonsPublicDomain = "\uf4ed";

        public const string FA_AlternateCrop = "\uF565";

        public const string FA_AlternateDesktop = "\uF390";

        /// <summary>
        /// FA_AlternateDollyFlatbed U+F475 lies inside the dolly run: Dolly U+F472, DollyEmpty
        /// U+F473, DollyFlatbed U+F474, then this one, then DollyFlatbedEmpty U+F476.
        /// </summary>
        public const string FA_AlternateDollyFlatbed = "\uf475";

        /// <summary>
        /// FA_AlternateDrone U+F860 and FA_AlternateDryer U+F862 interleave with the plain
        /// versions: Drone U+F85F, AlternateDrone U+F860, Dryer U+F861, AlternateDryer U+F862.
        /// </summary>
        public const string FA_AlternateDrone = "\uF860";

        public const string FA_AlternateDryer = "\uF862";

        /// <summary>
        /// FA_AlternateEclipse U+F74A is one above FA_Eclipse U+F749, and FA_FireAndSmoke U+F74B
        /// and FA_AlternateFlag U+F74C follow it.
        /// </summary>
        public const string FA_AlternateEclipse = "\uF74a";

        /// <summary>
        /// FA_AlternateExchange is U+F362, while FA_Exchange is U+F0EC. U+F362 sits between
        /// FA_AlternateRetweet U+F361 and FA_Repeat U+F363.
        /// </summary>
        public const string FA_AlternateExchange = "\uF362";

        public const string FA_AlternateExpand = "\uF424";

        public const string FA_AlternateExpandArrows = "\uF31e";

        /// <summary>
        /// The Alternate external link pair is U+F35D and U+F360. The plain pair is U+F08E and
        /// U+F14C, so no offset links the two sets.
        /// </summary>
        public const string FA_AlternateExternalLink = "\uF35d";

        public const string FA_AlternateExternalLinkSquare = "\uF360";

        /// <summary>
        /// FA_AlternateFeather U+F56B sits in the file run next to FA_FileContract U+F56C.
        /// FA_Feather is U+F52D.
        /// </summary>
        public const string FA_AlternateFeather = "\uF56B";

        /// <summary>
        /// FA_AlternateFile U+F15C is one above FA_File U+F15B and one below
        /// FA_SortAlphabeticalDown U+F15D.
        /// </summary>
        public const string FA_AlternateFile = "\uF15C";

        public const string FA_AlternateFilm = "\uF3A0";

        public const string FA_AlternateFire = "\uF7E4";

        /// <summary>
        /// FA_AlternateFirstOrder U+F50A follows FA_Fulcrum U+F50B in name only. Numerically it
        /// sits just below it, and FA_FirstOrder is U+F2B0.
        /// </summary>
        public const string FA_AlternateFirstOrder = "\uF50a";

        public const string FA_AlternateFlag = "\uf74c";

        /// <summary>
        /// FA_AlternateFontAwesome U+F35C closes the Alternate arrow run that ends at U+F35B.
        /// FA_FontAwesome itself is U+F2B4.
        /// </summary>
        public const string FA_AlternateFontAwesome = "\uf35c";

        /// <summary>
        /// FA_AlternateFortAwesome is U+F3A3, against FA_FortAwesome U+F286.
        /// </summary>
        public const string FA_AlternateFortAwesome = "\uf3a3";

        public const string FA_AlternateGameBoard = "\uf868";

        public const string FA_AlternateGamepad = "\uf8bc";

        public const string FA_AlternateGithub = "\uf113";

        public const string FA_AlternateGlassMartini = "\uf57B";

        /// <summary>
        /// FA_AlternateGlasses is U+F5F5 and FA_Glasses is U+F530. FA_GlobeStand U+F5F6 comes right
        /// after the Alternate value.
        /// </summary>
        public const string FA_AlternateGlasses = "\uf5f5";

        /// <summary>
        /// FA_AlternateGrinningFace U+F581 falls between FA_GrinningFace U+F580 and
        /// FA_GrinningFaceWithSmilingEyes U+F582.
        /// </summary>
        public const string FA_AlternateGrinningFace = "\uf581";

        public const string FA_AlternateHandshake = "\uf4c6";

        public const string FA_AlternateHeadphones = "\uf58f";

        /// <summary>
        /// FA_AlternateHome U+F80A, FA_HomeLarge U+F80B and FA_AlternativeHomeLarge U+F80C are
        /// consecutive, although the first and last use different prefixes.
        /// </summary>
        public const string FA_AlternateHome = "\uf80a";

        /// <summary>
        /// The Alternate ellipses are U+F39B horizontal and U+F39C vertical. The plain ones are
        /// U+F141 and U+F142, so both pairs keep horizontal below vertical.
        /// </summary>
        public const string FA_AlternateHorizontalEllipsis = "\uf39b";

        public const string FA_AlternateHospital = "\uf47d";

        public const string FA_AlternateIcons = "\uf86e";

        public const string FA_AlternateIdentificationCard = "\uf47f";

        public const string FA_AlternateIndustry = "\uf3b3";

        /// <summary>
        /// FA_AlternateLevelDown U+F3BE sits below AlternateLevelUp U+F3BF. The plain FA_LevelDown
        /// U+F149 is above FA_LevelUp U+F148, the opposite order.
        /// </summary>
        public const string FA_AlternateLevelDown = "\uf3be";

        public const string FA_AlternateLevelUp = "\uf3bf";

        /// <summary>
        /// FA_AlternateList is U+F022 and FA_List is U+F03A. The Alternate value is the lower one.
        /// </summary>
        public const string FA_AlternateList = "\uf022";

        /// <summary>
        /// FA_AlternateLock is U+F30D. FA_AlternateLockOpen U+F3C2 is one above FA_LockOpen U+F3C1,
        /// while FA_Lock sits at U+F023 in the FontAwesome4 block.
        /// </summary>
        public const string FA_AlternateLock = "\uf30d";

        public const string FA_AlternateLockOpen = "\uf3c2";

        /// <summary>
        /// The Alternate long arrows take U+F309 to U+F30C in Down, Left, Right, Up order, directly
        /// before FA_AlternateLock U+F30D.
        /// </summary>
        public const string FA_AlternateLongArrowDown = "\uf309";

        public const string FA_AlternateLongArrowLeft = "\uf30a";

        public const string FA_AlternateLongArrowRight = "\uf30b";

        public const string FA_AlternateLongArrowUp = "\uf30c";

        /// <summary>
        /// FA_AlternateMapMarked U+F5A0 is one above FA_MapMarked U+F59F. FA_AlternateMapMarker
        /// U+F3C5 has no such link to FA_MapMarker U+F041.
        /// </summary>
        public const string FA_AlternateMapMarked = "\uf5a0";

        public const string FA_AlternateMapMarker = "\uf3C5";

        /// <summary>
        /// FA_AlternateMapMarkerSlash is U+F605, below the plain FA_MapMarkerSlash U+F60C. The
        /// plain map-marker variants fill U+F606 through U+F60E.
        /// </summary>
        public const string FA_AlternateMapMarkerSlash = "\uf605";

        /// <summary>
        /// FA_AlternateMedicalChat U+F7F5 is one above FA_MedicalChat U+F7F4, and
        /// FA_AlternateMedicalFile U+F478 is one above FA_MedicalFile U+F477.
        /// </summary>
        public const string FA_AlternateMedicalChat = "\uF7F5";

        public const string FA_AlternateMedicalFile = "\uf478";

        /// <summary>
        /// FA_AlternateMicrophone U+F3C9 and FA_AlternateMicrophoneSlash U+F539 are far apart. The
        /// plain FA_Microphone U+F130 and FA_MicrophoneSlash U+F131 are adjacent.
        /// </summary>
        public const string FA_AlternateMicrophone = "\uf3c9";

        public const string FA_AlternateMicrophoneSlash = "\uf539";

        /// <summary>
        /// FA_AlternateMobile U+F3CD, FA_MobileAndroid U+F3CE and FA_AlternateMobileAndroid U+F3CF
        /// are consecutive, with FA_MobilePhone at U+F10B.
        /// </summary>
        public const string FA_AlternateMobile = "\uf3cd";

        public const string FA_AlternateMobileAndroid = "\uf3cf";

        /// <summary>
        /// FA_AlternateMoneyBill is U+F3D1, while FA_MoneyBill is U+F0D6. The money-check pairs do
        /// keep a +1 link: MoneyCheck U+F53C/U+F53D and MoneyCheckEdit U+F872/U+F873.
        /// </summary>
        public const string FA_AlternateMoneyBill = "\uf3d1";

        public const string FA_AlternateMoneyCheck = "\uf53d";

        public const string FA_AlternateMoneyCheckEdit = "\uF873";

        /// <summary>
        /// FA_AlternateMouse U+F8CD is one above FA_Mouse U+F8CC. Next come FA_Mp3Player U+F8CE,
        /// FA_AlternateMusic U+F8CF, FA_AlternateMusicSlash U+F8D0 and FA_MusicSlash U+F8D1, where
        /// the plain slash value is the higher one.
        /// </summary>
        public const string FA_AlternateMouse = "\uf8cd";

        public const string FA_AlternateMusic = "\uf8cf";

        public const string FA_AlternateMusicSlash = "\uf8d0";

        /// <summary>
        /// FA_AlternatePaintBrush is U+F5A9 and FA_PaintBrush is U+F1FC. FA_PaintRoller U+F5AA sits
        /// next to the Alternate value.
        /// </summary>
        public const string FA_AlternatePaintBrush = "\uF5a9";

        /// <summary>
        /// FA_AlternatePallet U+F483 is one above FA_Pallet U+F482.
        /// </summary>
        public const string FA_AlternatePallet = "\uF483";

        /// <summary>
        /// FA_AlternatePencil U+F303, FA_Pen U+F304 and FA_AlternatePen U+F305 are consecutive.
        /// FA_Pencil is U+F040 in the FontAwesome4 block.
        /// </summary>
        public const string FA_AlternatePen = "\uF305";

        public const string FA_AlternatePencil = "\uF303";

        /// <summary>
        /// FA_AlternatePhone U+F879, FA_PhoneAndLaptop U+F87A and FA_AlternatePhoneSquare U+F87B
        /// are consecutive. The plain FA_Phone and FA_PhoneSquare are U+F095 and U+F098.
        /// </summary>
        public const string FA_AlternatePhone = "\uF879";

        public const string FA_AlternatePhoneSquare = "\uF87b";

        /// <summary>
        /// FA_AlternatePieChart U+F64E is one above FA_LineChartInDownDirection U+F64D. FA_PieChart
        /// is U+F200.
        /// </summary>
        public const string FA_AlternatePieChart = "\uF64e";

        /// <summary>
        /// FA_AlternatePiedPiperLogoold U+F1A8 is one above FA_PiedPiperPpLogoold U+F1A7.
        /// </summary>
        public const string FA_AlternatePiedPiperLogoold = "\uf1a8";

        /// <summary>
        /// FA_AlternatePlane is U+F3DE, while FA_Plane is U+F072.
        /// </summary>
        public const string FA_AlternatePlane = "\uF3DE";

        public const string FA_AlternatePrescriptionBottle = "\uf486";

        /// <summary>
        /// FA_AlternateRadiation U+F7BA and FA_AlternateRadio U+F8D8 each sit one above their plain
        /// forms, U+F7B9 and U+F8D7.
        /// </summary>
        public const string FA_AlternateRadiation = "\uF7BA";

        public const string FA_AlternateRadio = "\uF8D8";

        /// <summary>
        /// FA_AlternateRedo U+F2F9 and FA_AlternateUndo U+F2EA are the high-range pair. The plain
        /// FA_Redo U+F01E and FA_Undo U+F0E2 are unrelated to them by offset.
        /// </summary>
        public const string FA_AlternateRedo = "\uF2F9";

        /// <summary>
        /// Each Alternate repeat is one above its plain form: Repeat U+F363/U+F364, then Repeat1
        /// U+F365/U+F366, with FA_ShareAll U+F367 right after.
        /// </summary>
        public const string FA_AlternateRepeat = "\uF364";

        public const string FA_AlternateRepeat1 = "\uF366";

        /// <summary>
        /// FA_AlternateRetweet is U+F361, but FA_Retweet is U+F079.
        /// </summary>
        public const string FA_AlternateRetweet = "\uF361";

        /// <summary>
        /// FA_AlternateShare U+F1E0 and FA_AlternateShareSquare U+F1E1 are adjacent. The plain
        /// FA_Share U+F064 and FA_ShareSquare U+F14D are not.
        /// </summary>
        public const string FA_AlternateShare = "\uF1e0";

        public const string FA_AlternateShareSquare = "\uF1e1";

        /// <summary>
        /// FA_AlternateShield is U+F3ED, against FA_Shield U+F132.
        /// </summary>
        public const string FA_AlternateShield = "\uF3ed";

        /// <summary>
        /// FA_AlternateSignIn U+F2F6 lies above FA_AlternateSignOut U+F2F5. The plain FA_SignIn
        /// U+F090 lies above FA_SignOut U+F08B too, so sign-in is the higher value in both pairs.
        /// </summary>
        public const string FA_AlternateSignIn = "\uF2F6";

        public const string FA_AlternateSignOut = "\uF2F5";

        /// <summary>
        /// Each numbered Alternate signal is its plain form plus five: Signal1 U+F68C becomes
        /// U+F691, Signal2 U+F68D becomes U+F692, Signal3 U+F68E becomes U+F693. The slash pair
        /// reverses this, with the Alternate U+F694 one below the plain U+F695.
        /// </summary>
        public const string FA_AlternateSignal = "\uf690";

        public const string FA_AlternateSignal1 = "\uf691";

        public const string FA_AlternateSignal2 = "\uf692";

        public const string FA_AlternateSignal3 = "\uf693";

        public const string FA_AlternateSignalSlash = "\uf694";

        /// <summary>
        /// The Alternate sort names fill U+F881 to U+F887 in order. For shapes and size they
        /// interleave with the plain names: plain ShapesDown U+F888, Alternate U+F889, plain
        /// ShapesUp U+F88A, Alternate U+F88B, and the same pattern up to the Alternate SizeUp at
        /// U+F88F.
        /// </summary>
        public const string FA_AlternateSort = "\uf883";

        public const string FA_AlternateSortAlphabeticalDown = "\uf881";

        public const string FA_AlternateSortAlphabeticalUp = "\uf882";

        public const string FA_AlternateSortAmountDown = "\uf884";

        public const string FA_AlternateSortAmountUp = "\uf885";

        public const string FA_AlternateSortNumericDown = "\uf886";

        public const string FA_AlternateSortNumericUp = "\uf887";

        public const string FA_AlternateSortShapesDown = "\uf889";

        public const string FA_AlternateSortShapesUp = "\uf88b";

        public const string FA_AlternateSortSizeDown = "\uf88d";

        public const string FA_AlternateSortSizeUp = "\uf88f";

        /// <summary>
        /// FA_AlternateSquareRoot U+F698 is one above FA_SquareRoot U+F697.
        /// </summary>
        public const string FA_AlternateSquareRoot = "\uF698";

        /// <summary>
        /// FA_AlternateStarHalf is U+F5C0, while FA_StarHalf is U+F089.
        /// </summary>
        public const string FA_AlternateStarHalf = "\uF5C0";

        /// <summary>
        /// FA_AlternateStore U+F54F is one above FA_Store U+F54E.
        /// </summary>
        public const string FA_AlternateStore = "\uF54F";

        /// <summary>
        /// The slash pair reverses the store order: FA_AlternateStoreSlash U+E070 sits one below
        /// FA_StoreSlash U+E071.
        /// </summary>
        public const string FA_AlternateStoreSlash = "\uE070";

        /// <summary>
        /// FA_AlternateSync is U+F2F1 and FA_Sync is U+F021.
        /// </summary>
        public const string FA_AlternateSync = "\uF2F1";

        /// <summary>
        /// FA_AlternateTablet U+F3FA, FA_TabletAndroid U+F3FB and FA_AlternateTabletAndroid U+F3FC
        /// are consecutive, followed by FA_AlternateTachometer U+F3FD. FA_Tablet is U+F10A.
        /// </summary>
        public const string FA_AlternateTablet = "\uF3FA";

        public const string FA_AlternateTabletAndroid = "\uF3FC";

        /// <summary>
        /// Each Alternate tachometer speed is its plain form minus five: AlternateTachometerAverage
        /// U+F624 + 5 = TachometerAverage U+F629, and the same holds through Slowest, U+F628 and
        /// U+F62D.
        /// </summary>
        public const string FA_AlternateTachometer = "\uf3fd";

        public const string FA_AlternateTachometerAverage = "\uf624";

        public const string FA_AlternateTachometerFast = "\uf625";

        public const string FA_AlternateTachometerFastest = "\uf626";

        public const string FA_AlternateTachometerSlow = "\uf627";

        public const string FA_AlternateTachometerSlowest = "\uf628";

        /// <summary>
        /// FA_AlternateTasks is U+F828, while FA_Tasks is U+F0AE.
        /// </summary>
        public const string FA_AlternateTasks = "\uf828";

        /// <summary>
        /// FA_AlternateTelevision U+F8E5 sits just below FA_TvMusic U+F8E6. FA_Television is
        /// U+F26C.
        /// </summary>
        public const string FA_AlternateTelevision = "\uF8E5";

        /// <summary>
        /// FA_AlternateTicket is U+F3FF, just below FA_AlternateTree U+F400. FA_Ticket is U+F145.
        /// </summary>
        public const string FA_AlternateTicket = "\uf3ff";

        /// <summary>
        /// FA_AlternateToiletPaper U+F71F and FA_AlternateTombstone U+F721 each sit one above their
        /// plain forms, U+F71E and U+F720.
        /// </summary>
        public const string FA_AlternateToiletPaper = "\uf71f";

        public const string FA_AlternateTombstone = "\uf721";

        /// <summary>
        /// FA_AlternateTransgender U+F225 is one above FA_Transgender U+F224. Both lie in the
        /// contiguous gender run from FA_Venus U+F221 to FA_Genderless U+F22D.
        /// </summary>
        public const string FA_AlternateTransgender = "\uf225";

        /// <summary>
        /// FA_AlternateTrash is U+F2ED, while FA_Trash is U+F1F8.
        /// </summary>
        public const string FA_AlternateTrash = "\uF2ED";

        /// <summary>
        /// FA_AlternateTrashUndo U+F896 is one above FA_TrashUndo U+F895.
        /// </summary>
        public const string FA_AlternateTrashUndo = "\uF896";

        public const string FA_AlternateTree = "\uF400";

        /// <summary>
        /// FA_AlternateTrophy U+F2EB and FA_Triangle U+F2EC are adjacent. FA_Trophy is U+F091.
        /// </summary>
        public const string FA_AlternateTrophy = "\uF2EB";

        public const string FA_AlternateUndo = "\uF2EA";

        /// <summary>
        /// FA_AlternateUnlock is U+F13E and FA_Unlock is U+F09C.
        /// </summary>
        public const string FA_AlternateUnlock = "\uF13E";

        /// <summary>
        /// FA_AlternateUser is U+F406 and FA_User is U+F007. FA_AlternateUserSlash U+F4FA is
        /// likewise unrelated to FA_UserSlash U+F506.
        /// </summary>
        public const string FA_AlternateUser = "\uf406";

        public const string FA_AlternateUserSlash = "\uF4FA";

        /// <summary>
        /// The utensil names fill U+F2E3 to U+F2E7: Fork, Knife, Spoon, then this Alternate at
        /// U+F2E6, then the plain FA_Utensils at U+F2E7.
        /// </summary>
        public const string FA_AlternateUtensils = "\uF2E6";

        public const string FA_AlternateVerticalEllipsis = "\uf39c";

        /// <summary>
        /// FA_AlternateWarehouse U+F495 is one above FA_Warehouse U+F494.
        /// </summary>
        public const string FA_AlternateWarehouse = "\uF495";

        /// <summary>
        /// FA_AlternateWavyMoneyBill U+F53B is one above FA_WavyMoneyBill U+F53A.
        /// </summary>
        public const string FA_AlternateWavyMoneyBill = "\uF53B";

        /// <summary>
        /// FA_AlternateWindow U+F40F lies between FA_Window U+F40E and FA_WindowClose U+F410.
        /// </summary>
        public const string FA_AlternateWindow = "\uF40F";

        public const string FA_AlternateWineGlas = "\uF5CE";

        /// <summary>
        /// The prefix Alternative sorts after every Alternate name, because 'i' follows 'e', so the
        /// three Alternative constants close the Alternate run. They hold ordinary values like the
        /// rest.
        /// </summary>
        public const string FA_AlternativeHomeLarge = "\uF80C";

        public const string FA_AlternativeLandmark = "\uf752";

        /// <summary>
        /// FA_AlternativeTrashRestore U+F82A is one above FA_TrashRestore U+F829.
        /// </summary>
        public const string FA_AlternativeTrashRestore = "\uF82A";

        public const string FA_Amazon = "\uf270";

        /// <summary>
        /// FA_AmazonPay U+F42C and FA_AmazonPayCreditCard U+F42D are consecutive.
        /// </summary>
        public const string FA_AmazonPay = "\uf42c";

        public const string FA_AmazonPayCreditCard = "\uf42d";

        public const string FA_AmazonWebServicesaws = "\uf375";

        /// <summary>
        /// The card names fill U+F1F0 through U+F1F5 but are scattered by name: Visa U+F1F0,
        /// Mastercard U+F1F1, Discover U+F1F2, this one U+F1F3, Paypal U+F1F4, Stripe U+F1F5.
        /// </summary>
        public const string FA_AmericanExpressCreditCard = "\uf1f3";

        public const string FA_AmericanSignLanguageInterpreting = "\uf2a3";

        public const string FA_Amilia = "\uf36d";

        public const string FA_Analytics = "\uf643";

        public const string FA_Anchor = "\uf13d";

        public const string FA_Android = "\uf17b";

        public const string FA_Angel = "\uf779";

        public const string FA_Angellist = "\uf209";

        /// <summary>
        /// The double angles take U+F100 to U+F103 in Left, Right, Up, Down order. The single
        /// angles in the FontAwesome4 block continue the run from U+F104 to U+F107 in the same
        /// order.
        /// </summary>
        public const string FA_AngleDoubleDown = "\uf103";

        public const string FA_AngleDoubleLeft = "\uf100";

        public const string FA_AngleDoubleRight = "\uf101";

        public const string FA_AngleDoubleUp = "\uf102";

        public const string FA_AngryCreative = "\uf36e";

        public const string FA_AngryFace = "\uf556";

        public const string FA_Angular = "\uf420";

        public const string FA_Ankh = "\uf644";

        public const string FA_AppStore = "\uf36f";

        public const string FA_Appnet = "\uf170";

        public const string FA_ApperSystemsAb = "\uf371";

        public const string FA_Apple = "\uf179";

        /// <summary>
        /// FA_AppleCrate at U+F6B1 starts a short run continued elsewhere by FA_Axe U+F6B2,
        /// FA_AxeBattle U+F6B3, FA_HoneyBadger U+F6B4 and FA_Bat U+F6B5.
        /// </summary>
        public const string FA_AppleCrate = "\uF6B1";

        public const string FA_ApplePay = "\uf415";

        public const string FA_ApplePayCreditCard = "\uf416";

        public const string FA_Archive = "\uf187";

        public const string FA_ArchiveFile = "\uf1c6";

        public const string FA_Archway = "\uf557";

        public const string FA_AreaChart = "\uf1fe";

        /// <summary>
        /// The circle arrows take U+F0A8 to U+F0AB in Left, Right, Up, Down order, directly after
        /// the pointing hands at U+F0A4 to U+F0A7.
        /// </summary>
        public const string FA_ArrowCircleDown = "\uf0ab";

        public const string FA_ArrowCircleLeft = "\uf0a8";

        public const string FA_ArrowCircleRight = "\uf0a9";

        public const string FA_ArrowCircleUp = "\uf0aa";

        /// <summary>
        /// The square arrows take U+F339 to U+F33C in Down, Left, Right, Up order, and
        /// FA_ArrowToBottom U+F33D follows.
        /// </summary>
        public const string FA_ArrowSquareDown = "\uf339";

        public const string FA_ArrowSquareLeft = "\uf33a";

        public const string FA_ArrowSquareRight = "\uf33b";

        public const string FA_ArrowSquareUp = "\uf33c";

        /// <summary>
        /// FA_ArrowFrom Bottom, Left, Right, Top take U+F342 to U+F345. Their Alternate forms are
        /// four above each, at U+F346 to U+F349.
        /// </summary>
        public const string FA_ArrowFromBottom = "\uf342";

        public const string FA_ArrowFromLeft = "\uf343";

        public const string FA_ArrowFromRight = "\uf344";

        public const string FA_ArrowFromTop = "\uf345";

        /// <summary>
        /// The plain ArrowTo values are U+F33D, U+F33E, U+F340 and U+F341, so ToLeft and ToRight
        /// are two apart rather than one.
        /// </summary>
        public const string FA_ArrowToBottom = "\uf33d";

        public const string FA_ArrowToLeft = "\uf33e";

        public const string FA_ArrowToRight = "\uf340";

        public const string FA_ArrowToTop = "\uf341";

        public const string FA_Arrows = "\uf047";

        /// <summary>
        /// FA_ArrowsHorizontal is U+F07E and FA_ArrowsVertical is U+F07D. FA_Arrows at U+F047 is
        /// unrelated to FA_AlternateArrows at U+F0B2.
        /// </summary>
        public const string FA_ArrowsHorizontal = "\uf07e";

        public const string FA_ArrowsVertical = "\uf07d";

        public const string FA_Artstation = "\uf77a";

        public const string FA_AssistiveListeningSystems = "\uf2a2";

        public const string FA_AsymmetrikLtd = "\uf372";

        public const string FA_At = "\uf1fa";

        public const string FA_Atlas = "\uf558";

        public const string FA_Atlassian = "\uf77b";

        public const string FA_Atom = "\uf5d2";

        /// <summary>
        /// FA_Atom U+F5D2 and FA_AtomAlt U+F5D3 are consecutive, and FA_Backpack U+F5D4 follows.
        /// </summary>
        public const string FA_AtomAlt = "\uf5d3";

        public const string FA_Audible = "\uf373";

        public const string FA_AudioDescription = "\uf29e";

        public const string FA_AudioFile = "\uf1c7";

        public const string FA_Autoprefixer = "\uf41c";

        public const string FA_Aviato = "\uf421";

        public const string FA_Award = "\uf559";

        public const string FA_Axe = "\uf6b2";

        public const string FA_AxeBattle = "\uf6b3";
        #region B
        /// <summary>
        /// The #region and #endregion lines only fold text in an editor, so moving a constant into
        /// another block changes nothing in the compiled class. The first few names in several
        /// blocks do not follow the alphabetical run of the rest.
        /// </summary>
        public const string FA_Bimobject = "\uf378";

        /// <summary>
        /// FA_Btc is U+F15A, the end of the currency run that starts at FA_EuroSign U+F153.
        /// FA_Bitcoin is U+F379.
        /// </summary>
        public const string FA_Btc = "\uf15a";

        public const string FA_Baby = "\uf77c";

        public const string FA_BabyCarriage = "\uf77d";

        public const string FA_Backpack = "\uf5d4";

        public const string FA_Backspace = "\uf55a";

        public const string FA_Bacon = "\uf7e5";

        /// <summary>
        /// FA_Bacteria U+E059 and FA_Bacterium U+E05A are in the low E0 page. Values there range
        /// down to U+E000, the first code point of the Private Use Area.
        /// </summary>
        public const string FA_Bacteria = "\uE059";

        public const string FA_Bacterium = "\uE05A";

        /// <summary>
        /// FA_Badge U+F335 and FA_CheckBadge U+F336 are adjacent. FA_BadgeDollar U+F645 and
        /// FA_BadgePercent U+F646 form a separate adjacent pair.
        /// </summary>
        public const string FA_Badge = "\uf335";

        public const string FA_BadgeDollar = "\uf645";

        public const string FA_BadgePercent = "\uf646";

        public const string FA_Bah = "\uf666";

        /// <summary>
        /// FA_BalanceScale is U+F24E. The weighted variants are U+F515 and U+F516, with left below
        /// right.
        /// </summary>
        public const string FA_BalanceScale = "\uf24e";

        public const string FA_BalanceScaleleftWeighted = "\uf515";

        public const string FA_BalanceScalerightWeighted = "\uf516";

        public const string FA_BallPile = "\uf77e";

        /// <summary>
        /// FA_Ballot U+F732, FA_BallotCheck U+F733, FA_BoothWithCurtain U+F734 and FA_BoxBallot
        /// U+F735 are consecutive.
        /// </summary>
        public const string FA_Ballot = "\uf732";

        public const string FA_BallotCheck = "\uf733";

        public const string FA_BandAid = "\uf462";

        public const string FA_Bandcamp = "\uf2d5";

        public const string FA_Banjo = "\uf8a3";

        public const string FA_BarChart = "\uF080";

        public const string FA_BarcodeRead = "\uf464";

        public const string FA_BarcodeScan = "\uf465";

        public const string FA_Bars = "\uF0C9";

        /// <summary>
        /// The sports names fill U+F432 to U+F439 across the B and C letters: Baseball,
        /// BaseballBall, BasketballBall, BasketballHoop, BowlingBall, BowlingPins, BoxingGlove,
        /// then FA_Chess.
        /// </summary>
        public const string FA_Baseball = "\uf432";

        public const string FA_BaseballBall = "\uf433";

        public const string FA_BasketballBall = "\uf434";

        public const string FA_BasketballHoop = "\uF435";

        public const string FA_Bat = "\uf6b5";

        public const string FA_Bath = "\uf2cd";

        /// <summary>
        /// The battery code points rise as the fill named in each constant drops: Full U+F240, 34
        /// U+F241, 12 U+F242, 14 U+F243, Empty U+F244. The order of the lines follows the names
        /// instead.
        /// </summary>
        public const string FA_Battery12Full = "\uf242";

        public const string FA_Battery14Full = "\uf243";

        public const string FA_Battery34Full = "\uf241";

        /// <summary>
        /// FA_BatteryBolt U+F376 and FA_BatterySlash U+F377 sit outside the U+F240 to U+F244 fill
        /// run.
        /// </summary>
        public const string FA_BatteryBolt = "\uF376";

        public const string FA_BatteryEmpty = "\uf244";

        public const string FA_BatteryFull = "\uf240";

        public const string FA_BatterySlash = "\uF377";

        public const string FA_BattleHelmet = "\uf6eb";

        public const string FA_Battlenet = "\uf835";

        public const string FA_BeamingFaceWithSmilingEyes = "\uF5B8";

        public const string FA_Bed = "\uF236";

        /// <summary>
        /// FA_AlternateBed U+F8F7, FA_Bunkbed U+F8F8 and FA_BedEmpty U+F8F9 are consecutive. FA_Bed
        /// is U+F236.
        /// </summary>
        public const string FA_BedEmpty = "\uf8f9";

        public const string FA_Behance = "\uf1b4";

        public const string FA_BehanceSquare = "\uf1b5";

        /// <summary>
        /// FA_BellExclamation U+F848 and FA_BellPlus U+F849 are adjacent. FA_BellOn is U+F8FA,
        /// FA_BellSlash is U+F1F6, and FA_Bell is U+F0F3 in the FontAwesome4 block.
        /// </summary>
        public const string FA_BellExclamation = "\uf848";

        public const string FA_BellOn = "\uf8fa";

        public const string FA_BellPlus = "\uf849";

        /// <summary>
        /// FA_BellSchool U+F5D5 and FA_BellSchoolSlash U+F5D6 follow FA_Backpack U+F5D4.
        /// </summary>
        public const string FA_BellSchool = "\uf5d5";

        public const string FA_BellSchoolSlash = "\uf5d6";

        public const string FA_BellSlash = "\uf1f6";

        public const string FA_Bells = "\uf77f";

        public const string FA_Betamax = "\uf8a4";

        public const string FA_BezierCurve = "\uF55B";

        public const string FA_Bible = "\uf647";

        public const string FA_Bicycle = "\uF206";

        /// <summary>
        /// FA_Biking U+F84A and FA_BikingMountain U+F84B lead straight into FA_BorderAll U+F84C.
        /// </summary>
        public const string FA_Biking = "\uF84a";

        public const string FA_BikingMountain = "\uF84b";

        public const string FA_Binoculars = "\uF1E5";

        public const string FA_Biohazard = "\uf780";

        public const string FA_BirthdayCake = "\uF1FD";

        public const string FA_Bitbucket = "\uf171";

        public const string FA_Bitcoin = "\uf379";

        public const string FA_Bity = "\uf37a";

        public const string FA_BlackWidowSpider = "\uF718";

        public const string FA_Blackberry = "\uf37b";

        public const string FA_Blanket = "\uF498";

        public const string FA_Blender = "\uf517";

        public const string FA_BlenderPhone = "\uf6b6";

        public const string FA_Blind = "\uF29D";

        /// <summary>
        /// FA_Blinds, FA_BlindsOpen and FA_BlindsRaised take U+F8FB to U+F8FD. FA_CameraHome U+F8FE
        /// and FA_Caravan U+F8FF follow, and U+F8FF is the last code point of the Private Use Area.
        /// </summary>
        public const string FA_Blinds = "\uF8fb";

        public const string FA_BlindsOpen = "\uF8fc";

        public const string FA_BlindsRaised = "\uF8fd";

        public const string FA_Blog = "\uf781";

        public const string FA_Blogger = "\uf37c";

        public const string FA_BloggerB = "\uf37d";

        public const string FA_Bluetooth = "\uf294";

        public const string FA_Bomb = "\uF1E2";

        public const string FA_Bone = "\uF5D7";

        public const string FA_BoneBreak = "\uF5D8";

        public const string FA_Bong = "\uF55C";

        /// <summary>
        /// FA_BookOpen U+F518, FA_BroadcastTower U+F519, FA_Broom U+F51A and FA_Chalkboard U+F51B
        /// are consecutive across two letter blocks.
        /// </summary>
        public const string FA_BookOpen = "\uF518";

        public const string FA_BookReader = "\uF5DA";

        /// <summary>
        /// FA_BookOfSpells at U+F6B8 is listed before FA_BookOfTheDead at U+F6B7, although its
        /// value is one higher.
        /// </summary>
        public const string FA_BookOfSpells = "\uf6b8";

        public const string FA_BookOfTheDead = "\uf6b7";

        public const string FA_BookWithHeart = "\uF499";

        public const string FA_BookWithUser = "\uF7E7";

        public const string FA_Books = "\uF5DB";

        public const string FA_Boombox = "\uF8A5";

        public const string FA_Boot = "\uf782";

        public const string FA_BoothWithCurtain = "\uf734";

        public const string FA_Bootstrap = "\uf836";

        /// <summary>
        /// The border names take U+F84C to U+F855 in name order from All to Top. The two center
        /// variants sit apart at U+F89C and U+F89D.
        /// </summary>
        public const string FA_BorderAll = "\uF84C";

        public const string FA_BorderBottom = "\uF84D";

        public const string FA_BorderCenterHorizontal = "\uF89C";

        public const string FA_BorderCenterVertical = "\uF89D";

        public const string FA_BorderInner = "\uF84E";

        public const string FA_BorderLeft = "\uF84F";

        public const string FA_BorderNone = "\uF850";

        public const string FA_BorderOuter = "\uF851";

        public const string FA_BorderRight = "\uF852";

        public const string FA_BorderStyle = "\uF853";

        public const string FA_BorderStyleAlt = "\uF854";

        public const string FA_BorderTop = "\uF855";

        public const string FA_BowArrow = "\uf6b9";

        public const string FA_BowlingBall = "\uf436";

        public const string FA_BowlingPins = "\uf437";

        /// <summary>
        /// FA_Box U+F466, FA_BoxCheck U+F467 and FA_Boxes U+F468 are consecutive. The other box
        /// variants run U+F49B to U+F4A0, bracketed by FA_AlternateBox U+F49A and FA_AlternateBoxes
        /// U+F4A1.
        /// </summary>
        public const string FA_Box = "\uF466";

        public const string FA_BoxBallot = "\uf735";

        public const string FA_BoxCheck = "\uf467";

        public const string FA_BoxFragile = "\uF49B";

        public const string FA_BoxFull = "\uF49C";

        public const string FA_BoxOpen = "\uF49E";

        public const string FA_BoxUp = "\uF49F";

        public const string FA_BoxWithHeart = "\uF49D";

        public const string FA_BoxWithUsDollar = "\uF4A0";

        public const string FA_Boxes = "\uF468";

        public const string FA_BoxingGlove = "\uF438";

        public const string FA_Brackets = "\uF7E9";

        public const string FA_Braille = "\uF2A1";

        public const string FA_Brain = "\uF5DC";

        public const string FA_BreadSlice = "\uF7EC";

        public const string FA_Briefcase = "\uF0b1";

        /// <summary>
        /// FA_BringForward U+F856, FA_BringFront U+F857 and FA_BurgerAndSoda U+F858 are
        /// consecutive.
        /// </summary>
        public const string FA_BringForward = "\uF856";

        public const string FA_BringFront = "\uF857";

        public const string FA_BroadcastTower = "\uF519";

        public const string FA_Broom = "\uF51a";

        public const string FA_Browser = "\uF37e";

        public const string FA_Brush = "\uF55d";

        public const string FA_Buffer = "\uf837";

        public const string FA_Bug = "\uF188";

        public const string FA_Building = "\uF1ad";

        public const string FA_Bullseye = "\uF140";

        public const string FA_BullseyeArrow = "\uF648";

        public const string FA_BullseyePointer = "\uF649";

        public const string FA_Bunkbed = "\uF8f8";

        public const string FA_BurgerAndSoda = "\uF858";

        /// <summary>
        /// FA_Burn is U+F46A, between FA_MedicalBriefcase U+F469 and FA_Capsules U+F46B.
        /// </summary>
        public const string FA_Burn = "\uf46a";

        public const string FA_Burrito = "\uF7ED";

        public const string FA_Bus = "\uF207";

        public const string FA_BusAlt = "\uF55e";

        public const string FA_BusSchool = "\uF5DD";

        public const string FA_BusinessTime = "\uF64a";

        public const string FA_BuyNLarge = "\uF8A6";

        public const string FA_Buysellads = "\uf20d";

        public const string FA_BrombelExperteGmbhCoKg = "\uF37f";
        #endregion
        #region C

        /// <summary>
        /// FA_Cctv is U+F8AC, part of the long U+F8A1 to U+F8BF run that is scattered over many
        /// letters.
        /// </summary>
        public const string FA_Cctv = "\uF8ac";

        public const string FA_Css3Logo = "\uf13c";

        public const string FA_Cactus = "\uF8a7";

        public const string FA_Calculator = "\uf1ec";

        public const string FA_CalculatorWatch = "\uF8f0";

        /// <summary>
        /// FA_Calendar is U+F133. The plus, minus, times and check variants take U+F271 to U+F274
        /// in that order.
        /// </summary>
        public const string FA_Calendar = "\uf133";

        public const string FA_CalendarCheck = "\uf274";

        public const string FA_CalendarEdit = "\uF333";

        public const string FA_CalendarExclamation = "\uF334";

        public const string FA_CalendarMinus = "\uf272";

        public const string FA_CalendarPlus = "\uf271";

        public const string FA_CalendarStar = "\uF736";

        public const string FA_CalendarTimes = "\uF273";

        /// <summary>
        /// FA_CalendarWithDayFocus U+F783 and FA_CalendarWithWeekFocus U+F784 are adjacent, and
        /// FA_CanadianMapleLeaf U+F785 follows.
        /// </summary>
        public const string FA_CalendarWithDayFocus = "\uF783";

        public const string FA_CalendarWithWeekFocus = "\uF784";

        public const string FA_Camcorder = "\uF8A8";

        public const string FA_CameraHome = "\uF8fe";

        /// <summary>
        /// A single escape may mix cases, as in U+F6BA written with a lower-case b and an
        /// upper-case A. It is still one character, and FA_Campground U+F6BB, FA_CandleHolder
        /// U+F6BC and FA_CandyCorn U+F6BD follow it.
        /// </summary>
        public const string FA_Campfire = "\uf6bA";

        public const string FA_Campground = "\uF6bB";

        public const string FA_CanadianMapleLeaf = "\uf785";

        public const string FA_CandleHolder = "\uf6bC";

        public const string FA_CandyCane = "\uf786";

        public const string FA_CandyCorn = "\uf6bD";

        public const string FA_Cannabis = "\uf55f";

        public const string FA_Capsules = "\uf46b";

        /// <summary>
        /// FA_Car is U+F1B9. The car variants from Battery to Wash take U+F5DF to U+F5E6, just
        /// after FA_AlternateCar U+F5DE.
        /// </summary>
        public const string FA_Car = "\uf1b9";

        public const string FA_CarBattery = "\uf5df";

        public const string FA_CarBump = "\uf5e0";

        public const string FA_CarCrash = "\uf5e1";

        public const string FA_CarGarage = "\uf5e2";

        public const string FA_CarMechanic = "\uf5e3";

        public const string FA_CarSide = "\uf5e4";

        public const string FA_CarTilt = "\uf5e5";

        public const string FA_CarWash = "\uf5e6";

        /// <summary>
        /// FA_CarAndBuilding U+F859, FA_CarAndBus U+F85A, FA_Cars U+F85B and FA_Coin U+F85C are
        /// consecutive.
        /// </summary>
        public const string FA_CarAndBuilding = "\uf859";

        public const string FA_CarAndBus = "\uf85a";

        /// <summary>
        /// FA_Caravan holds U+F8FF, the highest code point in the Private Use Area, and the next
        /// name, FA_CaravanAlternate, holds U+E000, the lowest. Between them these two span the
        /// whole range.
        /// </summary>
        public const string FA_Caravan = "\uF8FF";

        public const string FA_CaravanAlternate = "\uE000";

        public const string FA_CardboardVr = "\uf729";

        /// <summary>
        /// The caret circles are U+F32D Down, U+F32E Left, U+F330 Right and U+F331 Up, so Left and
        /// Right are two apart.
        /// </summary>
        public const string FA_CaretCircleDown = "\uF32D";

        public const string FA_CaretCircleLeft = "\uF32E";

        public const string FA_CaretCircleRight = "\uF330";

        public const string FA_CaretCircleUp = "\uF331";

        /// <summary>
        /// The plain carets take U+F0D7 to U+F0DA in Down, Up, Left, Right order, an order that
        /// differs from the circle and square carets.
        /// </summary>
        public const string FA_CaretDown = "\uF0D7";

        public const string FA_CaretLeft = "\uF0D9";

        public const string FA_CaretRight = "\uF0DA";

        /// <summary>
        /// The caret squares are Down U+F150, Up U+F151 and Right U+F152, while Left stands apart
        /// at U+F191.
        /// </summary>
        public const string FA_CaretSquareDown = "\uF150";

        public const string FA_CaretSquareLeft = "\uF191";

        public const string FA_CaretSquareRight = "\uF152";

        public const string FA_CaretSquareUp = "\uF151";

        public const string FA_CaretUp = "\uF0D8";

        public const string FA_Carrot = "\uF787";

        public const string FA_Cars = "\uF85b";

        public const string FA_CashRegister = "\uF788";

        public const string FA_CassetteTape = "\uF8ab";

        public const string FA_Cat = "\uF6bE";

        public const string FA_Cauldron = "\uF6bF";

        public const string FA_Centercode = "\uf380";

        public const string FA_Centos = "\uf789";

        public const string FA_Chair = "\uF6c0";

        public const string FA_Chalkboard = "\uF51B";

        public const string FA_ChalkboardTeacher = "\uF51C";

        public const string FA_ChargingStation = "\uF5e7";

        public const string FA_ChartLineFile = "\uF659";

        public const string FA_ChatWithDoctor = "\uF82e";

        /// <summary>
        /// FA_Check U+F00C and FA_Times U+F00D are adjacent, and FA_SearchPlus U+F00E follows them.
        /// </summary>
        public const string FA_Check = "\uF00C";

        public const string FA_CheckBadge = "\uF336";

        /// <summary>
        /// The circled signs fill U+F055 to U+F05A: Plus, Minus, Times, Check, Question, Info.
        /// </summary>
        public const string FA_CheckCircle = "\uF058";

        public const string FA_CheckFile = "\uF316";

        /// <summary>
        /// FA_CheckSquare U+F14A, FA_PenSquare U+F14B, FA_ExternalLinkSquare U+F14C, FA_ShareSquare
        /// U+F14D and FA_Compass U+F14E are consecutive.
        /// </summary>
        public const string FA_CheckSquare = "\uF14a";

        public const string FA_Cheese = "\uF7EF";

        public const string FA_Cheeseburger = "\uf7f1";

        public const string FA_ChefHat = "\uF86B";

        /// <summary>
        /// The plain chess names are each one below their Alternate forms. FA_Chess U+F439 and
        /// FA_ChessBoard U+F43C have no Alternate.
        /// </summary>
        public const string FA_Chess = "\uf439";

        public const string FA_ChessBishop = "\uF43A";

        public const string FA_ChessBoard = "\uf43c";

        public const string FA_ChessClock = "\uf43d";

        public const string FA_ChessKing = "\uf43F";

        public const string FA_ChessKnight = "\uf441";

        public const string FA_ChessPawn = "\uf443";

        public const string FA_ChessQueen = "\uf445";

        public const string FA_ChessRook = "\uf447";

        /// <summary>
        /// The chevron circles run U+F137 Left, U+F138 Right, U+F139 Up, U+F13A Down. Their names
        /// appear in Down, Left, Right, Up order.
        /// </summary>
        public const string FA_ChevronCircleDown = "\uf13a";

        public const string FA_ChevronCircleLeft = "\uf137";

        public const string FA_ChevronCircleRight = "\uf138";

        public const string FA_ChevronCircleUp = "\uf139";

        /// <summary>
        /// The double chevrons take U+F322 to U+F325 in Down, Left, Right, Up order. The square
        /// chevrons follow the same order from U+F329 to U+F32C.
        /// </summary>
        public const string FA_ChevronDoubleDown = "\uf322";

        public const string FA_ChevronDoubleLeft = "\uf323";

        public const string FA_ChevronDoubleRight = "\uf324";

        public const string FA_ChevronDoubleUp = "\uf325";

        public const string FA_ChevronSquareDown = "\uf329";

        public const string FA_ChevronSquareLeft = "\uf32a";

        public const string FA_ChevronSquareRight = "\uf32b";

        public const string FA_ChevronSquareUp = "\uf32c";

        public const string FA_Child = "\uf1ae";

        public const string FA_Chimney = "\uf78b";

        public const string FA_ChristmasStar = "\uF7d4";

        public const string FA_ChristmasTree = "\uF7DB";

        public const string FA_Chrome = "\uf268";

        public const string FA_Chromecast = "\uf838";

        public const string FA_Church = "\uF51D";

        /// <summary>
        /// FA_Circle is U+F111 and FA_CircleNotched is U+F1CE.
        /// </summary>
        public const string FA_Circle = "\uf111";

        public const string FA_CircleNotched = "\uF1CE";

        public const string FA_City = "\uF64f";

        public const string FA_Clarinet = "\uF8ad";

        public const string FA_ClassicComputer = "\uF8b1";

        public const string FA_ClawMarks = "\uf6c2";

        /// <summary>
        /// FA_Clipboard is U+F328. The list, check and prescription variants are U+F46D, U+F46C and
        /// U+F5E8, and the two with a check or user are U+F737 and U+F7F3.
        /// </summary>
        public const string FA_Clipboard = "\uF328";

        public const string FA_ClipboardList = "\uf46d";

        public const string FA_ClipboardListWithCheck = "\uF737";

        public const string FA_ClipboardPrescription = "\uf5e8";

        public const string FA_ClipboardWithCheck = "\uf46c";

        public const string FA_ClipboardWithUser = "\uF7F3";

        public const string FA_Clock = "\uF017";

        public const string FA_Clone = "\uF24D";

        public const string FA_ClosedCaptioning = "\uF20A";

        /// <summary>
        /// FA_Cloud is U+F0C2. FA_CloudDownload U+F0ED and FA_CloudUpload U+F0EE are adjacent.
        /// </summary>
        public const string FA_Cloud = "\uF0c2";

        public const string FA_CloudDownload = "\uF0ed";

        public const string FA_CloudMusic = "\uF8ae";

        public const string FA_CloudUpload = "\uF0ee";

        /// <summary>
        /// The cloud weather names fill U+F738 to U+F746 without gaps, from FA_CloudWithDrizzle to
        /// FA_CloudsWithSun. FA_CloudWithaChanceOfMeatball U+F73B sits inside that run.
        /// </summary>
        public const string FA_CloudWithaChanceOfMeatball = "\uF73B";

        public const string FA_CloudWithDrizzle = "\uF738";

        public const string FA_CloudWithHail = "\uF739";
        
        /// <summary>
        /// FA_CloudWithHeavyShowers U+F740 is listed before FA_CloudWithMixedHail U+F73A because
        /// the list goes by name. Numerically it follows FA_CloudWithShowers U+F73F.
        /// </summary>
        public const string FA_CloudWithHeavyShowers = "\uF740";

        public const string FA_CloudWithMixedHail = "\uF73A";

        /// <summary>
        /// FA_CloudWithMoon U+F6C3, FA_CloudWithSun U+F6C4, FA_ToGoCoffee U+F6C5 and FA_Coffin
        /// U+F6C6 are consecutive.
        /// </summary>
        public const string FA_CloudWithMoon = "\uf6c3";

        public const string FA_CloudWithMoonAndRain = "\uF73C";

        public const string FA_CloudWithRain = "\uF73D";

        public const string FA_CloudWithRainbow = "\uF73E";

        public const string FA_CloudWithShowers = "\uF73F";

        public const string FA_CloudWithSleet = "\uF741";

        public const string FA_CloudWithSnow = "\uF742";

        public const string FA_CloudWithSun = "\uf6c4";

        public const string FA_CloudWithSunAndRain = "\uf743";

        public const string FA_Clouds = "\uF744";

        public const string FA_CloudsWithMoon = "\uF745";

        public const string FA_CloudsWithSun = "\uF746";

        public const string FA_Cloudsmith = "\uf384";

        public const string FA_Club = "\uF327";

        public const string FA_Cocktail = "\uF561";

        /// <summary>
        /// FA_Code is U+F121 and FA_CodeBranch is U+F126. FA_CodeCommit U+F386 and FA_CodeMerge
        /// U+F387 form their own pair.
        /// </summary>
        public const string FA_Code = "\uf121";

        public const string FA_CodeBranch = "\uf126";

        public const string FA_CodeCommit = "\uF386";

        public const string FA_CodeFile = "\uF1C9";

        public const string FA_CodeMerge = "\uF387";

        public const string FA_Codepen = "\uf1cb";

        public const string FA_CodiePie = "\uf284";

        public const string FA_Coffee = "\uf0f4";

        /// <summary>
        /// FA_CoffeePot U+E002, FA_Comet U+E003, FA_FanTable U+E004 and FA_Faucet U+E005 continue
        /// the run that starts at FA_CaravanAlternate U+E000 and FA_SpaceCat U+E001.
        /// </summary>
        public const string FA_CoffeePot = "\uE002";

        public const string FA_Coffin = "\uF6C6";

        public const string FA_CoffinWithCross = "\uE051";

        /// <summary>
        /// FA_Coin is U+F85C and FA_Coins is U+F51E.
        /// </summary>
        public const string FA_Coin = "\uf85c";

        public const string FA_Coins = "\uF51e";

        public const string FA_Columns = "\uF0Db";

        public const string FA_Comet = "\uE003";

        public const string FA_CommentAltDollar = "\uF650";

        /// <summary>
        /// The plain comment variants take U+F4AC to U+F4B5. Subtracting ten from any of them gives
        /// the matching Alternate comment value.
        /// </summary>
        public const string FA_CommentCheck = "\uF4AC";

        public const string FA_CommentDollar = "\uF651";

        public const string FA_CommentDots = "\uF4AD";

        public const string FA_CommentEdit = "\uF4AE";

        public const string FA_CommentExclamation = "\uF4AF";

        public const string FA_CommentLines = "\uF4B0";

        public const string FA_CommentMinus = "\uF4B1";

        public const string FA_CommentMusic = "\uF8b0";

        public const string FA_CommentPlus = "\uF4B2";

        public const string FA_CommentSlash = "\uF4B3";

        public const string FA_CommentSmile = "\uF4B4";

        public const string FA_CommentTimes = "\uF4B5";

        public const string FA_CommentsDollar = "\uF653";

        public const string FA_CompactDisc = "\uf51f";

        public const string FA_Compass = "\uF14e";

        public const string FA_CompassSlash = "\uf5e9";

        /// <summary>
        /// FA_Compress is U+F066 and FA_CompressWide is U+F326. FA_ExpandWide U+F320 is the nearby
        /// counterpart.
        /// </summary>
        public const string FA_Compress = "\uF066";

        public const string FA_CompressWide = "\uF326";

        public const string FA_ComputerSpeaker = "\uF8b2";

        public const string FA_ConciergeBell = "\uF562";

        public const string FA_Confluence = "\uf78d";

        public const string FA_ConnectDevelop = "\uf20e";

        public const string FA_Construction = "\uF85d";

        public const string FA_ConstructionWorker = "\uF82c";

        public const string FA_ContainerStorage = "\uF4b7";

        public const string FA_Contao = "\uf26d";

        public const string FA_ConveyorBelt = "\uF46E";

        public const string FA_CookedFish = "\uF7FE";

        public const string FA_Cookie = "\uF563";

        public const string FA_CookieBite = "\uF564";

        public const string FA_Copy = "\uF0c5";

        public const string FA_Copyright = "\uF1F9";

        public const string FA_Corn = "\uF6C7";

        public const string FA_CottonBureau = "\uF89E";

        public const string FA_Couch = "\uF4b8";

        public const string FA_CoveredWagon = "\uF8ee";

        public const string FA_Cow = "\uF6C8";

        public const string FA_CowSkull = "\uF8DE";

        public const string FA_Cowbell = "\uF8b3";

        public const string FA_CowbellMore = "\uF8b4";

        public const string FA_CowboyHat = "\uF8c0";

        public const string FA_CowboyHatSide = "\uF8c1";

        /// <summary>
        /// The Creative Commons family spans U+F4E7 to U+F4F3: Attribution U+F4E7, Noncommercial
        /// U+F4E8, its euro and yen forms U+F4E9 and U+F4EA, NoDerivativeWorks U+F4EB, and so on to
        /// Cc0 at U+F4F3. FA_CreativeCommons itself is U+F25E.
        /// </summary>
        public const string FA_CreativeCommons = "\uF25E";

        public const string FA_CreativeCommonsAttribution = "\uF4E7";

        public const string FA_CreativeCommonsCc0 = "\uF4f3";

        public const string FA_CreativeCommonsNoDerivativeWorks = "\uF4EB";

        public const string FA_CreativeCommonsNoncommercial = "\uF4e8";

        public const string FA_CreativeCommonsNoncommercialeuroSign = "\uF4e9";

        public const string FA_CreativeCommonsNoncommercialyenSign = "\uF4EA";

        public const string FA_CreativeCommonsPublicDomain = "\uF4EC";

        public const string FA_CreativeCommonsRemix = "\uF4EE";

        public const string FA_CreativeCommonsSampling = "\uF4F0";

        public const string FA_CreativeCommonsShare = "\uF4F2";

        public const string FA_CreativeCommonsShareAlike = "\uF4EF";

        /// <summary>
        /// FA_CreditCard is U+F09D. FA_CreditCardBlank U+F389 and FA_CreditCardFront U+F38A are
        /// adjacent.
        /// </summary>
        public const string FA_CreditCard = "\uF09d";

        public const string FA_CreditCardBlank = "\uF389";

        public const string FA_CreditCardFront = "\uF38A";

        public const string FA_Cricket = "\uF449";

        public const string FA_CriticalRole = "\uF6c9";

        public const string FA_Croissant = "\uF7F6";

        public const string FA_Cross = "\uF654";

        public const string FA_Crosshairs = "\uF05b";

        public const string FA_Crow = "\uF520";

        public const string FA_Crown = "\uF521";

        public const string FA_Crutch = "\uF7F7";

        public const string FA_Crutches = "\uF7F8";

        public const string FA_CryingFace = "\uF5B3";

        /// <summary>
        /// FA_Cube U+F1B2 and FA_Cubes U+F1B3 are adjacent.
        /// </summary>
        public const string FA_Cube = "\uF1b2";

        public const string FA_Cubes = "\uf1b3";

        public const string FA_Curling = "\uF44a";

        public const string FA_CurlyBrackets = "\uF7EA";

        public const string FA_Cut = "\uF0c4";

        public const string FA_Cuttlefish = "\uf38c";
        #endregion
        #region D
        /// <summary>
        /// FA_DdBeyond U+F6CA, FA_Dagger U+F6CB and FA_Dev U+F6CC are consecutive despite the name
        /// order, and the polyhedral dice follow from U+F6CD.
        /// </summary>
        public const string FA_DdBeyond = "\uF6ca";

        public const string FA_Dev = "\uF6cc";

        public const string FA_Dhl = "\uf790";

        public const string FA_Dna = "\uF471";

        public const string FA_Dagger = "\uF6cb";

        public const string FA_DamagedHouse = "\uF6f1";

        public const string FA_Dashcube = "\uF210";

        public const string FA_Database = "\uF1C0";

        public const string FA_Deaf = "\uF2a4";

        public const string FA_Debug = "\uF7f9";

        public const string FA_Deer = "\uF78e";

        public const string FA_DeerRudolph = "\uF78f";

        public const string FA_Deezer = "\uE077";

        public const string FA_Delicious = "\uF1a5";

        public const string FA_Democrat = "\uF747";

        public const string FA_Deskpro = "\uf38f";

        public const string FA_Desktop = "\uF108";

        public const string FA_Dewpoint = "\uF748";

        public const string FA_Dharmachakra = "\uF655";

        public const string FA_Diagnoses = "\uF470";

        public const string FA_Diamond = "\uF219";

        public const string FA_Diaspora = "\uf791";

        /// <summary>
        /// FA_Dice is U+F522. The spelled-out die faces take U+F523 to U+F528 in alphabetical word
        /// order (Five, Four, One, Six, Three, Two), so the values do not follow the face numbers.
        /// </summary>
        public const string FA_Dice = "\uF522";

        /// <summary>
        /// The polyhedral dice take U+F6CD to U+F6D2 in ordinal name order, D10, D12, D20, D4, D6,
        /// D8, so D4 at U+F6D0 comes after D20.
        /// </summary>
        public const string FA_DiceD10 = "\uF6cd";

        public const string FA_DiceD12 = "\uF6ce";

        public const string FA_DiceD20 = "\uF6cf";

        public const string FA_DiceD4 = "\uF6d0";

        public const string FA_DiceD6 = "\uF6d1";

        public const string FA_DiceD8 = "\uF6d2";

        public const string FA_DiceFive = "\uF523";

        public const string FA_DiceFour = "\uF524";

        public const string FA_DiceOne = "\uF525";

        public const string FA_DiceSix = "\uF526";

        public const string FA_DiceThree = "\uF527";

        public const string FA_DiceTwo = "\uF528";

        public const string FA_DiggLogo = "\uf1a6";

        public const string FA_Digging = "\uF85e";

        public const string FA_DigitalOcean = "\uf391";

        public const string FA_DigitalTachograph = "\uF566";

        public const string FA_DinersClubCreditCard = "\uf24c";

        public const string FA_Diploma = "\uF5ea";

        public const string FA_Directions = "\uf5eb";

        public const string FA_DiscDrive = "\uF8b5";

        public const string FA_Discord = "\uf392";

        public const string FA_Discourse = "\uf393";

        public const string FA_DiscoverCreditCard = "\uf1f2";

        public const string FA_Disease = "\uF7fa";

        public const string FA_Divide = "\uF529";

        public const string FA_DizzyFace = "\uF567";

        public const string FA_DoNotEnter = "\uF5ec";

        public const string FA_Dochub = "\uf394";

        public const string FA_Docker = "\uf395";

        public const string FA_Doctor = "\uf0f0";

        public const string FA_Dog = "\uF6d3";

        /// <summary>
        /// The currency signs fill U+F153 to U+F15A: Euro, Pound, Dollar, IndianRupee, Yen, Ruble,
        /// Won, Btc.
        /// </summary>
        public const string FA_DollarSign = "\uF155";

        /// <summary>
        /// FA_Dolly U+F472 and FA_DollyEmpty U+F473 open the dolly run that ends at
        /// FA_DollyFlatbedEmpty U+F476.
        /// </summary>
        public const string FA_Dolly = "\uF472";

        public const string FA_DollyEmpty = "\uF473";

        public const string FA_DollyFlatbed = "\uF474";

        public const string FA_DollyFlatbedEmpty = "\uF476";

        public const string FA_Donate = "\uF4b9";

        /// <summary>
        /// FA_DoorClosed U+F52A and FA_DoorOpen U+F52B are followed by FA_Equals U+F52C, FA_Feather
        /// U+F52D, FA_Frog U+F52E and FA_GasPump U+F52F.
        /// </summary>
        public const string FA_DoorClosed = "\uF52a";

        public const string FA_DoorOpen = "\uF52b";

        public const string FA_DotCircle = "\uF192";

        public const string FA_DoubleCheck = "\uF560";

        public const string FA_Dove = "\uF4BA";

        public const string FA_Download = "\uF019";

        public const string FA_Draft2digital = "\uf396";

        public const string FA_DraftingCompass = "\uF568";

        public const string FA_Dragon = "\uF6d5";

        /// <summary>
        /// FA_DrawCircle, FA_DrawPolygon and FA_DrawSquare take U+F5ED to U+F5EF.
        /// </summary>
        public const string FA_DrawCircle = "\uF5ed";

        public const string FA_DrawPolygon = "\uF5ee";

        public const string FA_DrawSquare = "\uF5ef";

        public const string FA_Dreidel = "\uF792";

        public const string FA_Dribbble = "\uf17d";

        public const string FA_DribbbleSquare = "\uf397";

        public const string FA_Drone = "\uF85f";

        public const string FA_Dropbox = "\uf16b";

        public const string FA_Drum = "\uF569";

        public const string FA_DrumSteelpan = "\uF56A";

        public const string FA_Drumstick = "\uF6d6";

        public const string FA_DrumstickWithBiteTakenOut = "\uF6d7";

        public const string FA_DrupalLogo = "\uf1a9";

        public const string FA_Dryer = "\uF861";

        public const string FA_Duck = "\uF6d8";

        public const string FA_Dumbbell = "\uF44b";

        public const string FA_Dumpster = "\uF793";

        public const string FA_DumpsterFire = "\uF794";

        public const string FA_Dungeon = "\uF6d9";

        public const string FA_DungeonsDragons = "\uf38d";

        public const string FA_Dyalog = "\uf399";
        #endregion
        #region E

        public const string FA_Ear = "\uF5f0";

        public const string FA_EarMuffs = "\uF795";

        public const string FA_Earlybirds = "\uf39a";

        public const string FA_Eclipse = "\uF749";

        public const string FA_EdgeBrowser = "\uF282";

        public const string FA_EdgeLegacyBrowser = "\uE078";

        /// <summary>
        /// FA_Edit is U+F044 and FA_EditFile is U+F31C. The file-marked names take U+F316 to
        /// U+F31C: Check U+F316, Times U+F317, Minus U+F318, Plus U+F319, Exclamation U+F31A.
        /// </summary>
        public const string FA_Edit = "\uF044";

        public const string FA_EditFile = "\uF31c";

        public const string FA_Egg = "\uF7FB";

        public const string FA_Elementor = "\uf430";

        public const string FA_Elephant = "\uF6DA";

        public const string FA_Ello = "\uf5f1";

        public const string FA_Ember = "\uf423";

        public const string FA_EmptySet = "\uF656";

        public const string FA_EngineWarning = "\uf5f2";

        /// <summary>
        /// FA_Envelope is U+F0E0 and FA_EnvelopeOpen is U+F2B6. FA_EnvelopeOpenDollar U+F657 and
        /// FA_EnvelopeOpenText U+F658 are adjacent.
        /// </summary>
        public const string FA_Envelope = "\uF0e0";

        public const string FA_EnvelopeOpen = "\uF2B6";

        public const string FA_EnvelopeOpenDollar = "\uF657";

        public const string FA_EnvelopeOpenText = "\uF658";

        public const string FA_EnvelopeSquare = "\uf199";

        public const string FA_EnviraGallery = "\uf299";

        public const string FA_Equals = "\uF52C";

        public const string FA_Erlang = "\uF39d";

        public const string FA_Ethereum = "\uf42e";

        public const string FA_Ethernet = "\uF796";

        public const string FA_Etsy = "\uF2D7";

        public const string FA_EuroSign = "\uF153";

        public const string FA_Evernote = "\uF839";

        public const string FA_EvilEye = "\uF6DB";

        /// <summary>
        /// The document-type file names fill U+F1C1 to U+F1C9: Pdf, Word, Excel, Powerpoint, Image,
        /// Archive, Audio, Video, Code.
        /// </summary>
        public const string FA_ExcelFile = "\uf1C3";

        public const string FA_Exchange = "\uf0ec";

        /// <summary>
        /// FA_ExclamationCircle is U+F06A, FA_ExclamationTriangle is U+F071, and FA_Exclamation is
        /// U+F12A in the FontAwesome4 block.
        /// </summary>
        public const string FA_ExclamationCircle = "\uF06a";

        public const string FA_ExclamationFile = "\uF31a";

        public const string FA_ExclamationSquare = "\uF321";

        public const string FA_ExclamationStar = "\uF2F3";

        public const string FA_ExclamationTriangle = "\uF071";

        /// <summary>
        /// FA_Expand is U+F065 and FA_ExpandArrows is U+F31D. FA_ExpandWide U+F320 sits two above
        /// FA_AlternateExpandArrows U+F31E.
        /// </summary>
        public const string FA_Expand = "\uF065";

        public const string FA_ExpandArrows = "\uF31D";

        public const string FA_ExpandWide = "\uF320";

        public const string FA_Expeditedssl = "\uf23e";

        public const string FA_ExternalLink = "\uF08e";

        public const string FA_ExternalLinkSquare = "\uF14c";

        /// <summary>
        /// FA_Eye is U+F06E and FA_EyeSlash is U+F070, two apart.
        /// </summary>
        public const string FA_Eye = "\uF06e";

        public const string FA_EyeDropper = "\uF1fb";

        public const string FA_EyeSlash = "\uF070";
        #endregion
        #region F

        /// <summary>
        /// The face names spread over U+F556 to U+F5C8 and are listed by name, so neighbouring
        /// lines such as U+F598 and U+F5A5 are not adjacent in value.
        /// </summary>
        public const string FA_FaceBlowingAKiss = "\uF598";

        public const string FA_FaceWithRollingEyes = "\uf5a5";

        public const string FA_FaceWithTearsOfJoy = "\uf588";

        public const string FA_FaceWithTongue = "\uF589";

        public const string FA_FaceWithoutMouth = "\uF5a4";

        public const string FA_Facebook = "\uf09a";

        public const string FA_FacebookF = "\uf39e";

        public const string FA_FacebookMessenger = "\uf39f";

        public const string FA_FacebookSquare = "\uf082";

        public const string FA_Fan = "\uF863";

        public const string FA_FanTable = "\uE004";

        public const string FA_FantasyFlightGames = "\uf6dc";

        public const string FA_Farm = "\uF864";

        public const string FA_FastRabbit = "\uF709";

        public const string FA_Faucet = "\uE005";

        public const string FA_FaucetDrip = "\uE006";

        public const string FA_Fax = "\uF1AC";

        public const string FA_Feather = "\uF52D";

        public const string FA_Fedex = "\uf797";

        public const string FA_Fedora = "\uf798";

        public const string FA_Female = "\uF182";

        public const string FA_FieldHockey = "\uF44c";

        public const string FA_Figma = "\uf799";

        /// <summary>
        /// FA_File U+F15B is one below FA_AlternateFile U+F15C.
        /// </summary>
        public const string FA_File = "\uF15b";

        public const string FA_FileCsv = "\uf6dd";

        public const string FA_FileCertificate = "\uF5F3";

        /// <summary>
        /// The file actions fill U+F56C to U+F574 (Contract, Download, Export, Import, Invoice,
        /// InvoiceWithUsDollar, Prescription, Signature, Upload). The run goes on through FA_Fill
        /// U+F575, FA_FillDrip U+F576, FA_Fingerprint U+F577, FA_Fish U+F578 and FA_FlushedFace
        /// U+F579.
        /// </summary>
        public const string FA_FileContract = "\uF56C";

        public const string FA_FileDownload = "\uF56d";

        public const string FA_FileExport = "\uF56e";

        public const string FA_FileImport = "\uF56f";

        public const string FA_FileInvoice = "\uF570";

        public const string FA_FileInvoiceWithUsDollar = "\uF571";

        public const string FA_FileMusic = "\uF8B6";

        public const string FA_FilePrescription = "\uF572";

        public const string FA_FileSearch = "\uF865";

        public const string FA_FileSignature = "\uF573";

        public const string FA_FileUpload = "\uF574";

        public const string FA_FilingCabinet = "\uF64b";

        public const string FA_Fill = "\uF575";

        public const string FA_FillDrip = "\uF576";

        public const string FA_Film = "\uF008";

        public const string FA_FilmCanister = "\uF8b7";

        public const string FA_Filter = "\uF0b0";

        public const string FA_Fingerprint = "\uF577";

        public const string FA_FireAndSmoke = "\uF74B";

        public const string FA_Firefox = "\uF269";

        public const string FA_FirefoxBrowser = "\uE007";

        public const string FA_Fireplace = "\uf79a";

        public const string FA_FirstAid = "\uF479";

        public const string FA_FirstOrder = "\uF2B0";

        public const string FA_Firstdraft = "\uF3A1";

        public const string FA_Fish = "\uF578";

        public const string FA_Flame = "\uF6df";

        public const string FA_Flashlight = "\uF8b8";

        public const string FA_Flask = "\uF0C3";

        public const string FA_FlaskPoison = "\uF6e0";

        public const string FA_FlaskPotion = "\uF6e1";

        public const string FA_Flickr = "\uf16e";

        public const string FA_Flipboard = "\uf44d";

        public const string FA_FloodedHouse = "\uF74F";

        public const string FA_Flower = "\uF7FF";

        public const string FA_FlowerDaffodil = "\uf800";

        public const string FA_FlowerTulip = "\uF801";

        public const string FA_FlushedFace = "\uF579";

        public const string FA_Flute = "\uF8b9";

        public const string FA_FluxCapacitor = "\uF8ba";

        public const string FA_Fly = "\uF417";

        public const string FA_Fog = "\uF74E";

        /// <summary>
        /// FA_Folder U+F07B and FA_FolderOpen U+F07C are adjacent. FA_FolderDownload U+E053 and
        /// FA_FolderUpload U+E054 sit in the low E0 page.
        /// </summary>
        public const string FA_Folder = "\uF07b";

        public const string FA_FolderDownload = "\uE053";

        /// <summary>
        /// FA_FolderMinus, FA_FolderPlus, FA_FolderTimes and FA_Folders take U+F65D to U+F660.
        /// </summary>
        public const string FA_FolderMinus = "\uF65D";

        public const string FA_FolderOpen = "\uF07c";

        public const string FA_FolderPlus = "\uF65E";

        public const string FA_FolderTimes = "\uF65F";

        public const string FA_FolderTree = "\uF802";

        public const string FA_FolderUpload = "\uE054";

        public const string FA_Folders = "\uF660";

        /// <summary>
        /// FA_FontAwesome is U+F2B4, while FA_FontAwesomeFlag U+F425 and FA_FontAwesomeFullLogo
        /// U+F4E6 stand alone.
        /// </summary>
        public const string FA_FontAwesome = "\uf2b4";

        public const string FA_FontAwesomeBlackTie = "\uF27E";

        public const string FA_FontAwesomeFlag = "\uf425";

        public const string FA_FontAwesomeFullLogo = "\uF4e6";

        public const string FA_FontCase = "\uF866";

        public const string FA_Fonticons = "\uf280";

        public const string FA_FonticonsFi = "\uf3a2";

        /// <summary>
        /// FA_FootballBall U+F44E, FA_FootballHelmet U+F44F, FA_GolfBall U+F450 and FA_GolfClub
        /// U+F451 are consecutive.
        /// </summary>
        public const string FA_FootballBall = "\uf44e";

        public const string FA_FootballHelmet = "\uf44f";

        public const string FA_Forklift = "\uf47a";

        public const string FA_FortAwesome = "\uF286";

        public const string FA_Forumbee = "\uf211";

        public const string FA_Foursquare = "\uf180";

        public const string FA_Fragile = "\uF4bb";

        public const string FA_Freebsd = "\uf3a4";

        public const string FA_FrenchFries = "\uF803";

        public const string FA_FriedEgg = "\uF7FC";

        public const string FA_Frog = "\uF52e";

        public const string FA_FrostyHead = "\uF79B";

        /// <summary>
        /// FA_SmilingFace U+F118, FA_FrowningFace U+F119 and FA_NeutralFace U+F11A are consecutive
        /// though listed under three different letters.
        /// </summary>
        public const string FA_FrowningFace = "\uF119";

        public const string FA_FrowningFaceWithOpenMouth = "\uF57a";

        public const string FA_FruitApple = "\uF5D1";

        public const string FA_Fulcrum = "\uF50B";

        public const string FA_Function = "\uF661";

        public const string FA_FunnelDollar = "\uF662";

        public const string FA_Futbol = "\uF1e3";
        #endregion
        #region G
        /// <summary>
        /// FA_GgCurrency U+F260 and FA_GgCurrencyCircle U+F261 are adjacent.
        /// </summary>
        public const string FA_GgCurrency = "\uF260";

        public const string FA_GgCurrencyCircle = "\uF261";

        public const string FA_GalacticEmpire = "\uF1D1";

        public const string FA_GalacticRepublic = "\uF50C";

        public const string FA_GalacticSenate = "\uF50D";

        public const string FA_Galaxy = "\uE008";

        public const string FA_GameBoard = "\uF867";

        public const string FA_Gamepad = "\uF11b";

        /// <summary>
        /// FA_Garage, FA_GarageCar and FA_GarageOpen take U+E009 to U+E00B, followed by FA_Heat
        /// U+E00C and FA_House U+E00D.
        /// </summary>
        public const string FA_Garage = "\uE009";

        public const string FA_GarageCar = "\uE00A";

        public const string FA_GarageOpen = "\uE00B";

        /// <summary>
        /// FA_GasPump is U+F52F and FA_GasPumpSlash is U+F5F4.
        /// </summary>
        public const string FA_GasPump = "\uF52f";

        public const string FA_GasPumpSlash = "\uF5f4";

        public const string FA_Gavel = "\uF0e3";

        public const string FA_Gem = "\uF3a5";

        public const string FA_Genderless = "\uF22D";

        public const string FA_GetPocket = "\uf265";

        public const string FA_Ghost = "\uF6e2";

        public const string FA_GiftCard = "\uF663";

        public const string FA_Gifts = "\uF79c";

        public const string FA_GingerbreadMan = "\uF79d";

        public const string FA_Git = "\uf1d3";

        public const string FA_GitAlt = "\uF841";

        public const string FA_GitSquare = "\uf1d2";

        public const string FA_Github = "\uf09b";

        public const string FA_GithubSquare = "\uf092";

        public const string FA_Gitkraken = "\uF3A6";

        public const string FA_Gitlab = "\uf296";

        public const string FA_Gitter = "\uf426";

        /// <summary>
        /// FA_Glass U+F804 has no numeric link to FA_MartiniGlass at U+F000.
        /// </summary>
        public const string FA_Glass = "\uF804";

        public const string FA_GlassChampagne = "\uf79e";

        public const string FA_GlassCheers = "\uf79f";

        public const string FA_GlassCitrus = "\uF869";

        public const string FA_GlassWhiskey = "\uf7a0";

        public const string FA_GlassWhiskeyRocks = "\uf7a1";

        public const string FA_Glasses = "\uF530";

        public const string FA_Glide = "\uf2A5";

        public const string FA_GlideG = "\uf2A6";

        public const string FA_Globe = "\uF0ac";

        public const string FA_GlobeSnow = "\uf7a3";

        public const string FA_GlobeStand = "\uf5f6";

        /// <summary>
        /// The regional globes are U+F57C, U+F57D and U+F57E for Africa, Americas and Asia, while
        /// Europe sits apart at U+F7A2.
        /// </summary>
        public const string FA_GlobeWithAfricaShown = "\uF57C";

        public const string FA_GlobeWithAmericasShown = "\uF57d";

        public const string FA_GlobeWithAsiaShown = "\uF57E";

        public const string FA_GlobeWithEuropeShown = "\uF7A2";

        public const string FA_Gofore = "\uf3a7";

        public const string FA_GolfBall = "\uF450";

        public const string FA_GolfClub = "\uF451";

        public const string FA_Goodreads = "\uf3a8";

        public const string FA_GoodreadsG = "\uf3a9";

        public const string FA_GoogleDrive = "\uf3aa";

        public const string FA_GoogleLogo = "\uF1a0";

        public const string FA_GooglePay = "\uE079";

        public const string FA_GooglePlay = "\uf3ab";

        public const string FA_GooglePlus = "\uf2B3";

        public const string FA_GooglePlusG = "\uF0d5";

        public const string FA_GooglePlusSquare = "\uF0d4";

        public const string FA_GoogleWallet = "\uF1eE";

        public const string FA_Gopuram = "\uf664";

        public const string FA_GraduationCap = "\uf19D";

        public const string FA_Gramophone = "\uF8bd";

        public const string FA_Gratipaygittip = "\uf184";

        public const string FA_Grav = "\uF2d6";

        /// <summary>
        /// FA_GreaterThan U+F531 and FA_GreaterThanEqualTo U+F532 are adjacent. The less-than pair
        /// sits at U+F536 and U+F537.
        /// </summary>
        public const string FA_GreaterThan = "\uF531";

        public const string FA_GreaterThanEqualTo = "\uF532";

        public const string FA_GrimacingFace = "\uF57F";

        public const string FA_GrinningFace = "\uF580";

        public const string FA_GrinningFaceWithBigEyes = "\uF599";

        public const string FA_GrinningFaceWithSmilingEyes = "\uF582";

        public const string FA_GrinningFaceWithSweat = "\uF583";

        public const string FA_GrinningSquintingFace = "\uF585";

        public const string FA_GrinningWinkingFace = "\uF58C";

        /// <summary>
        /// FA_GripHorizontal U+F58D and FA_GripVertical U+F58E are adjacent. The grip-lines pair is
        /// U+F7A4 and U+F7A5.
        /// </summary>
        public const string FA_GripHorizontal = "\uF58D";

        public const string FA_GripLines = "\uF7A4";

        public const string FA_GripLinesVertical = "\uF7A5";

        public const string FA_GripVertical = "\uF58E";

        public const string FA_GripfireInc = "\uf3ac";

        public const string FA_Grunt = "\uf3ad";

        public const string FA_Guitar = "\uF7a6";

        public const string FA_GuitarAmplifier = "\uF8a1";

        public const string FA_GuitarElectric = "\uF8be";

        public const string FA_Guitars = "\uF8bf";

        public const string FA_Gulp = "\uf3ae";
        #endregion
        #region H
        public const string FA_HSquare = "\uf0fd";

        /// <summary>
        /// The numbered headings take U+F313 to U+F315, while FA_H4 stands apart at U+F86A.
        /// </summary>
        public const string FA_H1Heading = "\uF313";

        public const string FA_H2Heading = "\uF314";

        public const string FA_H3Heading = "\uF315";

        public const string FA_H4 = "\uF86A";

        public const string FA_Hdd = "\uF0A0";

        public const string FA_Html5Logo = "\uf13B";

        public const string FA_HackerNews = "\uf1D4";

        public const string FA_HackerNewsSquare = "\uf3AF";

        public const string FA_Hackerrank = "\uf5f7";

        public const string FA_Hamburger = "\uF805";

        public const string FA_Hammer = "\uF6e3";

        public const string FA_HammerWar = "\uF6e4";

        public const string FA_Hamsa = "\uf665";

        /// <summary>
        /// FA_HandHolding is U+F4BD. The holding variants that follow by name run U+F4BE to U+F4C1,
        /// except FA_HandHoldingBox U+F47B, the medical cross U+E05C and the magic U+F6E5.
        /// </summary>
        public const string FA_HandHolding = "\uF4bd";

        public const string FA_HandHoldingBox = "\uF47b";

        public const string FA_HandHoldingHeart = "\uF4BE";

        public const string FA_HandHoldingMedicalCross = "\uE05C";

        public const string FA_HandHoldingSeedling = "\uF4BF";

        public const string FA_HandHoldingUsDollar = "\uF4C0";

        public const string FA_HandHoldingWater = "\uF4C1";

        public const string FA_HandHoldingMagic = "\uf6e5";

        /// <summary>
        /// The pointing hands are Right U+F0A4, Left U+F0A5, Up U+F0A6 and Down U+F0A7. Their names
        /// are listed Down, Left, Right, Up.
        /// </summary>
        public const string FA_HandPointingDown = "\uF0a7";

        public const string FA_HandPointingLeft = "\uF0a5";

        public const string FA_HandPointingRight = "\uF0a4";

        public const string FA_HandPointingUp = "\uF0a6";

        public const string FA_HandReceiving = "\uF47c";

        public const string FA_HandSparkles = "\uE05D";

        public const string FA_HandWithHeart = "\uF4BC";

        public const string FA_HandWithMiddleFingerRaised = "\uF806";

        public const string FA_HandheldGameConsole = "\uF8bb";

        public const string FA_Hands = "\uF4C2";

        public const string FA_HandsHeart = "\uF4C3";

        public const string FA_HandsWash = "\uE05E";

        public const string FA_HandsWithUsDollar = "\uF4C5";

        /// <summary>
        /// FA_Handshake is U+F2B5. FA_HandshakeAlternateSlash U+E05F sits one below
        /// FA_HandshakeSlash U+E060.
        /// </summary>
        public const string FA_Handshake = "\uF2b5";

        public const string FA_HandshakeAlternateSlash = "\uE05F";

        public const string FA_HandshakeSlash = "\uE060";

        public const string FA_HangingWeight = "\uF5cd";

        public const string FA_Hanukiah = "\uF6e6";

        public const string FA_HardHat = "\uF807";

        public const string FA_Hashtag = "\uF292";

        public const string FA_HatWinter = "\uf7a8";

        public const string FA_HeadSide = "\uF6e9";

        /// <summary>
        /// The head-side health variants fill U+E061 to U+E064: Cough, CoughSlash, Mask, Virus.
        /// FA_HeadSideCoughSlash at U+E062 is listed last in the group.
        /// </summary>
        public const string FA_HeadSideCough = "\uE061";

        public const string FA_HeadSideMask = "\uE063";

        public const string FA_HeadSideVirus = "\uE064";

        public const string FA_HeadSideWithBrain = "\uF808";

        public const string FA_HeadSideWithHeadphones = "\uF8c2";

        public const string FA_HeadSideWithMedicalSymbol = "\uF809";

        public const string FA_HeadSideCoughSlash = "\uE062";

        public const string FA_HeadVr = "\uf6ea";

        public const string FA_Headset = "\uF590";

        /// <summary>
        /// FA_Heart is U+F004, next to FA_Star U+F005 further down.
        /// </summary>
        public const string FA_Heart = "\uF004";

        public const string FA_HeartBroken = "\uF7A9";

        public const string FA_HeartCircle = "\uF4C7";

        public const string FA_HeartRate = "\uF5f8";

        public const string FA_HeartRateMonitor = "\uf611";

        public const string FA_HeartSquare = "\uF4C8";

        public const string FA_Heartbeat = "\uF21E";

        public const string FA_Heat = "\uE00C";

        public const string FA_Helicopter = "\uf533";

        public const string FA_HelpingHands = "\uF4c4";

        /// <summary>
        /// FA_Hexagon is U+F312. FA_PlusHexagon U+F300, FA_MinusHexagon U+F307 and FA_TimesHexagon
        /// U+F2EE are unrelated by offset.
        /// </summary>
        public const string FA_Hexagon = "\uF312";

        public const string FA_HighTemperature = "\uf769";

        public const string FA_Highlighter = "\uF591";

        public const string FA_Hiking = "\uF6ec";

        public const string FA_Hippo = "\uF6ed";

        public const string FA_Hips = "\uF452";

        public const string FA_Hireahelper = "\uf3b0";

        public const string FA_History = "\uF1DA";

        public const string FA_HockeyMask = "\uF6ee";

        public const string FA_HockeyPuck = "\uF453";

        public const string FA_HockeySticks = "\uF454";

        public const string FA_HolidayLights = "\uf7B2";

        public const string FA_HollyBerry = "\uF7AA";

        public const string FA_HomeHeart = "\uF4c9";

        public const string FA_HomeLarge = "\uF80B";

        public const string FA_HoneyBadger = "\uF6b4";

        public const string FA_HoodCloak = "\uF6ef";

        public const string FA_Hooli = "\uf427";

        public const string FA_HorizontalEllipsis = "\uF141";

        public const string FA_HorizontalRule = "\uF86C";

        /// <summary>
        /// FA_HorizontalSliders is U+F1DE. FA_SquareHorizontalSliders U+F3F0, FA_VerticalSliders
        /// U+F3F1 and FA_SquareVerticalSliders U+F3F2 are consecutive.
        /// </summary>
        public const string FA_HorizontalSliders = "\uF1DE";

        public const string FA_Hornbill = "\uF592";

        public const string FA_Horse = "\uF6F0";

        public const string FA_HorseHead = "\uF7AB";

        public const string FA_HorseSaddle = "\uF8c3";

        public const string FA_HospitalSymbol = "\uF47E";

        public const string FA_HospitalWithUser = "\uF80D";

        public const string FA_Hospitals = "\uF80E";

        public const string FA_HotDog = "\uF80F";

        public const string FA_HotPepper = "\uF816";

        public const string FA_HotSaxophone = "\uF8dB";

        public const string FA_HotTub = "\uF593";

        public const string FA_Hotel = "\uF594";

        public const string FA_Hotjar = "\uf3b1";

        /// <summary>
        /// The hourglass names run Start U+F251, Half U+F252, End U+F253, then the plain
        /// FA_Hourglass at U+F254.
        /// </summary>
        public const string FA_Hourglass = "\uF254";

        public const string FA_HourglassEnd = "\uF253";

        public const string FA_HourglassHalf = "\uF252";

        public const string FA_HourglassStart = "\uF251";

        /// <summary>
        /// The house names take U+E00D to U+E012, from FA_House to FA_HouseSignal. FA_HouseUser
        /// U+E065 and the window pair U+E04F and U+E050 lie elsewhere.
        /// </summary>
        public const string FA_House = "\uE00D";

        public const string FA_HouseDay = "\uE00E";

        public const string FA_HouseLeave = "\uE00F";

        public const string FA_HouseNight = "\uE010";

        public const string FA_HouseReturn = "\uE011";

        public const string FA_HouseSignal = "\uE012";

        public const string FA_HouseUser = "\uE065";

        public const string FA_HouseWindow = "\uE04F";

        public const string FA_HouseWindowOpen = "\uE050";

        public const string FA_Houzz = "\uf27c";

        public const string FA_Hryvnia = "\uf6f2";

        public const string FA_Hubspot = "\uf3b2";

        public const string FA_Humidity = "\uF750";

        public const string FA_Hurricane = "\uF751";

        public const string FA_HushedFace = "\uF5C2";
        #endregion
        #region I

        /// <summary>
        /// FA_MousePointer U+F245, FA_IBeamCursor U+F246, FA_ObjectGroup U+F247 and
        /// FA_ObjectUngroup U+F248 are consecutive.
        /// </summary>
        public const string FA_IBeamCursor = "\uF246";

        public const string FA_Imdb = "\uF2d8";

        public const string FA_IceCream = "\uF810";

        public const string FA_IceSkate = "\uF7AC";

        public const string FA_Icicles = "\uf7AD";

        public const string FA_Icons = "\uF86D";

        public const string FA_IdentificationBadge = "\uF2C1";

        public const string FA_IdentificationCard = "\uF2C2";

        public const string FA_Igloo = "\uf7ae";

        /// <summary>
        /// FA_Image is U+F03E and FA_Images is U+F302.
        /// </summary>
        public const string FA_Image = "\uF03E";

        public const string FA_ImageFile = "\uF1c5";

        public const string FA_ImageScanner = "\uF8f3";

        public const string FA_Images = "\uF302";

        public const string FA_Invision = "\uF7b0";

        /// <summary>
        /// FA_InboxIn U+F310 and FA_InboxOut U+F311 are adjacent, and FA_Inbox is U+F01C in the
        /// FontAwesome4 block.
        /// </summary>
        public const string FA_InboxIn = "\uF310";

        public const string FA_InboxOut = "\uF311";

        /// <summary>
        /// FA_Outdent U+F03B sits one below FA_Indent U+F03C.
        /// </summary>
        public const string FA_Indent = "\uF03C";

        public const string FA_IndianRupeeSign = "\uF156";

        public const string FA_Industry = "\uF275";

        public const string FA_Infinity = "\uf534";

        public const string FA_Info = "\uf129";

        public const string FA_InfoCircle = "\uF05A";

        public const string FA_InfoSquare = "\uF30F";

        public const string FA_Inhaler = "\uf5f9";

        public const string FA_Instagram = "\uf16d";

        public const string FA_InstagramSquare = "\uE055";

        public const string FA_Integral = "\uF667";

        public const string FA_Intercom = "\uf7af";

        public const string FA_InternetExplorer = "\uf26b";

        public const string FA_Intersection = "\uF668";

        public const string FA_Inventory = "\uF480";

        public const string FA_ItunesNote = "\uf3b5";
        #endregion
        #region J
        public const string FA_JcbCreditCard = "\uF24B";

        public const string FA_JackOLantern = "\uF30E";

        public const string FA_Java = "\uF4e4";

        public const string FA_Javascriptjs = "\uf3b8";

        public const string FA_JavascriptjsSquare = "\uf3b9";

        public const string FA_Jedi = "\uF669";

        public const string FA_JediOrder = "\uF50e";

        public const string FA_Jenkis = "\uf3b6";

        public const string FA_Jira = "\uf7b1";

        public const string FA_Joget = "\uf3b7";

        public const string FA_Joint = "\uF595";

        public const string FA_JoomlaLogo = "\uF1aA";

        public const string FA_JournalOfTheWhills = "\uf66a";

        public const string FA_Joystick = "\uF8c5";

        public const string FA_Jug = "\uF8c6";
        #endregion
        #region K
        public const string FA_Korvue = "\uF42f";

        public const string FA_Kaaba = "\uf66b";

        public const string FA_Kaggle = "\uf5fa";

        public const string FA_Kazoo = "\uF8c7";

        public const string FA_Kerning = "\uF86F";

        public const string FA_KeySkeleton = "\uf6f3";

        public const string FA_Keycdn = "\uf3ba";

        public const string FA_Keybase = "\uf4f5";

        public const string FA_Keyboard = "\uF11C";

        public const string FA_Keynote = "\uf66c";

        public const string FA_Khanda = "\uf66d";

        public const string FA_Kickstarter = "\uf3bb";

        public const string FA_KickstarterK = "\uf3bc";

        public const string FA_Kidneys = "\uf5fb";

        public const string FA_KissingFace = "\uF596";

        public const string FA_KissingFaceWithSmilingEyes = "\uF597";

        public const string FA_Kite = "\uF6F4";

        public const string FA_KiwiBird = "\uF535";

        public const string FA_KnifeKitchen = "\uf6f5";
        #endregion
        #region L
        public const string FA_Lambda = "\uF66E";

        public const string FA_Lamp = "\uF4CA";

        public const string FA_LampDesk = "\uE014";

        public const string FA_LampFloor = "\uE015";

        public const string FA_Landmark = "\uF66F";

        /// <summary>
        /// FA_LandscapeRectangle U+F2FA, FA_PortraitRectangle U+F2FB and FA_WideRectangle U+F2FC
        /// are consecutive.
        /// </summary>
        public const string FA_LandscapeRectangle = "\uF2FA";

        public const string FA_Language = "\uF1aB";

        public const string FA_Laptop = "\uF109";

        public const string FA_LaptopCode = "\uF5fc";

        public const string FA_LaptopHouse = "\uE066";

        public const string FA_LaptopMedical = "\uF812";

        public const string FA_Laravel = "\uf3bd";

        public const string FA_Lasso = "\uF8c8";

        /// <summary>
        /// The three laughing faces take U+F59A to U+F59C.
        /// </summary>
        public const string FA_LaughFaceWithBeamingEyes = "\uF59A";

        public const string FA_LaughingSquintingFace = "\uF59B";

        public const string FA_LaughingWinkingFace = "\uF59C";

        /// <summary>
        /// FA_LayerGroup, FA_LayerMinus and FA_LayerPlus take U+F5FD to U+F5FF, and FA_Lips U+F600
        /// follows.
        /// </summary>
        public const string FA_LayerGroup = "\uF5FD";

        public const string FA_LayerMinus = "\uF5FE";

        public const string FA_LayerPlus = "\uF5FF";

        public const string FA_LeafWithAHeart = "\uF4CB";

        public const string FA_Leanpub = "\uF212";

        public const string FA_LeashedDog = "\uF6D4";

        public const string FA_Lemon = "\uF094";

        public const string FA_Less = "\uF41d";

        public const string FA_LessThan = "\uF536";

        public const string FA_LessThanEqualTo = "\uF537";

        /// <summary>
        /// FA_LevelDown U+F149 is listed before FA_LevelUp U+F148 though its value is higher.
        /// </summary>
        public const string FA_LevelDown = "\uF149";

        public const string FA_LevelUp = "\uF148";

        public const string FA_LifeRing = "\uF1cd";

        /// <summary>
        /// FA_LightCeiling U+E016 precedes the switch trio FA_LightSwitch, FA_LightSwitchOff and
        /// FA_LightSwitchOn at U+E017 to U+E019.
        /// </summary>
        public const string FA_LightCeiling = "\uE016";

        public const string FA_LightSwitch = "\uE017";

        public const string FA_LightSwitchOff = "\uE018";

        public const string FA_LightSwitchOn = "\uE019";

        /// <summary>
        /// FA_Lightbulb is U+F0EB, while the dollar, exclamation, on and slash bulbs take U+F670 to
        /// U+F673.
        /// </summary>
        public const string FA_Lightbulb = "\uF0eB";

        public const string FA_LightbulbDollar = "\uF670";

        public const string FA_LightbulbExclamation = "\uF671";

        public const string FA_LightbulbOn = "\uF672";

        public const string FA_LightbulbSlash = "\uF673";

        public const string FA_LightningBolt = "\uF0e7";

        public const string FA_Line = "\uf3C0";

        /// <summary>
        /// FA_AreaChart U+F1FE, FA_PieChart U+F200 and FA_LineChart U+F201 are close in value
        /// though far apart in the file.
        /// </summary>
        public const string FA_LineChart = "\uF201";

        public const string FA_LineChartInDownDirection = "\uF64d";

        public const string FA_LineColumns = "\uF870";

        public const string FA_LineHeight = "\uF871";

        public const string FA_Link = "\uF0C1";

        public const string FA_Linkedin = "\uf08c";

        public const string FA_LinkedinIn = "\uf0e1";

        public const string FA_Linode = "\uf2b8";

        public const string FA_Linux = "\uf17C";

        public const string FA_Lips = "\uF600";

        public const string FA_List = "\uF03A";

        public const string FA_ListMusic = "\uF8c9";

        public const string FA_Lizardhand = "\uF258";

        public const string FA_LoafOfBread = "\uF7EB";

        /// <summary>
        /// FA_Location, FA_LocationCircle and FA_LocationSlash take U+F601 to U+F603.
        /// </summary>
        public const string FA_Location = "\uF601";

        public const string FA_LocationCircle = "\uF602";

        public const string FA_LocationSlash = "\uF603";

        public const string FA_LockOpen = "\uf3C1";

        /// <summary>
        /// The plain long arrows are Down U+F175, Up U+F176, Left U+F177 and Right U+F178. Unlike
        /// the Alternate ones at U+F309 to U+F30C, Up sits second here.
        /// </summary>
        public const string FA_LongArrowDown = "\uF175";

        public const string FA_LongArrowLeft = "\uF177";
            
        public const string FA_LongArrowRight = "\uF178";

        public const string FA_LongArrowUp = "\uF176";

        /// <summary>
        /// FA_LoudlyCryingFace U+F5B4 is one above FA_CryingFace U+F5B3.
        /// </summary>
        public const string FA_LoudlyCryingFace = "\uF5b4";

        public const string FA_Loveseat = "\uF4CC";

        public const string FA_LowTemperature = "\uF76b";

        public const string FA_LowVision = "\uF2a8";

        /// <summary>
        /// FA_LowerWaterLevel U+F774 and FA_RisingWaterLevel U+F775 are adjacent.
        /// </summary>
        public const string FA_LowerWaterLevel = "\uF774";

        public const string FA_Luchador = "\uF455";

        public const string FA_LuggageCart = "\uF59D";

        public const string FA_Lungs = "\uF604";

        public const string FA_LungsVirus = "\uE067";
        #endregion
        #region M

        public const string FA_Modx = "\uf285";

        public const string FA_Mp3Player = "\uF8Ce";

        public const string FA_Mrt = "\uF3C8";

        public const string FA_Mace = "\uF6f8";

        public const string FA_Magento = "\uf3C4";

        public const string FA_MailBulk = "\uF674";

        public const string FA_Mailbox = "\uF813";

        public const string FA_Mailchimp = "\uF59E";

        public const string FA_Male = "\uF183";

        public const string FA_Mandalorian = "\uF50F";

        public const string FA_Mandolin = "\uF6F9";

        public const string FA_Map = "\uF279";

        /// <summary>
        /// FA_MapMarked is U+F59F. The map-marker variants from Check to Times fill U+F606 to
        /// U+F60E.
        /// </summary>
        public const string FA_MapMarked = "\uF59F";

        public const string FA_MapMarkerCheck = "\uF606";

        public const string FA_MapMarkerEdit = "\uF607";

        public const string FA_MapMarkerExclamation = "\uF608";

        public const string FA_MapMarkerMinus = "\uF609";

        public const string FA_MapMarkerPlus = "\uF60A";

        public const string FA_MapMarkerQuestion = "\uF60B";

        public const string FA_MapMarkerSlash = "\uF60C";

        public const string FA_MapMarkerSmile = "\uF60D";

        public const string FA_MapMarkerTimes = "\uF60E";

        public const string FA_MapPin = "\uF276";

        public const string FA_MapSigns = "\uF277";

        public const string FA_MapleLeaf = "\uf6f6";

        public const string FA_Markdown = "\uF60F";

        public const string FA_Marker = "\uF5a1";

        /// <summary>
        /// FA_Mars U+F222 is part of the contiguous run from U+F221 to U+F22D. MarsStrokeVertical
        /// U+F22A sits below MarsStrokeHorizontal U+F22B.
        /// </summary>
        public const string FA_Mars = "\uF222";

        public const string FA_MarsDouble = "\uF227";

        public const string FA_MarsStroke = "\uF229";

        public const string FA_MarsStrokeHorizontal = "\uF22B";

        public const string FA_MarsStrokeVertical = "\uF22A";

        /// <summary>
        /// FA_MartiniGlass holds U+F000, the lowest value in the F000 page used here.
        /// </summary>
        public const string FA_MartiniGlass = "\uF000";

        public const string FA_Mask = "\uF6FA";

        public const string FA_MastercardCreditCard = "\uF1F1";

        public const string FA_Mastodon = "\uF4F6";

        public const string FA_MaterialDesignForBootstrap = "\uF8ca";

        public const string FA_Maxcdn = "\uf136";

        public const string FA_Meat = "\uF814";

        public const string FA_Medapps = "\uF3C6";

        public const string FA_Medal = "\uF5a2";

        /// <summary>
        /// FA_MedicalBook U+F7E6, FA_BookWithUser U+F7E7 and FA_MedicalBooks U+F7E8 are
        /// consecutive.
        /// </summary>
        public const string FA_MedicalBook = "\uF7E6";

        public const string FA_MedicalBooks = "\uF7E8";

        public const string FA_MedicalBriefcase = "\uF469";

        public const string FA_MedicalChat = "\uF7F4";

        public const string FA_MedicalClinic = "\uF7F2";

        public const string FA_MedicalFile = "\uF477";

        public const string FA_MedicalFiles = "\uF7FD";

        public const string FA_MedicalNotes = "\uF481";

        public const string FA_Medium = "\uF23A";

        public const string FA_MediumM = "\uF3C7";

        public const string FA_Meetup = "\uF2E0";

        public const string FA_Megaphone = "\uF675";

        public const string FA_Megaport = "\uF5a3";

        public const string FA_Memory = "\uF538";

        public const string FA_Mendeley = "\uf7B3";

        public const string FA_Menorah = "\uF676";

        public const string FA_Mercury = "\uF223";

        public const string FA_Meteor = "\uF753";

        public const string FA_Microblog = "\uE01a";

        public const string FA_Microchip = "\uF2DB";

        public const string FA_MicrophoneSlash = "\uF131";

        public const string FA_MicrophoneStand = "\uf8cb";

        public const string FA_Microscope = "\uF610";

        public const string FA_Microsoft = "\uF3CA";

        public const string FA_Microwave = "\uE01b";

        public const string FA_MindShare = "\uF677";

        /// <summary>
        /// FA_MinusCircle is U+F056 and FA_MinusSquare is U+F146. FA_MinusHexagon U+F307 and
        /// FA_MinusOctagon U+F308 are adjacent.
        /// </summary>
        public const string FA_MinusCircle = "\uF056";

        public const string FA_MinusFile = "\uF318";

        public const string FA_MinusHexagon = "\uF307";

        public const string FA_MinusOctagon = "\uF308";

        public const string FA_MinusSquare = "\uF146";

        public const string FA_Mistletoe = "\uf7B4";

        public const string FA_Mitten = "\uF7b5";

        public const string FA_Mix = "\uF3CB";

        public const string FA_Mixcloud = "\uF289";

        public const string FA_Mixer = "\uE056";

        public const string FA_Mizuni = "\uF3CC";

        public const string FA_MobileAndroid = "\uF3CE";

        /// <summary>
        /// FA_Desktop U+F108, FA_Laptop U+F109, FA_Tablet U+F10A and FA_MobilePhone U+F10B are
        /// consecutive.
        /// </summary>
        public const string FA_MobilePhone = "\uF10B";

        public const string FA_Monero = "\uF3d0";

        public const string FA_MoneyBill = "\uF0d6";

        public const string FA_MoneyCheck = "\uF53c";

        public const string FA_MoneyCheckEdit = "\uF872";

        public const string FA_Monkey = "\uF6fB";

        public const string FA_Monument = "\uF5A6";

        /// <summary>
        /// FA_Sun U+F185 and FA_Moon U+F186 are adjacent.
        /// </summary>
        public const string FA_Moon = "\uF186";

        /// <summary>
        /// FA_MoonSpaceStation U+E033 and its under-construction form U+E034 are adjacent.
        /// </summary>
        public const string FA_MoonSpaceStation = "\uE033";

        public const string FA_MoonSpaceStationUnderConstruction = "\uE034";

        public const string FA_MoonWithCloud = "\uF754";

        public const string FA_MoonWithStars = "\uF755";

        public const string FA_MortarPestle = "\uF5A7";

        public const string FA_Mosque = "\uF678";

        public const string FA_Motorcycle = "\uF21c";

        public const string FA_Mountain = "\uF6FC";

        public const string FA_Mountains = "\uF6FD";

        public const string FA_Mouse = "\uF8cC";

        public const string FA_MousePointer = "\uF245";

        public const string FA_MovieCamera = "\uF8A9";

        public const string FA_Mug = "\uF874";

        public const string FA_MugHot = "\uF7B6";

        public const string FA_MugTea = "\uF875";

        public const string FA_MugWithMarshmallows = "\uF7B7";

        /// <summary>
        /// FA_Music holds U+F001, one above FA_MartiniGlass U+F000.
        /// </summary>
        public const string FA_Music = "\uF001";

        public const string FA_MusicSlash = "\uF8d1";

        public const string FA_MusicalTriangle = "\uF8e2";
        #endregion
        #region N

        public const string FA_Ns8 = "\uf3D5";

        public const string FA_Napster = "\uf3D2";

        public const string FA_Narwhal = "\uF6FE";

        public const string FA_Neos = "\uf612";

        public const string FA_NetworkChart = "\uF78A";

        public const string FA_Neuter = "\uF22c";

        /// <summary>
        /// FA_NeutralFace is U+F11A.
        /// </summary>
        public const string FA_NeutralFace = "\uF11A";

        public const string FA_Newspaper = "\uF1EA";

        public const string FA_Nimblr = "\uF5A8";

        public const string FA_Nodejs = "\uf419";

        public const string FA_NodejsJs = "\uf3D3";

        public const string FA_NotEqual = "\uF53e";

        public const string FA_Nurse = "\uF82F";

        public const string FA_Nutritionix = "\uf3D6";
        #endregion
        #region O
        public const string FA_Orcid = "\uf8d2";

        public const string FA_OakLeaf = "\uF6F7";

        public const string FA_ObjectGroup = "\uF247";

        public const string FA_ObjectUngroup = "\uF248";

        /// <summary>
        /// FA_Octagon is U+F306, one below FA_MinusHexagon U+F307.
        /// </summary>
        public const string FA_Octagon = "\uF306";

        public const string FA_Odnoklassniki = "\uf263";

        public const string FA_OdnoklassnikiSquare = "\uf264";

        public const string FA_OfficeChair = "\uF6c1";

        public const string FA_OfficePhone = "\uF67D";

        public const string FA_OilCan = "\uF613";

        public const string FA_OilTemp = "\uF614";

        public const string FA_OldRepublic = "\uF510";

        public const string FA_Om = "\uF679";

        public const string FA_Omega = "\uF67A";

        public const string FA_OpenSourceInitiative = "\uF41A";

        public const string FA_Opencart = "\uF23D";

        public const string FA_Openid = "\uf19b";

        public const string FA_Opera = "\uf26a";

        public const string FA_OptinMonster = "\uf23c";

        public const string FA_Ornament = "\uF7b8";

        public const string FA_Otter = "\uF700";

        public const string FA_Outdent = "\uF03B";

        public const string FA_Outlet = "\uE01c";

        public const string FA_Oven = "\uE01d";

        public const string FA_Overline = "\uF876";
        #endregion
        #region P
        public const string FA_PdfFile = "\uF1C1";

        public const string FA_Php = "\uF457";

        public const string FA_PageBreak = "\uF877";

        public const string FA_Pagelines = "\uF18c";

        public const string FA_Pager = "\uF815";

        public const string FA_PaintBrush = "\uF1FC";

        public const string FA_PaintRoller = "\uF5AA";

        public const string FA_Palette = "\uF53F";

        public const string FA_Palfed = "\uF3D8";

        public const string FA_Pallet = "\uF482";

        public const string FA_PalmTree = "\uF82B";

        public const string FA_Paperhand = "\uf256";

        public const string FA_PaperPlane = "\uf1d8";

        public const string FA_Paperclip = "\uF0C6";

        public const string FA_ParachuteBox = "\uF4CD";

        public const string FA_ParagraphRightToLeft = "\uF878";

        /// <summary>
        /// FA_Parking is U+F540. FA_ParkingCircle, FA_ParkingCircleSlash and FA_ParkingSlash take
        /// U+F615 to U+F617.
        /// </summary>
        public const string FA_Parking = "\uF540";

        public const string FA_ParkingCircle = "\uF615";

        public const string FA_ParkingCircleSlash = "\uF616";

        public const string FA_ParkingSlash = "\uF617";

        public const string FA_Passport = "\uF5AB";

        public const string FA_Pastafarianism = "\uF67b";

        /// <summary>
        /// FA_Paste is U+F0EA. FA_Cut U+F0C4 and FA_Copy U+F0C5 are adjacent.
        /// </summary>
        public const string FA_Paste = "\uF0Ea";

        public const string FA_Patreon = "\uF3D9";

        /// <summary>
        /// FA_PauseCircle is U+F28B and FA_StopCircle is U+F28D, two apart.
        /// </summary>
        public const string FA_PauseCircle = "\uF28B";

        public const string FA_Paw = "\uF1B0";

        public const string FA_PawAlt = "\uF701";

        public const string FA_PawClaws = "\uF702";

        public const string FA_Paypal = "\uF1ED";

        public const string FA_PaypalCreditCard = "\uF1F4";

        public const string FA_Peace = "\uF67C";

        public const string FA_Peacehand = "\uf25b";

        public const string FA_Pegasus = "\uF703";

        public const string FA_Pen = "\uF304";

        public const string FA_PenFancy = "\uF5AC";

        public const string FA_PenNib = "\uF5ad";

        public const string FA_PenSquare = "\uF14B";

        public const string FA_PencilPaintbrush = "\uF618";

        public const string FA_PencilRuler = "\uF5AE";

        public const string FA_Pennant = "\uF456";

        public const string FA_PennyArcade = "\uF704";

        public const string FA_PeopleArrows = "\uE068";

        public const string FA_PeopleCarry = "\uF4CE";

        /// <summary>
        /// FA_Percent is U+F295 and FA_Percentage is U+F541.
        /// </summary>
        public const string FA_Percent = "\uF295";

        public const string FA_Percentage = "\uF541";

        public const string FA_Periscope = "\uF3Da";

        public const string FA_PersonCarry = "\uF4CF";

        public const string FA_PersonEnteringBooth = "\uF756";

        public const string FA_PersonHoldingSign = "\uF757";

        public const string FA_PersonAndDolly = "\uF4D0";

        public const string FA_PersonAndEmptyDolly = "\uF4D1";

        public const string FA_Phabricator = "\uf3db";

        public const string FA_PhoenixFramework = "\uf3dc";

        public const string FA_PhoenixSquadron = "\uF511";

        public const string FA_Phone = "\uF095";

        public const string FA_PhonePlus = "\uF4D2";

        public const string FA_PhoneSlash = "\uF3dd";

        public const string FA_PhoneSquare = "\uF098";

        public const string FA_PhoneVolume = "\uF2A0";

        public const string FA_PhoneAndLaptop = "\uF87a";

        public const string FA_PhotoVideo = "\uF87c";

        public const string FA_Pi = "\uF67E";

        public const string FA_Piano = "\uF8d4";

        public const string FA_PianoKeyboard = "\uF8d5";

        public const string FA_Pie = "\uF705";

        /// <summary>
        /// FA_PieChart is U+F200, one below FA_LineChart U+F201.
        /// </summary>
        public const string FA_PieChart = "\uF200";

        public const string FA_PieChartFile = "\uF65A";

        public const string FA_PiedPiperHatold = "\uF4e5";

        public const string FA_PiedPiperLogo = "\uF2ae";

        public const string FA_PiedPiperPpLogoold = "\uF1a7";

        public const string FA_PiedPiperSquareLogoold = "\uE01e";

        public const string FA_Pig = "\uF706";

        public const string FA_PiggyBank = "\uF4D3";

        public const string FA_Pills = "\uF484";

        public const string FA_Pinterest = "\uF0d2";

        public const string FA_PinterestP = "\uF231";

        public const string FA_PinterestSquare = "\uF0d3";

        public const string FA_Pizza = "\uF817";

        public const string FA_PizzaSlice = "\uF818";

        public const string FA_PlaceOfWorship = "\uF67F";

        public const string FA_PlaneArrival = "\uF5af";

        public const string FA_PlaneDeparture = "\uF5b0";

        public const string FA_PlaneSlash = "\uE069";

        public const string FA_PlanetWithMoon = "\uE01f";

        /// <summary>
        /// FA_PlayCircle is U+F144, while FA_Play is U+F04B in the FontAwesome4 block.
        /// </summary>
        public const string FA_PlayCircle = "\uF144";

        public const string FA_Playstation = "\uF3Df";

        public const string FA_Plug = "\uF1E6";

        public const string FA_PlusCircle = "\uF055";

        public const string FA_PlusFile = "\uF319";

        /// <summary>
        /// FA_PlusHexagon U+F300 and FA_PlusOctagon U+F301 are adjacent.
        /// </summary>
        public const string FA_PlusHexagon = "\uF300";

        public const string FA_PlusOctagon = "\uF301";

        public const string FA_PlusSquare = "\uF0Fe";

        public const string FA_Podcast = "\uF2CE";

        public const string FA_Podium = "\uF680";

        public const string FA_PodiumWithStar = "\uF758";

        public const string FA_Pointerhand = "\uf25A";

        public const string FA_PolaroidCamera = "\uF8aA";

        public const string FA_PolaroidImage = "\uF8c4";

        public const string FA_PoliceBox = "\uE021";

        /// <summary>
        /// FA_Poll U+F681 and FA_PollH U+F682 are adjacent.
        /// </summary>
        public const string FA_Poll = "\uF681";

        public const string FA_PollH = "\uF682";

        public const string FA_PollPeople = "\uF759";

        /// <summary>
        /// FA_Poo is U+F2FE and FA_Poop is U+F619.
        /// </summary>
        public const string FA_Poo = "\uF2FE";

        public const string FA_PooStorm = "\uF75A";

        public const string FA_Poop = "\uF619";

        public const string FA_Popcorn = "\uF819";

        public const string FA_PortalEnter = "\uE022";

        public const string FA_PortalExit = "\uE023";

        public const string FA_Portrait = "\uF3e0";

        public const string FA_PortraitRectangle = "\uF2FB";

        public const string FA_PoundSign = "\uF154";

        public const string FA_PowerOff = "\uF011";

        public const string FA_PowerpointFile = "\uf1C4";

        public const string FA_Pray = "\uF683";

        public const string FA_PrayingHands = "\uF684";

        public const string FA_Prescription = "\uF5b1";

        public const string FA_PrescriptionBottle = "\uF485";

        public const string FA_Presentation = "\uF685";

        public const string FA_PrintSearch = "\uF81a";

        public const string FA_PrintSlash = "\uF686";

        public const string FA_Procedures = "\uF487";

        public const string FA_ProductHunt = "\uf288";

        public const string FA_ProjectDiagram = "\uF542";

        public const string FA_Projector = "\uF8d6";

        public const string FA_PumpMedical = "\uE06A";

        public const string FA_PumpSoap = "\uE06B";

        public const string FA_Pumpkin = "\uF707";

        public const string FA_Pushed = "\uF3E1";

        public const string FA_PuzzlePiece = "\uF12E";

        public const string FA_Python = "\uF3E2";

        /// <summary>
        /// There is no Q or R block, so the names from FA_Qq through FA_Rust sit inside the P
        /// region. The block label has no effect on the compiler.
        /// </summary>
        public const string FA_Qq = "\uF1d6";

        public const string FA_Question = "\uF128";

        public const string FA_QuestionCircle = "\uF059";

        public const string FA_QuestionSquare = "\uF2Fd";

        public const string FA_Quidditch = "\uF458";

        public const string FA_Quinscape = "\uF459";

        public const string FA_Quora = "\uF2c4";

        public const string FA_Quran = "\uF687";

        public const string FA_RProject = "\uf4F7";

        public const string FA_Rv = "\uF7Be";

        public const string FA_RssSquare = "\uF143";

        public const string FA_Rabbit = "\uF708";

        public const string FA_Racquet = "\uF45a";

        public const string FA_Radar = "\uE024";

        public const string FA_Radiation = "\uF7B9";

        public const string FA_Radio = "\uF8d7";

        public const string FA_Rainbow = "\uF75B";

        public const string FA_Raindrops = "\uF75C";

        public const string FA_RaisedFist = "\uF6de";

        public const string FA_Ram = "\uF70A";

        public const string FA_RampLoading = "\uF4D4";

        public const string FA_RaspberryPi = "\uF7BB";

        public const string FA_Ravelry = "\uf2D9";

        public const string FA_Raygun = "\uE025";

        public const string FA_React = "\uF41b";

        public const string FA_Reacteurope = "\uF75D";

        public const string FA_Readme = "\uF4D5";

        public const string FA_RebelAlliance = "\uF1D0";

        public const string FA_Receipt = "\uF543";

        public const string FA_RecordVinyl = "\uF8d9";

        public const string FA_Recycle = "\uF1B8";

        public const string FA_Redhat = "\uF7Bc";

        /// <summary>
        /// FA_Redo is U+F01E and FA_Undo is U+F0E2.
        /// </summary>
        public const string FA_Redo = "\uF01e";

        public const string FA_Refrigerator = "\uE026";

        public const string FA_RegisteredTrademark = "\uF25D";

        public const string FA_RemoveFormat = "\uF87D";

        public const string FA_RemoveUser = "\uF235";

        public const string FA_Renren = "\uF18B";

        /// <summary>
        /// FA_Repeat U+F363 and FA_Repeat1 U+F365 each sit one below their Alternate forms.
        /// </summary>
        public const string FA_Repeat = "\uF363";

        public const string FA_Repeat1 = "\uF365";

        public const string FA_Reply = "\uF3E5";

        public const string FA_Republican = "\uF75E";

        public const string FA_Researchgate = "\uF4F8";

        public const string FA_Resolving = "\uf3E7";

        public const string FA_Restroom = "\uF7Bd";

        public const string FA_RetroCamera = "\uF083";

        public const string FA_RetroTelevison = "\uF401";

        public const string FA_Retweet = "\uF079";

        public const string FA_Revio = "\uF5b2";

        public const string FA_Ribbon = "\uF4D6";

        public const string FA_Ring = "\uF70B";

        public const string FA_RingedPlanet = "\uE020";

        public const string FA_RingsWedding = "\uF81B";

        public const string FA_RisingWaterLevel = "\uF775";

        public const string FA_Robot = "\uF544";

        public const string FA_RobotVacuum = "\uE04E";

        public const string FA_Rockhand = "\uF255";

        public const string FA_RocketLaunch = "\uE027";

        public const string FA_Rocketchat = "\uf3E8";

        public const string FA_Rockrms = "\uf3E9";

        public const string FA_RollingOnTheFloorLaughing = "\uF586";

        public const string FA_RotaryPhone = "\uF8d3";

        public const string FA_Route = "\uF4D7";

        public const string FA_RouteHighway = "\uF61A";

        public const string FA_RouteInterstate = "\uF61B";

        public const string FA_Router = "\uF8dA";

        public const string FA_RubleSign = "\uF158";

        public const string FA_RuggedTablet = "\uF48F";

        /// <summary>
        /// FA_Ruler, FA_RulerCombined, FA_RulerHorizontal and FA_RulerVertical take U+F545 to
        /// U+F548, while FA_RulerTriangle stands at U+F61C.
        /// </summary>
        public const string FA_Ruler = "\uF545";

        public const string FA_RulerCombined = "\uF546";

        public const string FA_RulerHorizontal = "\uF547";

        public const string FA_RulerTriangle = "\uF61C";

        public const string FA_RulerVertical = "\uF548";

        public const string FA_Running = "\uF70c";

        public const string FA_Rust = "\uE07a";


        #endregion
        #region S

        public const string FA_Schlix = "\uf3EA";

        public const string FA_SimCard = "\uF7C4";

        public const string FA_Sistrix = "\uf3eE";

        public const string FA_Sms = "\uF7CD";

        public const string FA_Sack = "\uF81C";

        public const string FA_SackOfMoney = "\uF81d";

        public const string FA_Safari = "\uf267";

        public const string FA_Salad = "\uF81E";

        public const string FA_Salesforce = "\uf83B";

        public const string FA_Sandwich = "\uF81F";

        public const string FA_SantasHat = "\uF7A7";

        public const string FA_Sass = "\uF41E";

        public const string FA_Satellite = "\uF7BF";

        public const string FA_SatelliteDish = "\uF7C0";

        public const string FA_Sausage = "\uF820";

        /// <summary>
        /// FA_Save U+F0C7, FA_Square U+F0C8 and FA_Bars U+F0C9 are consecutive.
        /// </summary>
        public const string FA_Save = "\uF0C7";

        public const string FA_Saxophone = "\uF8dC";

        public const string FA_Scalpel = "\uF61d";

        public const string FA_ScalpelPath = "\uF61e";

        public const string FA_Scanner = "\uF488";

        public const string FA_ScannerKeyboard = "\uF489";

        public const string FA_ScannerTouchscreen = "\uF48A";

        public const string FA_Scarecrow = "\uF70d";

        public const string FA_Scarf = "\uF7C1";

        public const string FA_ScatterChart = "\uF7EE";

        public const string FA_School = "\uF549";

        public const string FA_Scissorshand = "\uF257";

        public const string FA_Screwdriver = "\uF54a";

        public const string FA_Scribd = "\uF28A";

        public const string FA_Scroll = "\uF70e";

        public const string FA_ScrollOld = "\uF70f";

        public const string FA_Scrubber = "\uF2F8";

        public const string FA_Scythe = "\uF710";

        public const string FA_SdCard = "\uF7C2";

        /// <summary>
        /// FA_Search is U+F002. FA_SearchPlus U+F00E is two below FA_SearchMinus U+F010.
        /// </summary>
        public const string FA_Search = "\uF002";

        public const string FA_SearchDollar = "\uF688";

        public const string FA_SearchLocation = "\uF689";

        public const string FA_SearchMinus = "\uF010";

        public const string FA_SearchPlus = "\uF00E";

        public const string FA_Searchengin = "\uf3EB";

        public const string FA_Seedling = "\uF4D8";

        public const string FA_Sellcast = "\uf2DA";

        public const string FA_Sellsy = "\uf213";

        public const string FA_SendBack = "\uF87E";

        public const string FA_SendBackward = "\uF87F";

        /// <summary>
        /// The sensor names take U+E028 to U+E02C, and FA_Siren U+E02D and FA_SirenOn U+E02E
        /// follow.
        /// </summary>
        public const string FA_Sensor = "\uE028";

        public const string FA_SensorAlert = "\uE029";

        public const string FA_SensorFire = "\uE02A";

        public const string FA_SensorOn = "\uE02B";

        public const string FA_SensorSmoke = "\uE02C";

        public const string FA_Server = "\uF233";

        public const string FA_Servicestack = "\uf3eC";

        public const string FA_Shapes = "\uF61F";

        public const string FA_Share = "\uF064";

        public const string FA_ShareAll = "\uF367";

        public const string FA_ShareSquare = "\uF14d";

        public const string FA_Sheep = "\uF711";

        public const string FA_ShekelSign = "\uF20B";

        public const string FA_SheriffBadge = "\uF8a2";

        public const string FA_ShieldCross = "\uF712";

        public const string FA_ShieldVirus = "\uE06C";

        public const string FA_Ship = "\uF21a";

        public const string FA_ShippingFast = "\uF48b";

        public const string FA_ShippingTimed = "\uF48C";

        public const string FA_ShirtsInBulk = "\uF214";

        public const string FA_ShishKebab = "\uF821";

        public const string FA_ShoePrints = "\uF54b";

        public const string FA_Shopify = "\uE057";

        public const string FA_ShoppingBag = "\uF290";

        public const string FA_ShoppingBags = "\uF847";

        public const string FA_ShoppingBasket = "\uF291";

        public const string FA_ShoppingCartArrowDown = "\uF218";

        public const string FA_Shopware = "\uF5b5";

        public const string FA_Shovel = "\uF713";

        public const string FA_ShovelSnow = "\uF7C3";

        public const string FA_Shower = "\uF2CC";

        public const string FA_Shredder = "\uF68A";

        public const string FA_ShuttleVan = "\uF5b6";

        public const string FA_Shuttlecock = "\uF45b";

        public const string FA_Sickle = "\uF822";

        public const string FA_Sigmasummation = "\uF68B";

        public const string FA_Sign = "\uF4D9";

        /// <summary>
        /// FA_SignIn is U+F090 and FA_SignOut is U+F08B.
        /// </summary>
        public const string FA_SignIn = "\uF090";

        public const string FA_SignLanguage = "\uF2a7";

        public const string FA_SignOut = "\uF08B";

        /// <summary>
        /// The plain signals fill U+F68C to U+F68F. Adding five to each of the first three gives
        /// the matching Alternate value.
        /// </summary>
        public const string FA_Signal1 = "\uF68C";

        public const string FA_Signal2 = "\uF68D";

        public const string FA_Signal3 = "\uF68E";

        public const string FA_Signal4 = "\uF68F";

        public const string FA_SignalSlash = "\uF695";

        public const string FA_SignalStream = "\uF8dd";

        public const string FA_Signature = "\uF5b7";

        public const string FA_Simplybuilt = "\uF215";

        public const string FA_SineWave = "\uF899";

        public const string FA_Sink = "\uE06D";

        public const string FA_Siren = "\uE02D";

        public const string FA_SirenOn = "\uE02E";

        public const string FA_Sitemap = "\uF0e8";

        public const string FA_Sith = "\uF512";

        public const string FA_Skating = "\uF7C5";

        public const string FA_Skeleton = "\uF620";

        public const string FA_Sketch = "\uF7C6";

        public const string FA_SkiJump = "\uF7C7";

        public const string FA_SkiLift = "\uF7C8";

        public const string FA_Skiing = "\uF7C9";

        public const string FA_SkiingNordic = "\uF7CA";

        public const string FA_Skull = "\uF54c";

        public const string FA_SkullCrossbones = "\uF714";

        public const string FA_Skype = "\uF17E";

        public const string FA_SlackHashtag = "\uF3ef";

        public const string FA_SlackLogo = "\uF198";

        public const string FA_Slash = "\uF715";

        public const string FA_Sledding = "\uF7CB";

        public const string FA_Sleigh = "\uF7CC";

        public const string FA_Slideshare = "\uF1E7";

        public const string FA_SmilingFace = "\uF118";

        public const string FA_SmilingFacePlus = "\uF5b9";

        public const string FA_SmilingFaceWithHeartEyes = "\uF584";

        public const string FA_Smog = "\uF75F";

        public const string FA_Smoke = "\uF760";

        public const string FA_Smoking = "\uF48D";

        public const string FA_SmokingBan = "\uF54d";

        public const string FA_Snake = "\uF716";

        public const string FA_Snapchat = "\uF2ab";

        public const string FA_SnapchatGhost = "\uF2ac";

        public const string FA_SnapchatSquare = "\uF2ad";

        public const string FA_Snooze = "\uF880";

        public const string FA_SnowBlowing = "\uF761";

        public const string FA_Snowboarding = "\uF7CE";

        public const string FA_Snowflake = "\uF2DC";

        public const string FA_Snowflakes = "\uF7CF";

        public const string FA_Snowman = "\uF7D0";

        public const string FA_Snowmobile = "\uF7D1";

        public const string FA_Snowplow = "\uF7D2";

        public const string FA_Soap = "\uE06E";

        public const string FA_Socks = "\uF696";

        public const string FA_SolarPanel = "\uF5bA";

        public const string FA_SolarSystem = "\uE02F";

        /// <summary>
        /// FA_Sort U+F0DC, FA_SortDowndescending U+F0DD and FA_SortUpascending U+F0DE are
        /// consecutive.
        /// </summary>
        public const string FA_Sort = "\uF0dc";

        /// <summary>
        /// The plain alphabetical, amount and numeric sorts are U+F15D, U+F15E, U+F160, U+F161,
        /// U+F162 and U+F163, so Up follows Down in each pair.
        /// </summary>
        public const string FA_SortAlphabeticalDown = "\uF15d";

        public const string FA_SortAlphabeticalUp = "\uF15e";

        public const string FA_SortAmountDown = "\uF160";

        public const string FA_SortAmountUp = "\uF161";

        /// <summary>
        /// FA_SortCircle, FA_SortCircleDown and FA_SortCircleUp take U+E030 to U+E032.
        /// </summary>
        public const string FA_SortCircle = "\uE030";

        public const string FA_SortCircleDown = "\uE031";

        public const string FA_SortCircleUp = "\uE032";

        public const string FA_SortDowndescending = "\uF0dd";

        public const string FA_SortNumericDown = "\uF162";

        public const string FA_SortNumericUp = "\uF163";

        /// <summary>
        /// The plain shape and size sorts take the even code points U+F888, U+F88A, U+F88C and
        /// U+F88E. Their Alternate forms take the odd ones between.
        /// </summary>
        public const string FA_SortShapesDown = "\uF888";

        public const string FA_SortShapesUp = "\uF88A";

        public const string FA_SortSizeDown = "\uF88C";

        public const string FA_SortSizeUp = "\uF88E";

        public const string FA_SortUpascending = "\uF0dE";

        public const string FA_Soundcloud = "\uf1BE";

        public const string FA_Soup = "\uF823";

        public const string FA_Sourcetree = "\uF7D3";

        public const string FA_Spa = "\uF5bB";

        public const string FA_SpaceCat = "\uE001";

        public const string FA_SpaceShuttle = "\uF197";

        public const string FA_Spade = "\uF2f4";

        public const string FA_Sparkles = "\uF890";

        public const string FA_Speakap = "\uF3f3";

        public const string FA_Speaker = "\uF8df";

        public const string FA_SpeakerDeck = "\uf83c";

        public const string FA_Speakers = "\uF8e0";

        public const string FA_SpellCheck = "\uF891";

        public const string FA_Spider = "\uF717";

        public const string FA_SpiderWeb = "\uF719";

        public const string FA_Spinner = "\uF110";

        public const string FA_SpinnerThird = "\uF3F4";

        public const string FA_Splotch = "\uF5bC";

        public const string FA_Spockhand = "\uF259";

        public const string FA_Spotify = "\uf1Bc";

        public const string FA_SprayCan = "\uF5bD";

        public const string FA_SpreadsheetFile = "\uF65B";

        public const string FA_Sprinkler = "\uE035";

        public const string FA_Square = "\uF0C8";

        public const string FA_SquareFull = "\uF45c";

        public const string FA_SquareHorizontalSliders = "\uF3F0";

        public const string FA_SquareRoot = "\uF697";

        public const string FA_SquareVerticalSliders = "\uF3F2";

        public const string FA_SquareWave = "\uF83E";

        public const string FA_Squarespace = "\uF5bE";

        public const string FA_SquintingFaceWithTongue = "\uF58A";

        public const string FA_Squirrel = "\uF71a";

        public const string FA_StackExchange = "\uf18d";

        public const string FA_StackOverflow = "\uF16c";

        public const string FA_Stackpath = "\uF842";

        public const string FA_Staff = "\uF71b";

        public const string FA_Stamp = "\uF5bf";

        /// <summary>
        /// FA_Star holds U+F005, next to FA_Heart U+F004.
        /// </summary>
        public const string FA_Star = "\uF005";

        public const string FA_StarShooting = "\uE036";

        public const string FA_StarAndCrescent = "\uF699";

        public const string FA_StarOfDavid = "\uF69A";

        public const string FA_StarOfLife = "\uF621";

        public const string FA_StarStruck = "\uF587";

        /// <summary>
        /// FA_Starfighter, FA_StarfighterAlternate, FA_Starship and FA_StarshipFreighter take
        /// U+E037 to U+E03A, with FA_Stars between them in name order at U+F762.
        /// </summary>
        public const string FA_Starfighter = "\uE037";

        public const string FA_StarfighterAlternate = "\uE038";

        public const string FA_Stars = "\uF762";

        public const string FA_Starship = "\uE039";

        public const string FA_StarshipFreighter = "\uE03A";

        public const string FA_Staylinked = "\uF3F5";

        public const string FA_Steak = "\uF824";

        public const string FA_Steam = "\uf1b6";

        public const string FA_SteamSquare = "\uf1b7";

        public const string FA_SteamSymbol = "\uF3F6";

        public const string FA_Stethoscope = "\uF0F1";

        public const string FA_StickerMule = "\uF3F7";

        public const string FA_StickyNote = "\uF249";

        public const string FA_Stocking = "\uF7D5";

        public const string FA_Stomach = "\uF623";

        public const string FA_StopCircle = "\uF28d";

        public const string FA_Stopwatch = "\uF2F2";

        /// <summary>
        /// The E06F to E076 run spans several letters: Stopwatch20 U+E06F, AlternateStoreSlash
        /// U+E070, StoreSlash U+E071, ToiletPaperSlash U+E072, UsersSlash U+E073, then Virus,
        /// VirusSlash and Viruses at U+E074 to U+E076.
        /// </summary>
        public const string FA_Stopwatch20 = "\uE06F";

        public const string FA_Store = "\uF54e";

        public const string FA_StoreSlash = "\uE071";

        public const string FA_Strava = "\uF428";

        public const string FA_Stream = "\uF550";

        public const string FA_StreetView = "\uF21d";

        public const string FA_Stretcher = "\uF825";

        public const string FA_Strikethrough = "\uF0CC";

        public const string FA_Stripe = "\uF429";

        public const string FA_StripeCreditCard = "\uF1F5";

        public const string FA_StripeS = "\uF42A";

        public const string FA_Stroopwafel = "\uF551";

        public const string FA_StudioVinari = "\uF3F8";

        public const string FA_StumbleuponCircle = "\uF1A3";

        public const string FA_StumbleuponLogo = "\uF1A4";

        public const string FA_Subway = "\uF239";

        public const string FA_Suitcase = "\uF0F2";

        public const string FA_SuitcaseRolling = "\uF5c1";

        public const string FA_Sun = "\uF185";

        public const string FA_SunDust = "\uF764";

        public const string FA_SunHaze = "\uF765";

        public const string FA_SunWithCloud = "\uF763";

        public const string FA_Sunglasses = "\uF892";

        public const string FA_Sunrise = "\uF766";

        public const string FA_Sunset = "\uF767";

        public const string FA_Superpowers = "\uF2dD";

        public const string FA_Supple = "\uF3F9";

        public const string FA_Suse = "\uF7D6";

        public const string FA_Swatchbook = "\uF5c3";

        public const string FA_Swift = "\uF8e1";

        public const string FA_Swimmer = "\uF5c4";

        public const string FA_SwimmingPool = "\uF5c5";

        public const string FA_SwissCheese = "\uF7F0";

        /// <summary>
        /// FA_Sword is U+F71C and FA_Swords is U+F71D. The laser swords take U+E03B to U+E03D.
        /// </summary>
        public const string FA_Sword = "\uF71c";

        public const string FA_SwordLaser = "\uE03B";

        public const string FA_SwordLaserAlternate = "\uE03C";

        public const string FA_Swords = "\uF71d";

        public const string FA_SwordsLaser = "\uE03D";

        public const string FA_Symfony = "\uF83d";

        public const string FA_Synagogue = "\uF69b";

        public const string FA_Sync = "\uF021";

        public const string FA_Syringe = "\uF48E";
        #endregion
        #region T

        public const string FA_TShirt = "\uF553";

        public const string FA_Tty = "\uf1e4";

        public const string FA_TvMusic = "\uF8e6";

        public const string FA_TableTennis = "\uF45D";

        public const string FA_TabletAndroid = "\uF3fB";

        public const string FA_Tablets = "\uF490";
            
        /// <summary>
        /// FA_Tachometer is U+F0E4. The speed variants take U+F629 to U+F62D, five above their
        /// Alternate forms.
        /// </summary>
        public const string FA_Tachometer = "\uF0E4";

        public const string FA_TachometerAverage = "\uF629";

        public const string FA_TachometerFast = "\uF62A";

        public const string FA_TachometerFastest = "\uF62B";

        public const string FA_TachometerSlow = "\uF62C";

        public const string FA_TachometerSlowest = "\uF62D";

        public const string FA_Taco = "\uF826";

        public const string FA_Tally = "\uF69c";

        public const string FA_Tanakh = "\uF827";

        public const string FA_Tape = "\uF4DB";

        public const string FA_Tasks = "\uF0AE";

        public const string FA_Taxi = "\uF1BA";

        public const string FA_Teamspeak = "\uf4F9";

        public const string FA_Teeth = "\uF62E";

        public const string FA_TeethOpen = "\uF62F";

        public const string FA_Telegram = "\uf2c6";

        public const string FA_TelegramPlane = "\uF3fE";

        public const string FA_Telescope = "\uE03E";

        public const string FA_Television = "\uF26C";

        /// <summary>
        /// FA_TemperatureDown U+E03F and FA_TemperatureUp U+E040 are adjacent.
        /// </summary>
        public const string FA_TemperatureDown = "\uE03F";

        public const string FA_TemperatureFrigid = "\uF768";

        public const string FA_TemperatureHot = "\uF76a";

        public const string FA_TemperatureUp = "\uE040";

        public const string FA_TencentWeibo = "\uF1d5";

        public const string FA_Tenge = "\uF7D7";

        public const string FA_TennisBall = "\uF45e";

        public const string FA_Terminal = "\uF120";

        public const string FA_Text = "\uF893";

        public const string FA_TextSize = "\uF894";

        public const string FA_TextWidth = "\uF035";

        public const string FA_TheRedYeti = "\uF69d";

        public const string FA_TheaterMasks = "\uF630";

        public const string FA_Themeisle = "\uf2B2";

        public const string FA_Themeco = "\uF5c6";

        public const string FA_Thermometer = "\uF491";

        /// <summary>
        /// The thermometer code points rise as the fill named in each constant drops, the same
        /// pattern as the batteries: Full U+F2C7, 34 U+F2C8, 12 U+F2C9, 14 U+F2CA, Empty U+F2CB.
        /// FA_Thermometer itself is U+F491.
        /// </summary>
        public const string FA_Thermometer12Full = "\uF2c9";

        public const string FA_Thermometer14Full = "\uF2cA";

        public const string FA_Thermometer34Full = "\uF2c8";

        public const string FA_ThermometerEmpty = "\uF2cB";

        public const string FA_ThermometerFull = "\uF2c7";

        public const string FA_Theta = "\uF69e";

        public const string FA_ThinkPeaks = "\uF731";

        public const string FA_Thumbtack = "\uF08D";

        public const string FA_Thunderstorm = "\uF76C";

        public const string FA_ThunderstormWithMoon = "\uF76d";

        public const string FA_ThunderstormWithSun = "\uF76E";

        public const string FA_Ticket = "\uF145";

        public const string FA_Tiktok = "\uE07b";

        public const string FA_Tilde = "\uF69f";

        /// <summary>
        /// FA_Times is U+F00D and FA_TimesCircle is U+F057. FA_TimesHexagon U+F2EE and
        /// FA_TimesOctagon U+F2F0 are two apart.
        /// </summary>
        public const string FA_Times = "\uF00d";

        public const string FA_TimesCircle = "\uF057";

        public const string FA_TimesFile = "\uF317";

        public const string FA_TimesHexagon = "\uF2ee";

        public const string FA_TimesOctagon = "\uF2f0";

        public const string FA_TimesSquare = "\uF2d3";

        public const string FA_TintSlash = "\uF5c7";

        /// <summary>
        /// FA_Tire, FA_TireFlat, FA_TirePressureWarning and FA_TireRugged take U+F631 to U+F634.
        /// </summary>
        public const string FA_Tire = "\uF631";

        public const string FA_TireFlat = "\uF632";

        public const string FA_TirePressureWarning = "\uF633";

        public const string FA_TireRugged = "\uF634";

        public const string FA_TiredFace = "\uF5c8";

        public const string FA_TissueBox = "\uE05B";

        public const string FA_ToGoCoffee = "\uF6c5";

        /// <summary>
        /// FA_ToggleOff U+F204 and FA_ToggleOn U+F205 are adjacent.
        /// </summary>
        public const string FA_ToggleOff = "\uF204";

        public const string FA_ToggleOn = "\uF205";

        public const string FA_Toilet = "\uF7D8";

        public const string FA_ToiletPaper = "\uF71e";

        public const string FA_ToiletPaperSlash = "\uE072";

        public const string FA_Tombstone = "\uF720";

        public const string FA_Toolbox = "\uF552";

        public const string FA_Tools = "\uF7D9";

        public const string FA_Tooth = "\uF5c9";

        public const string FA_Toothbrush = "\uF635";

        public const string FA_Torah = "\uF6a0";

        public const string FA_ToriiGate = "\uF6a1";

        public const string FA_Tornado = "\uF76F";

        public const string FA_Tractor = "\uF722";

        public const string FA_TradeFederation = "\uF513";

        public const string FA_Trademark = "\uF25C";

        public const string FA_TrafficCone = "\uF636";

        /// <summary>
        /// FA_TrafficLight, Go, Slow and Stop take U+F637 to U+F63A.
        /// </summary>
        public const string FA_TrafficLight = "\uF637";

        public const string FA_TrafficLightGo = "\uF638";

        public const string FA_TrafficLightSlow = "\uF639";

        public const string FA_TrafficLightStop = "\uF63a";

        public const string FA_Trailer = "\uE041";

        public const string FA_Train = "\uf238";

        public const string FA_Tram = "\uF7DA";

        public const string FA_Transgender = "\uf224";

        /// <summary>
        /// The transporters run FA_Transporter U+E042, then 1, 2 and 3 at U+E043 to U+E045, then
        /// Empty at U+E046.
        /// </summary>
        public const string FA_Transporter = "\uE042";

        public const string FA_Transporter1 = "\uE043";

        public const string FA_Transporter2 = "\uE044";

        public const string FA_Transporter3 = "\uE045";

        public const string FA_TransporterEmpty = "\uE046";

        public const string FA_Trash = "\uF1F8";

        public const string FA_TrashRestore = "\uF829";

        public const string FA_TrashUndo = "\uF895";

        public const string FA_TreasureChest = "\uF723";

        public const string FA_Tree = "\uF1BB";

        public const string FA_TreeDecorated = "\uF7Dc";

        public const string FA_TreeLarge = "\uF7Dd";

        public const string FA_Trees = "\uF724";

        public const string FA_Trello = "\uF181";

        public const string FA_Triangle = "\uF2EC";

        public const string FA_TriangleWave = "\uF89a";

        public const string FA_Tripadvisor = "\uF262";
     
        public const string FA_TropicalIsland = "\uF811";

        public const string FA_TruckContainer = "\uF4DC";

        public const string FA_TruckCouch = "\uF4DD";

        public const string FA_TruckLoading = "\uF4DE";

        public const string FA_TruckMonster = "\uF63b";

        public const string FA_TruckMoving = "\uF4DF";

        public const string FA_TruckPlow = "\uF7DE";

        public const string FA_TruckRamp = "\uF4E0";

        public const string FA_TruckSide = "\uF63c";

        public const string FA_Trumpet = "\uF8e3";

        public const string FA_Tumblr = "\uf173";

        public const string FA_TumblrSquare = "\uf174";

        public const string FA_Turkey = "\uF725";

        public const string FA_TurkishLiraSign = "\uf195";

        public const string FA_Turntable = "\uF8e4";

        public const string FA_Turtle = "\uF726";

        public const string FA_Twitch = "\uf1E8";

        public const string FA_Twitter = "\uf099";

        public const string FA_TwitterSquare = "\uf081";

        public const string FA_Typewriter = "\uF8e7";

        public const string FA_Typo3 = "\uF42b";
        #endregion
        #region U

        /// <summary>
        /// The U+E047 to U+E04E run crosses several letters: Ufo, UfoWithBeam, Unity3d, UserAlien,
        /// UserRobot, UserVisor, Vacuum, RobotVacuum.
        /// </summary>
        public const string FA_Ufo = "\uE047";

        public const string FA_UfoWithBeam = "\uE048";

        public const string FA_Uikit = "\uF403";

        public const string FA_Ups = "\uF7E0";

        /// <summary>
        /// FA_UsDollarCircle U+F2E8 and FA_UsDollarSquare U+F2E9 are followed by FA_AlternateUndo
        /// U+F2EA.
        /// </summary>
        public const string FA_UsDollarCircle = "\uF2E8";

        public const string FA_UsDollarSquare = "\uF2E9";

        public const string FA_Usb = "\uF287";

        public const string FA_UsbDrive = "\uF8e9";

        public const string FA_Uber = "\uF402";

        public const string FA_Ubuntu = "\uF7DF";

        public const string FA_Umbraco = "\uF8e8";

        public const string FA_Umbrella = "\uF0e9";

        public const string FA_UmbrellaBeach = "\uF5ca";

        public const string FA_Underline = "\uF0CD";

        public const string FA_Undo = "\uF0E2";

        public const string FA_Unicorn = "\uF727";

        public const string FA_Union = "\uF6A2";

        public const string FA_Uniregistry = "\uF404";

        public const string FA_UnitedStatesPostalService = "\uF7e1";

        public const string FA_UnitedStatesOfAmericaFlag = "\uF74d";

        public const string FA_Unity3d = "\uE049";

        public const string FA_UniversalAccess = "\uF29A";

        public const string FA_University = "\uF19C";

        public const string FA_Unsplash = "\uE07c";

        public const string FA_Untappd = "\uF405";

        public const string FA_Upload = "\uF093";

        /// <summary>
        /// FA_User holds U+F007. Most user variants, from Astronaut to Tie, lie between U+F4FB and
        /// U+F508.
        /// </summary>
        public const string FA_User = "\uF007";

        public const string FA_UserAlien = "\uE04a";

        public const string FA_UserAstronaut = "\uF4FB";

        public const string FA_UserChart = "\uF6a3";

        public const string FA_UserCheck = "\uF4FC";

        public const string FA_UserCircle = "\uF2bD";

        public const string FA_UserClock = "\uF4fD";

        public const string FA_UserCog = "\uF4FE";

        public const string FA_UserCowboy = "\uF8ea";

        public const string FA_UserCrown = "\uF6a4";

        public const string FA_UserEdit = "\uF4FF";

        public const string FA_UserFile = "\uF65c";

        public const string FA_UserFriends = "\uF500";

        public const string FA_UserGraduate = "\uF501";

        public const string FA_UserHeadset = "\uF82d";

        public const string FA_UserInjured = "\uF728";

        public const string FA_UserLock = "\uF502";

        public const string FA_UserMinus = "\uF503";

        public const string FA_UserMusic = "\uF8eb";

        public const string FA_UserNinja = "\uF504";

        public const string FA_UserPlus = "\uF234";

        public const string FA_UserRobot = "\uE04B";

        public const string FA_UserSecret = "\uF21b";

        public const string FA_UserShield = "\uF505";

        public const string FA_UserSlash = "\uF506";

        public const string FA_UserTag = "\uF507";

        public const string FA_UserTie = "\uF508";

        public const string FA_UserUnlock = "\uE058";

        public const string FA_UserVisor = "\uE04c";

        public const string FA_Users = "\uF0C0";

        public const string FA_UsersClass = "\uF63d";

        public const string FA_UsersCog = "\uF509";

        public const string FA_UsersCrown = "\uF6a5";

        public const string FA_UsersSlash = "\uE073";

        public const string FA_UsersWithMedicalSymbol = "\uF830";

        public const string FA_UtensilFork = "\uF2E3";

        public const string FA_UtensilKnife = "\uF2E4";

        public const string FA_UtensilSpoon = "\uF2E5";

        public const string FA_Utensils = "\uF2e7";
        #endregion
        #region V

        public const string FA_Vhs = "\uF8ec";

        public const string FA_Vk = "\uF189";

        public const string FA_Vnv = "\uF40B";

        public const string FA_Vaadin = "\uF408";

        public const string FA_Vacuum = "\uE04D";

        public const string FA_ValueAbsolute = "\uF6a6";

        public const string FA_VectorSquare = "\uF5cb";

        /// <summary>
        /// FA_Venus U+F221 opens the gender run. FA_VenusDouble U+F226 and FA_VenusMars U+F228 lie
        /// inside it.
        /// </summary>
        public const string FA_Venus = "\uF221";

        public const string FA_VenusDouble = "\uF226";

        public const string FA_VenusMars = "\uF228";

        /// <summary>
        /// FA_VerticalEllipsis U+F142 is one above FA_HorizontalEllipsis U+F141.
        /// </summary>
        public const string FA_VerticalEllipsis = "\uF142";

        public const string FA_VerticalSliders = "\uF3F1";

        public const string FA_Viacoin = "\uF237";

        public const string FA_Vial = "\uF492";

        public const string FA_Vials = "\uF493";

        public const string FA_Viber = "\uF409";

        public const string FA_Video = "\uF03D";

        public const string FA_VideoFile = "\uF1c8";

        public const string FA_VideoPlus = "\uF4E1";

        public const string FA_VideoSlash = "\uF4e2";

        public const string FA_VideoSquare = "\uF2AA";

        public const string FA_Vihara = "\uF6a7";

        public const string FA_Vimeo = "\uF27d";

        public const string FA_VimeoSquare = "\uF194";

        public const string FA_Vine = "\uF1CA";

        public const string FA_Violin = "\uF8ed";

        public const string FA_Virus = "\uE074";

        public const string FA_VirusSlash = "\uE075";

        public const string FA_Viruses = "\uE076";

        public const string FA_VisaCreditCard = "\uF1F0";

        public const string FA_Voicemail = "\uF897";

        public const string FA_Volcano = "\uF770";

        public const string FA_VolleyballBall = "\uF45f";

        public const string FA_Volume = "\uF6A8";

        /// <summary>
        /// FA_VolumeOff, FA_VolumeDown and FA_VolumeUp take U+F026 to U+F028. FA_Volume U+F6A8 and
        /// FA_VolumeMute U+F6A9 form a separate pair.
        /// </summary>
        public const string FA_VolumeDown = "\uF027";

        public const string FA_VolumeMute = "\uF6a9";

        public const string FA_VolumeOff = "\uF026";

        public const string FA_VolumeSlash = "\uF2E2";

        public const string FA_VolumeUp = "\uF028";

        public const string FA_VoteNay = "\uF771";

        public const string FA_VoteYea = "\uF772";

        public const string FA_Vuejs = "\uF41f";
        #endregion
        #region W
        public const string FA_Whmcs = "\uf40d";

        public const string FA_Wpbeginner = "\uf297";

        public const string FA_Wpexplorer = "\uf2de";

        public const string FA_Wpforms = "\uf298";

        public const string FA_Walker = "\uF831";

        public const string FA_WalkieTalkie = "\uF8ef";

        public const string FA_Walking = "\uF554";

        public const string FA_Wallet = "\uF555";

        public const string FA_Wand = "\uF72A";

        public const string FA_WandMagic = "\uF72B";

        public const string FA_Warehouse = "\uF494";

        public const string FA_Washer = "\uF898";

        public const string FA_Watch = "\uf2e1";

        public const string FA_WatchFitness = "\uF63e";

        public const string FA_Water = "\uF773";

        public const string FA_Waveform = "\uF8f1";

        public const string FA_WaveformPath = "\uF8f2";

        public const string FA_WavyMoneyBill = "\uF53A";

        public const string FA_Waze = "\uf83F";

        public const string FA_Webcam = "\uF832";

        public const string FA_WebcamSlash = "\uF833";

        public const string FA_Weebly = "\uF5cC";

        public const string FA_Weibo = "\uF18A";

        public const string FA_Weight = "\uF496";

        public const string FA_Weixinwechat = "\uf1d7";

        public const string FA_Whale = "\uF72C";

        public const string FA_WhatsApp = "\uF232";

        public const string FA_WhatsAppSquare = "\uF40C";

        public const string FA_Wheat = "\uF72D";

        public const string FA_WheelSteering = "\uF622";

        public const string FA_Wheelchair = "\uf193";

        public const string FA_Whistle = "\uF460";

        /// <summary>
        /// FA_Wifi is U+F1EB. FA_Wifi1, FA_Wifi2 and FA_WifiSlash take U+F6AA to U+F6AC.
        /// </summary>
        public const string FA_Wifi = "\uF1EB";

        public const string FA_WideRectangle = "\uF2FC";

        public const string FA_Wifi1 = "\uF6AA";

        public const string FA_Wifi2 = "\uF6AB";

        public const string FA_WifiSlash = "\uF6AC";

        public const string FA_WikipediaW = "\uF266";

        public const string FA_Wind = "\uF72E";

        public const string FA_WindTurbine = "\uF89B";

        public const string FA_WindWarning = "\uF776";

        /// <summary>
        /// FA_Window U+F40E and FA_WindowClose U+F410 bracket FA_AlternateWindow U+F40F.
        /// </summary>
        public const string FA_Window = "\uF40E";

        public const string FA_WindowClose = "\uF410";

        /// <summary>
        /// FA_WindowMaximize, FA_WindowMinimize and FA_WindowRestore take U+F2D0 to U+F2D2, and
        /// FA_TimesSquare U+F2D3 follows.
        /// </summary>
        public const string FA_WindowMaximize = "\uF2d0";

        public const string FA_WindowMinimize = "\uF2d1";

        public const string FA_WindowRestore = "\uF2d2";

        public const string FA_Windows = "\uf17A";

        public const string FA_Windsock = "\uF777";

        public const string FA_WineBottle = "\uF72F";

        public const string FA_WineGlass = "\uF4E3";

        public const string FA_WinkingFace = "\uF4da";

        public const string FA_WinkingFaceWithTongue = "\uF58B";

        public const string FA_WiredNetwork = "\uF6Ff";

        public const string FA_WitchsHat = "\uF6e7";

        public const string FA_Wix = "\uF5cF";

        public const string FA_WizardsHat = "\uF6e8";

        public const string FA_WizardsOfTheCoast = "\uF730";

        public const string FA_WolfPackBattalion = "\uF514";

        public const string FA_WonSign = "\uF159";

        public const string FA_WordFile = "\uf1C2";

        public const string FA_WordpressLogo = "\uf19a";

        public const string FA_WordpressSimple = "\uF411";

        public const string FA_Wreath = "\uF7E2";

        public const string FA_Wrench = "\uF0AD";
        #endregion
        #region X
        /// <summary>
        /// FA_XRay is U+F497 and FA_Xbox is U+F412.
        /// </summary>
        public const string FA_XRay = "\uF497";

        public const string FA_Xbox = "\uF412";

        public const string FA_Xing = "\uF168";

        public const string FA_XingSquare = "\uF169";
        #endregion
        #region Y
        public const string FA_YCombinator = "\uF23B";

        public const string FA_YahooLogo = "\uF19E";

        public const string FA_Yammer = "\uF840";

        public const string FA_Yandex = "\uF413";

        public const string FA_YandexInternational = "\uF414";

        public const string FA_Yarn = "\uF7E3";
            
        public const string FA_Yelp = "\uF1E9";

        /// <summary>
        /// FA_YenSign U+F157 belongs to the currency run from U+F153 to U+F15A.
        /// </summary>
        public const string FA_YenSign = "\uF157";

        public const string FA_YinYang = "\uF6AD";

        public const string FA_Yoast = "\uF2B1";

        public const string FA_Youtube = "\uF167";

        public const string FA_YoutubeSquare = "\uF431";
        #endregion
        #region Z
        /// <summary>
        /// FA_Zhihu is U+F63F, one above FA_UsersClass U+F63D's neighbour FA_WatchFitness U+F63E.
        /// </summary>
        public const string FA_Zhihu = "\uF63F";
        #endregion

        #region FontAwesome4

        /// <summary>
        /// These names sit outside the lettered blocks but share the class's single namespace.
        /// Declaring a name twice in one class is a compile error, so a new or moved name must be
        /// checked against the whole class, this block included.
        /// </summary>
        public const string FA_Adjust = "\uf042";

        public const string FA_Affiliatetheme = "\uf36b";

        /// <summary>
        /// The alignments take U+F036 to U+F039 in Left, Center, Right, Justify order, directly
        /// after FA_TextHeight U+F034 and FA_TextWidth U+F035.
        /// </summary>
        public const string FA_AlignCenter = "\uf037";

        public const string FA_AlignJustify = "\uf039";

        public const string FA_AlignLeft = "\uf036";

        public const string FA_AlignRight = "\uf038";

        public const string FA_Ambulance = "\uf0f9";

        /// <summary>
        /// The single angles continue the double-angle run: Left U+F104, Right U+F105, Up U+F106,
        /// Down U+F107, which follows DoubleDown at U+F103.
        /// </summary>
        public const string FA_AngleDown = "\uf107";

        public const string FA_AngleLeft = "\uf104";

        public const string FA_AngleRight = "\uf105";

        public const string FA_AngleUp = "\uf106";

        /// <summary>
        /// The plain arrows take U+F060 to U+F063 in Left, Right, Up, Down order.
        /// </summary>
        public const string FA_ArrowDown = "\uf063";

        public const string FA_ArrowLeft = "\uf060";

        public const string FA_ArrowRight = "\uf061";

        public const string FA_ArrowUp = "\uf062";

        public const string FA_Asterisk = "\uf069";

        public const string FA_Avianex = "\uf374";

        /// <summary>
        /// The playback names fill U+F048 to U+F052, except U+F04F: StepBackward, FastBackward,
        /// Backward, Play, Pause, Stop, Forward at U+F04E, then FastForward at U+F050, StepForward
        /// and Eject.
        /// </summary>
        public const string FA_Backward = "\uf04a";

        public const string FA_Ban = "\uf05e";

        /// <summary>
        /// FA_Qrcode U+F029 and FA_Barcode U+F02A are adjacent, and the run goes on with FA_Tag
        /// U+F02B, FA_Tags U+F02C, FA_Book U+F02D, FA_Bookmark U+F02E, FA_Print U+F02F and
        /// FA_Camera U+F030.
        /// </summary>
        public const string FA_Barcode = "\uf02a";

        public const string FA_Beer = "\uf0fc";

        public const string FA_Bell = "\uf0f3";

        /// <summary>
        /// FA_Font U+F031, FA_Bold U+F032 and FA_Italic U+F033 are consecutive.
        /// </summary>
        public const string FA_Bold = "\uf032";

        public const string FA_Book = "\uf02d";

        public const string FA_Bookmark = "\uf02e";

        public const string FA_Bullhorn = "\uf0a1";

        public const string FA_Cpanel = "\uf388";

        public const string FA_Camera = "\uf030";

        public const string FA_Certificate = "\uf0a3";

        /// <summary>
        /// The plain chevrons are Left U+F053, Right U+F054, Up U+F077 and Down U+F078, so they
        /// form two separate pairs.
        /// </summary>
        public const string FA_ChevronDown = "\uf078";

        public const string FA_ChevronLeft = "\uf053";

        public const string FA_ChevronRight = "\uf054";

        public const string FA_ChevronUp = "\uf077";

        public const string FA_Cloudscalech = "\uf383";

        public const string FA_Cloudversify = "\uf385";

        /// <summary>
        /// FA_Cog is U+F013, one above FA_Signal U+F012. FA_Key U+F084, FA_Cogs U+F085 and
        /// FA_Comments U+F086 are consecutive.
        /// </summary>
        public const string FA_Cog = "\uf013";

        public const string FA_Cogs = "\uf085";

        public const string FA_Comment = "\uf075";

        public const string FA_Comments = "\uf086";

        /// <summary>
        /// FA_Crop is U+F125, while FA_AlternateCrop is U+F565.
        /// </summary>
        public const string FA_Crop = "\uf125";

        /// <summary>
        /// The lower-case escape U+E052 sits between FA_CoffinWithCross U+E051 and
        /// FA_FolderDownload U+E053.
        /// </summary>
        public const string FA_Dailymotion = "\ue052";

        public const string FA_Deploydog = "\uf38e";

        public const string FA_Deviantart = "\uf1bd";

        public const string FA_Ebay = "\uf4f4";

        public const string FA_Eject = "\uf052";

        public const string FA_Eraser = "\uf12d";

        public const string FA_Exclamation = "\uf12a";

        public const string FA_FastBackward = "\uf049";

        public const string FA_FastForward = "\uf050";

        public const string FA_FighterJet = "\uf0fb";

        public const string FA_Fire = "\uf06d";

        public const string FA_FireExtinguisher = "\uf134";

        public const string FA_Flag = "\uf024";

        public const string FA_FlagCheckered = "\uf11e";

        public const string FA_Font = "\uf031";

        public const string FA_Forward = "\uf04e";

        public const string FA_Freecodecamp = "\uf2c5";

        public const string FA_Gift = "\uf06b";

        public const string FA_Heading = "\uf1dc";

        public const string FA_Headphones = "\uf025";

        public const string FA_Home = "\uf015";

        public const string FA_Hospital = "\uf0f8";

        /// <summary>
        /// FA_Ideal U+E013 is one below FA_LampDesk U+E014, and FA_LampFloor U+E015 follows.
        /// </summary>
        public const string FA_Ideal = "\ue013";

        public const string FA_IosAppStore = "\uf370";

        public const string FA_Itunes = "\uf3b4";

        public const string FA_Inbox = "\uf01c";

        public const string FA_Ioxhost = "\uf208";

        public const string FA_Italic = "\uf033";

        public const string FA_Itchio = "\uf83a";

        public const string FA_Jsfiddle = "\uf1cc";

        public const string FA_Key = "\uf084";

        public const string FA_Lastfm = "\uf202";

        public const string FA_LastfmSquare = "\uf203";

        public const string FA_Leaf = "\uf06c";

        /// <summary>
        /// FA_ListUl U+F0CA sits one below FA_ListOl U+F0CB, though it is listed after it.
        /// </summary>
        public const string FA_ListOl = "\uf0cb";

        public const string FA_ListUl = "\uf0ca";

        public const string FA_LocationArrow = "\uf124";

        public const string FA_Lock = "\uf023";

        public const string FA_Lyft = "\uf3c3";

        public const string FA_Magic = "\uf0d0";

        public const string FA_Magnet = "\uf076";

        public const string FA_MapMarker = "\uf041";

        public const string FA_Medkit = "\uf0fa";

        public const string FA_Microphone = "\uf130";

        public const string FA_Minus = "\uf068";

        public const string FA_Npm = "\uf3d4";

        public const string FA_Page4Corporation = "\uf3d7";

        public const string FA_Paragraph = "\uf1dd";

        public const string FA_Pause = "\uf04c";

        public const string FA_Pencil = "\uf040";

        public const string FA_Plane = "\uf072";

        public const string FA_Play = "\uf04b";

        public const string FA_Plus = "\uf067";

        public const string FA_Print = "\uf02f";

        public const string FA_Qrcode = "\uf029";

        /// <summary>
        /// FA_QuoteLeft U+F10D and FA_QuoteRight U+F10E are adjacent.
        /// </summary>
        public const string FA_QuoteLeft = "\uf10d";

        public const string FA_QuoteRight = "\uf10e";

        public const string FA_Random = "\uf074";

        public const string FA_RedRiver = "\uf3e3";

        public const string FA_RedditAlien = "\uf281";

        public const string FA_RedditLogo = "\uf1a1";

        public const string FA_RedditSquare = "\uf1a2";

        public const string FA_ReplyAll = "\uf122";

        public const string FA_Replyd = "\uf3e6";

        public const string FA_Road = "\uf018";

        public const string FA_Rocket = "\uf135";

        public const string FA_Rss = "\uf09e";

        public const string FA_Shield = "\uf132";

        public const string FA_ShoppingCart = "\uf07a";
  
        public const string FA_Signal = "\uf012";

        public const string FA_Skyatlas = "\uf216";

        /// <summary>
        /// FA_StarHalf is U+F089 and FA_AlternateStarHalf is U+F5C0.
        /// </summary>
        public const string FA_StarHalf = "\uf089";

        public const string FA_StepBackward = "\uf048";

        public const string FA_StepForward = "\uf051";

        public const string FA_Stop = "\uf04d";

        public const string FA_Subscript = "\uf12c";

        public const string FA_Superscript = "\uf12b";

        public const string FA_Table = "\uf0ce";

        public const string FA_Tablet = "\uf10a";

        public const string FA_Tag = "\uf02b";

        public const string FA_Tags = "\uf02c";

        public const string FA_TextHeight = "\uf034";

        /// <summary>
        /// FA_ThLarge U+F009, FA_Th U+F00A and FA_ThList U+F00B are consecutive, and FA_Check
        /// U+F00C follows.
        /// </summary>
        public const string FA_Th = "\uf00a";

        public const string FA_ThLarge = "\uf009";

        public const string FA_ThList = "\uf00b";

        /// <summary>
        /// FA_ThumbsUp U+F164 sits one below FA_ThumbsDown U+F165.
        /// </summary>
        public const string FA_ThumbsDown = "\uf165";

        public const string FA_ThumbsUp = "\uf164";

        public const string FA_Tint = "\uf043";

        public const string FA_Trophy = "\uf091";

        public const string FA_Truck = "\uf0d1";

        public const string FA_Unlink = "\uf127";

        public const string FA_Unlock = "\uf09c";

        public const string FA_UsSunnahFoundation = "\uf407";

        /// <summary>
        /// FA_Wpressr U+F3E4 sits one below FA_Reply U+F3E5, which is declared in the P block.
        /// </summary>
        public const string FA_Wpressr = "\uf3e4";

        #endregion FontAwesome4
    }
}
