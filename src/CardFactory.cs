/*
 * Holds the game's static card catalog and turns catalog entries into card objects in the scene.
 * Lookup tables keyed by CardName give each card's play data, target restrictions, defensive
 * counters, starting copy counts and ranking. Static methods read these tables, and most of them
 * fall back to null, a placeholder or a sentinel when a name has no entry. Cost is ranking times a
 * shared multiplier, and color comes from the card type that GetCardData returns. The component
 * side needs Awake to have run so Instance is set, and needs cardPrefab assigned before CreateCard
 * clones it, loads its sprite and initializes its Card component with the looked-up data.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// The class has two roles. Every table and lookup method is static and works without a scene. Card
/// creation is an instance method because it needs the cardPrefab reference held by a component.
/// Static field initializers all run before the class is first used, so the tables are filled
/// before any static method reads them.
/// </summary>
public class CardFactory : MonoBehaviour
{
    /// <summary>
    /// Scene-wide handle to the factory, assigned only in Awake. It stays null until a CardFactory
    /// component has run Awake, so a call through Instance.CreateCard before then throws
    /// NullReferenceException. If more than one CardFactory wakes, the last one to run Awake
    /// replaces the earlier value.
    /// </summary>
    public static CardFactory Instance;
    /// <summary>
    /// Folder prefix inside a Resources folder. LoadSprite appends the sprite name directly, so the
    /// trailing slash is what separates folder from file: a sprite name of Phishing becomes
    /// CardImages/Phishing.
    /// </summary>
    private static string CardImageResourceDirectory = "CardImages/";

    /// <summary>
    /// Template cloned for every card. Its root object must carry a Card component, because
    /// CreateCard dereferences the result of GetComponent&lt;Card&gt; without checking it. Left
    /// unassigned, the first CreateCard call fails at Instantiate.
    /// </summary>
    public GameObject cardPrefab;

    /// <summary>
    /// The set of playable cards, narrower than the catalog. Every name here has an entry in
    /// cardData, but several cataloged cards are absent, such as Firewall, Tablet, Smishing and
    /// CERT. Because it is a HashSet, membership checks are constant time and listing a name twice
    /// would have no effect. It is public and mutable, so other code can change which cards count
    /// as playable at runtime.
    /// </summary>
    public static HashSet<CardName> cardsAvailableForPlay = new HashSet<CardName>()
    {
        CardName.AdvancedPersistentDoS,
        CardName.AdvancedPersistentThreat,
        CardName.AdvancedThreatMonitoring,
        CardName.AdwareVirus,
        CardName.All_In_OneComputer,
        CardName.AntiMalwareNotUpdated,
        CardName.AntiMalware__Virus,
        CardName.AttendSecurityConference,
        CardName.BackupFailure,
        CardName.BackupPowerGenerator,
        CardName.Botnet,
        CardName.BudgetIncreased,
        CardName.CISO,
        CardName.CyberPatriot,
        CardName.CyberThreatAnalysis,
        CardName.DataBackup,
        CardName.DataDestruction,
        CardName.DataDisposalPolicy,
        CardName.DataExfiltration,
        CardName.DatabaseServer,
        CardName.DedicatedServer,
        CardName.DefenseInDepth,
        CardName.DenialOfService,
        CardName.DesktopComputer,
        CardName.DigitalMediaArchive,
        CardName.DownloadingCookies,
        CardName.DumpsterDive,
        CardName.Encryption,
        CardName.EnhancedThreatProtection,
        CardName.ExtremeOverheating,
        CardName.FailedCertification,
        CardName.FinancialData,
        CardName.FirewallNotUpdated,
        CardName.ForgotToPatchOS,
        CardName.FootPrinting,
        CardName.Hacktivist,
        CardName.HardwareFailure,
        CardName.Honeypot,
        CardName.Host_BasedFirewall,
        CardName.ILoveYouVirus,
        CardName.InformationSharing,
        CardName.IntelligenceDrivenDefense,
        CardName.ISPConnection,
        CardName.ITSecurityConsultant,
        CardName.ITSecurityEngineer,
        CardName.Keylogger,
        CardName.LaptopComputer,
        CardName.OSUpdate,
        CardName.PasswordCracked,
        CardName.PenetrationTester,
        CardName.Phishing,
        CardName.PhishingTraining,
        CardName.PingFlood,
        CardName.PingofDeath,
        CardName.PolymorphicMalware,
        CardName.PoorEncryptionKey,
        CardName.PowerOutage,
        CardName.PrivacyViolation,
        CardName.Ransomware,
        CardName.RecruitmentDrive,
        CardName.RedundantSystem,
        CardName.RogueEmployee,
        CardName.ScholarshipForService,
        CardName.ScientificResearch,
        CardName.SecurityManager,
        CardName.SecuritySystemsAdmin,
        CardName.SecurityTraining,
        CardName.SpearPhishing,
        CardName.SpoofedScan,
        CardName.Spyware,
        CardName.ThreatAnalysis,
        CardName.TrojanHorseMalware,
        CardName.UnscheduledMaintenance,
        CardName.WirelessRouter,
        CardName.WirelessSniffing,
        CardName.ZeroDayExploit
    };

    /// <summary>
    /// Stores entire map of available CardNames and their effects in the game for easy access.
    /// </summary>
    private static Dictionary<CardName, CardData> cardData = new Dictionary<CardName, CardData>()
    {
        {CardName.AdvancedPersistentDoS, new CardData(/*Base Score*/ -2, /*Life Time*/ 0, CardType.Attack, CardSubtype.Denial, false, ZoneType.Attack, false, false, false)},
        {CardName.AdvancedPersistentThreat,new CardData(-4, 1, CardType.Attack, CardSubtype.Hack, false, ZoneType.Attack, false, false, false)},
        {CardName.AdvancedThreatMonitoring, new CardData(0, 0, CardType.Defense, CardSubtype.Service, false, ZoneType.Defense, false, true, false)},
        {CardName.AdwareVirus, new CardData(-1, 0, CardType.Attack, CardSubtype.Malware, false, ZoneType.Attack, false, false, false)},
        {CardName.All_In_OneComputer,new CardData(1, 0, CardType.Asset, CardSubtype.System, false, ZoneType.Asset, false, false, false)},
        {CardName.AntiMalwareNotUpdated,new CardData(0, 0, CardType.Event, CardSubtype.NULL, false, ZoneType.Attack, false, false, false)},
        {CardName.AntiMalware__Virus,new CardData(0, 0, CardType.Defense, CardSubtype.Software, false, ZoneType.Defense, false, false, false)},
        {CardName.AttendSecurityConference, new CardData(0, 1, CardType.Event, CardSubtype.NULL, false, ZoneType.Asset, false, false, false)},
        {CardName.BackupFailure, new CardData(0, 1, CardType.Event, CardSubtype.NULL, true, ZoneType.Attack, false, false, false)},
        {CardName.BackupPowerGenerator, new CardData(0, 0, CardType.Defense, CardSubtype.NULL, false, ZoneType.Defense, false, false, false)},
        {CardName.Botnet, new CardData(0, 1, CardType.Attack, CardSubtype.Denial, true, ZoneType.Attack, false, false, false)},
        {CardName.BudgetCuts, new CardData(0, 0, CardType.Event, CardSubtype.NULL, true, ZoneType.Attack, false, false, false)},
        {CardName.BudgetIncreased, new CardData(1, 0, CardType.Event, CardSubtype.Upgrade, true, ZoneType.Asset, false, false, false)},
        {CardName.CERT, new CardData(0, 1, CardType.Event, CardSubtype.NULL, true, ZoneType.Defense, false, false, false)},
        {CardName.CISO, new CardData(0, 2, CardType.Asset, CardSubtype.Personnel, false, ZoneType.Asset, false, false, false)},
        {CardName.CyberPatriot, new CardData(0, 0, CardType.Event, CardSubtype.NULL, false, ZoneType.Defense, false, false, false)},
        {CardName.CyberThreatAnalysis, new CardData(0, 0, CardType.Event, CardSubtype.NULL, true, ZoneType.Defense, false, false, false)},
        {CardName.DataBackup, new CardData(0, 0, CardType.Asset, CardSubtype.NULL, true, ZoneType.Asset, false, false, false)},
        {CardName.DataDestruction, new CardData(0, 0, CardType.Attack, CardSubtype.DataBreach, true, ZoneType.Attack, false, false, false)},
        {CardName.DataDisposalPolicy, new CardData(0, 0, CardType.Defense, CardSubtype.Policy, false, ZoneType.Defense, false, false, false)},
        {CardName.DataExfiltration, new CardData(0, 1, CardType.Attack, CardSubtype.DataBreach, true, ZoneType.Attack, false, false, false)},
        {CardName.DatabaseServer, new CardData(1, 0, CardType.Asset, CardSubtype.Server, false, ZoneType.Asset, false, false, false)},
        {CardName.DedicatedServer, new CardData(2, 0, CardType.Asset, CardSubtype.Server, true, ZoneType.Asset, false, false, false)},
        {CardName.DefenseInDepth, new CardData(0, 1, CardType.Defense, CardSubtype.Policy, false, ZoneType.Defense, false, false, false)},
        {CardName.DenialOfService, new CardData(0, 1, CardType.Attack, CardSubtype.Denial, true, ZoneType.Attack, false, false, false)},
        {CardName.DesktopComputer, new CardData(1, 0, CardType.Asset, CardSubtype.System, false, ZoneType.Asset, false, false, false)},
        {CardName.DigitalMediaArchive, new CardData(1, 0, CardType.Asset, CardSubtype.Data, true, ZoneType.Asset, false, false, false)},
        {CardName.DownloadingCookies, new CardData(0, 1, CardType.Event, CardSubtype.NULL, true, ZoneType.Attack, false, false, false)},
        {CardName.DumpsterDive, new CardData(0, 1, CardType.Attack, CardSubtype.DataBreach, false, ZoneType.Attack, false, false, false)},
        {CardName.Encryption, new CardData(0, 0, CardType.Defense, CardSubtype.Encryption, true, ZoneType.Defense, false, false, false)},
        {CardName.EnhancedThreatProtection, new CardData(0, 0, CardType.Defense, CardSubtype.Service, false, ZoneType.Defense, false, false, false)},
        {CardName.ExtremeOverheating, new CardData(0, 0, CardType.Event, CardSubtype.NULL, true, ZoneType.Attack, false, false, false)},
        {CardName.FailedCertification, new CardData(0, 1, CardType.Event, CardSubtype.NULL, true, ZoneType.Attack, false, false, false)},
        {CardName.FinancialData, new CardData(1, 0, CardType.Asset, CardSubtype.Data, true, ZoneType.Asset, false, false, false)},
        {CardName.Firewall, new CardData(0, 0, CardType.Defense, CardSubtype.Hardware, false, ZoneType.Defense, false, false, false)},
        {CardName.FirewallNotUpdated, new CardData(-2, 1, CardType.Event, CardSubtype.NULL, true, ZoneType.Attack, false, false, false)},
        {CardName.FootPrinting, new CardData(0, 1, CardType.Attack, CardSubtype.InformationGathering, false, ZoneType.Attack, false, true, false)},
        {CardName.ForgotToPatchOS, new CardData(0, 0, CardType.Event, CardSubtype.NULL, true, ZoneType.Attack, false, false, false)},
        {CardName.Hacktivist, new CardData(-2, 2, CardType.Attack, CardSubtype.Personnel, false, ZoneType.Attack, false, false, false)},
        {CardName.HardwareFailure, new CardData(0, 0, CardType.Event, CardSubtype.NULL, true, ZoneType.Attack, false, false, false)},
        {CardName.Honeypot, new CardData(0, 0, CardType.Defense, CardSubtype.NULL, true, ZoneType.Defense, false, false, false)},
        {CardName.Host_BasedFirewall, new CardData(0, 0, CardType.Defense, CardSubtype.Software, false, ZoneType.Defense, false, false, false)},
        {CardName.InformationSecurityAnalyst, new CardData(0, 0, CardType.Asset, CardSubtype.Personnel, true, ZoneType.Asset, true, false, false)},
        {CardName.ILoveYouVirus, new CardData(-1, 0, CardType.Attack, CardSubtype.Malware, false, ZoneType.Attack, false, false, false)},
        {CardName.InformationSharing, new CardData(0, 0, CardType.Defense, CardSubtype.Policy, false, ZoneType.Defense, false, false, false)},
        {CardName.IntelligenceDrivenDefense, new CardData(0, 0, CardType.Defense, CardSubtype.Policy, false, ZoneType.Defense, false, true, false)},
        {CardName.ISAOMembership, new CardData(0, 0, CardType.Asset, CardSubtype.NULL, false, ZoneType.Asset, false, false, false)},
        {CardName.ISPConnection, new CardData(1, 0, CardType.Asset, CardSubtype.ISP, false, ZoneType.Asset, false, false, false)},
        {CardName.ITSecurityConsultant, new CardData(0, 1, CardType.Asset, CardSubtype.Personnel, false, ZoneType.Asset, false, false, false)},
        {CardName.ITSecurityEngineer, new CardData(0, 1, CardType.Asset, CardSubtype.Personnel, false, ZoneType.Asset, false, false, false)},
        {CardName.Keylogger, new CardData(0, 0, CardType.Attack, CardSubtype.Malware, false, ZoneType.Attack, false, false, false)},
        {CardName.LaptopComputer, new CardData(1, 0, CardType.Asset, CardSubtype.WirelessSystem, false, ZoneType.Asset, false, false, false)},
        {CardName.MaliciousApp, new CardData(-1, 0, CardType.Attack, CardSubtype.Mobile, true, ZoneType.Attack, false, false, false)},
        {CardName.MobileDeviceManagement, new CardData(0, 0, CardType.Defense, CardSubtype.Software, false, ZoneType.Defense, false, false, true)},
        {CardName.OSUpdate, new CardData(0, 0, CardType.Defense, CardSubtype.SoftwareUpdate, false, ZoneType.Defense, false, false, false)},
        {CardName.PasswordCracked, new CardData(-1, 2, CardType.Attack, CardSubtype.Hack, false, ZoneType.Attack, false, false, false)},
        {CardName.PenetrationTester, new CardData(0, 1, CardType.Defense, CardSubtype.Personnel, false, ZoneType.Defense, false, false, false)},
        {CardName.Phishing, new CardData(-2, 2, CardType.Attack, CardSubtype.Phishing, false, ZoneType.Attack, false, false, false)},
        {CardName.PhishingTraining, new CardData(0, 0, CardType.Event, CardSubtype.NULL, true, ZoneType.Defense, false, false, false)},
        {CardName.PingFlood, new CardData(0, 0, CardType.Attack, CardSubtype.Denial, true, ZoneType.Attack, true, false, true)},
        {CardName.PingofDeath, new CardData(0, 0, CardType.Attack, CardSubtype.Denial, true, ZoneType.Attack, true, false, false)},
        {CardName.PolymorphicMalware, new CardData(-2, 1, CardType.Attack, CardSubtype.Malware, false, ZoneType.Attack, false, false, false)},
        {CardName.PoorEncryptionKey, new CardData(0, 0, CardType.Event, CardSubtype.NULL, true, ZoneType.Attack, false, false, false)},
        {CardName.PowerOutage, new CardData(0, 1, CardType.Event, CardSubtype.NULL, false, ZoneType.Attack, false, false, false)},
        {CardName.PrivacyViolation, new CardData(0, 1, CardType.Event, CardSubtype.NULL, true, ZoneType.Attack, false, false, false)},
        {CardName.Ransomware, new CardData(0, 3, CardType.Attack, CardSubtype.Malware, true, ZoneType.Attack, false, false, false)},
        {CardName.RedundantSystem, new CardData(0, 0, CardType.Defense, CardSubtype.NULL, false, ZoneType.Defense, false, false, false)},
        {CardName.RecruitmentDrive, new CardData(0, 1, CardType.Event, CardSubtype.NULL, true, ZoneType.Asset, false, false, false)},
        {CardName.RogueEmployee, new CardData(-2, 1, CardType.Attack, CardSubtype.Personnel, true, ZoneType.Attack, false, false, false)},
        {CardName.ScholarshipForService, new CardData(2, 2, CardType.Asset, CardSubtype.NULL, false, ZoneType.Asset, false, false, false)},
        {CardName.ScientificResearch, new CardData(1, 0, CardType.Asset, CardSubtype.Data, true, ZoneType.Asset, false, false, false)},
        {CardName.SecurityManager, new CardData(0, 0, CardType.Asset, CardSubtype.Personnel, true, ZoneType.Asset, true, false, true)},
        {CardName.SecuritySystemsAdmin, new CardData(0, 2, CardType.Defense, CardSubtype.Personnel, false, ZoneType.Defense, false, false, false)},
        {CardName.SecurityTraining, new CardData(0, 0, CardType.Event, CardSubtype.NULL, true, ZoneType.Defense, false, false, false)},
        {CardName.Smartphone, new CardData(1, 0, CardType.Asset, CardSubtype.System, false, ZoneType.Asset, false, false, false)},
        {CardName.Smishing, new CardData(-2, 0, CardType.Attack, CardSubtype.Phishing, true, ZoneType.Attack, false, false, false)},
        {CardName.SpearPhishing, new CardData(-2, 3, CardType.Attack, CardSubtype.Phishing, false, ZoneType.Attack, false, false, false)},
        {CardName.SpoofedScan, new CardData(0, 0, CardType.Attack, CardSubtype.InformationGathering, false, ZoneType.Attack, true, false, false)},
        {CardName.Spoofing__Hacking, new CardData(-2, 0, CardType.Attack, CardSubtype.Hack, false, ZoneType.Attack, false, false, false)},
        {CardName.Spyware, new CardData(-1, 2, CardType.Attack, CardSubtype.Malware, false, ZoneType.Attack, false, false, false)},
        {CardName.StrategicPlanning, new CardData(0, 0, CardType.Event, CardSubtype.NULL, false, ZoneType.Defense, false, false, false)},
        {CardName.Tablet, new CardData(1, 0, CardType.Asset, CardSubtype.System, false, ZoneType.Asset, false, false, false)},
        {CardName.ThreatAnalysis, new CardData(0, 1, CardType.Event, CardSubtype.NULL, false, ZoneType.Defense, false, false, false)},
        {CardName.Two_FactorAuthentication, new CardData(0, 0, CardType.Defense, CardSubtype.Policy, false, ZoneType.Defense, false, false, false)},
        {CardName.TrojanHorseMalware, new CardData(-1, 0, CardType.Attack, CardSubtype.Malware, false, ZoneType.Attack, false, false, false)},
        {CardName.UnscheduledMaintenance, new CardData(0, 1, CardType.Event, CardSubtype.NULL, true, ZoneType.Attack, false, false, false)},
        {CardName.WirelessRouter, new CardData(0, 0, CardType.Asset, CardSubtype.WirelessNetwork, false, ZoneType.Asset, false, false, false)},
        {CardName.WirelessSniffing, new CardData(-2, 2, CardType.Attack, CardSubtype.InformationGathering, false, ZoneType.Attack, false, false, false)},
        {CardName.ZeroDayExploit, new CardData(-5, 1, CardType.Attack, CardSubtype.Hack, false, ZoneType.Attack, false, false, false)}
    };

    /// <summary>
    /// Provides special restrictions on targets for card selection
    /// </summary>
    private static Dictionary<CardName, TargetRestriction> targetRestrictions = new Dictionary<CardName, TargetRestriction> {
        {CardName.AdvancedThreatMonitoring, new TargetRestriction(false, ZoneType.Hand, null, null, null)},
        {CardName.BackupFailure, new TargetRestriction(false, ZoneType.Asset, new List<CardName>{CardName.DataBackup}, null, null)},
        {CardName.Botnet, new TargetRestriction(false, ZoneType.Asset, null, new List<CardType>{CardType.Asset}, new List<CardSubtype>{CardSubtype.System, CardSubtype.Server})},
        {CardName.BudgetCuts, new TargetRestriction(false, ZoneType.Asset, null, new List<CardType>{CardType.Asset}, null)},
        {CardName.CERT, new TargetRestriction(false, ZoneType.Hand, null, new List<CardType>{CardType.Defense}, null)},
        {CardName.BudgetIncreased, new TargetRestriction(true, ZoneType.Asset, null, new List<CardType>{CardType.Asset}, new List<CardSubtype>{CardSubtype.System, CardSubtype.WirelessSystem})},
        {CardName.CyberThreatAnalysis, new TargetRestriction(false, ZoneType.Attack, null, null, null)},
        {CardName.DataBackup, new TargetRestriction(true, ZoneType.Asset, null, new List<CardType>{CardType.Asset}, new List<CardSubtype>{CardSubtype.Server})},
        {CardName.DataDestruction, new TargetRestriction(false, ZoneType.Asset, null, new List<CardType>{CardType.Asset}, new List<CardSubtype>{CardSubtype.Server})},
        {CardName.DataExfiltration, new TargetRestriction(false, ZoneType.Asset, null, new List<CardType>{CardType.Asset}, new List<CardSubtype>{CardSubtype.Server})},
        {CardName.DedicatedServer, new TargetRestriction(true, ZoneType.Asset, new List<CardName>{CardName.DesktopComputer}, null, null)},
        {CardName.DenialOfService, new TargetRestriction(false, ZoneType.Asset, null, new List<CardType>{CardType.Asset}, new List<CardSubtype>{CardSubtype.System, CardSubtype.WirelessSystem})},
        {CardName.DigitalMediaArchive, new TargetRestriction(true, ZoneType.Asset, null, new List<CardType>{CardType.Asset}, new List<CardSubtype>{CardSubtype.Server})},
        {CardName.DownloadingCookies, new TargetRestriction(false, ZoneType.Asset, null, new List<CardType>{CardType.Asset}, new List<CardSubtype>{CardSubtype.System})},
        {CardName.Encryption, new TargetRestriction(true, ZoneType.Asset, null, new List<CardType>{CardType.Asset}, new List<CardSubtype>{CardSubtype.WirelessNetwork})},
        {CardName.ExtremeOverheating, new TargetRestriction(false, ZoneType.Asset, null, new List<CardType>{CardType.Asset}, new List<CardSubtype>{CardSubtype.System, CardSubtype.WirelessSystem, CardSubtype.Server})},
        {CardName.FailedCertification, new TargetRestriction(false, ZoneType.Attack, null, null, new List<CardSubtype>{CardSubtype.Personnel})},
        {CardName.FinancialData, new TargetRestriction(true, ZoneType.Asset, null, new List<CardType>{CardType.Asset}, new List<CardSubtype>{CardSubtype.Server})},
        {CardName.FirewallNotUpdated, new TargetRestriction(false, ZoneType.Defense, new List<CardName>{CardName.Firewall, CardName.Host_BasedFirewall}, null, null)},
        {CardName.FootPrinting, new TargetRestriction(false, ZoneType.Attack, null, null, null)},
        {CardName.ForgotToPatchOS, new TargetRestriction(false, ZoneType.Hand, null, null, null)},
        {CardName.HardwareFailure, new TargetRestriction(false, ZoneType.Asset, null, new List<CardType>{CardType.Asset}, new List<CardSubtype>{CardSubtype.System, CardSubtype.WirelessSystem})},
        {CardName.Honeypot, new TargetRestriction(true, ZoneType.Asset, null, new List<CardType>{CardType.Asset}, new List<CardSubtype>{CardSubtype.Server})},
        {CardName.MaliciousApp, new TargetRestriction(false, ZoneType.Asset, null, new List<CardType>{CardType.Asset}, new List<CardSubtype>{CardSubtype.System, CardSubtype.Mobile, CardSubtype.WirelessSystem})},
        {CardName.MobileDeviceManagement, new TargetRestriction(true, ZoneType.Asset, null, new List<CardType>{CardType.Asset}, new List<CardSubtype>{CardSubtype.System, CardSubtype.WirelessSystem, CardSubtype.Mobile})},
        {CardName.InformationSecurityAnalyst, new TargetRestriction(false, ZoneType.Defense, null, null, null)},
        {CardName.PenetrationTester, new TargetRestriction(true, ZoneType.Discard, null, new List<CardType>{CardType.Defense}, null)},
        {CardName.PhishingTraining, new TargetRestriction(false, ZoneType.Attack, new List<CardName>{CardName.Phishing, CardName.SpearPhishing}, null, null)},
        {CardName.PingFlood, new TargetRestriction(false, ZoneType.Asset, null, null, new List<CardSubtype>{CardSubtype.System, CardSubtype.WirelessSystem, CardSubtype.Server})},
        {CardName.PingofDeath, new TargetRestriction(false, ZoneType.Asset, null, null, new List<CardSubtype>{CardSubtype.System, CardSubtype.WirelessSystem})},
        {CardName.PoorEncryptionKey, new TargetRestriction(false, ZoneType.Defense, new List<CardName> {CardName.Encryption}, null, null)},
        {CardName.PrivacyViolation, new TargetRestriction(false, ZoneType.Asset, null, new List<CardType>{CardType.Asset}, new List<CardSubtype>{CardSubtype.Data})},
        {CardName.Ransomware, new TargetRestriction(false, ZoneType.Asset, null, new List<CardType>{CardType.Asset}, new List<CardSubtype>{CardSubtype.System, CardSubtype.WirelessSystem})},
        {CardName.RecruitmentDrive, new TargetRestriction(true, ZoneType.Hand, null, null, null)},
        {CardName.RogueEmployeeAlternate, new TargetRestriction(false, ZoneType.Deck, null, new List<CardType>{CardType.Asset, CardType.Defense}, new List<CardSubtype> {CardSubtype.Personnel})},
        {CardName.RogueEmployee, new TargetRestriction(false, ZoneType.Defense, null, new List<CardType>{CardType.Defense}, null)},
        {CardName.ScientificResearch, new TargetRestriction(true, ZoneType.Asset, null, new List<CardType>{CardType.Asset}, new List<CardSubtype>{CardSubtype.Server})},
        {CardName.SecurityManager, new TargetRestriction(true, ZoneType.Hand, null, null, null)},
        {CardName.SecurityTraining, new TargetRestriction(false, ZoneType.Attack, new List<CardName>{CardName.Phishing, CardName.PasswordCracked}, null, null)},
        {CardName.Smishing, new TargetRestriction(false, ZoneType.Asset, null, null, new List<CardSubtype>{CardSubtype.WirelessSystem, CardSubtype.Mobile})},
        {CardName.SpoofedScan, new TargetRestriction(false, ZoneType.Hand, null, null, null)},
        {CardName.Two_FactorAuthentication, new TargetRestriction(false, ZoneType.Attack, new List<CardName>{CardName.PasswordCracked, CardName.Spoofing__Hacking}, null, null)},
        {CardName.UnscheduledMaintenance, new TargetRestriction(false, ZoneType.Asset, null, new List<CardType>{CardType.Asset}, new List<CardSubtype>{CardSubtype.Server})}
    };

    /// <summary>
    /// Provides special restrictions on target aspects for defensive counters against attack cards
    /// </summary>
    private static Dictionary<CardName, DefensiveCounter> defensiveCounter = new Dictionary<CardName, DefensiveCounter> {
        {CardName.AntiMalware__Virus, new DefensiveCounter(null, new List<CardSubtype>{CardSubtype.Malware})},
        {CardName.Encryption, new DefensiveCounter(new List<CardName>{CardName.WirelessSniffing}, null)},
        {CardName.Firewall, new DefensiveCounter(new List<CardName>{CardName.Spoofing__Hacking}, null)},
        {CardName.EnhancedThreatProtection, new DefensiveCounter(null, new List<CardSubtype>{CardSubtype.Phishing, CardSubtype.InformationGathering})},
        {CardName.Host_BasedFirewall, new DefensiveCounter(null, new List<CardSubtype>{CardSubtype.Denial})},
        {CardName.SecuritySystemsAdmin, new DefensiveCounter(null, new List<CardSubtype>{CardSubtype.Hack, CardSubtype.DataBreach, CardSubtype.Phishing})}
    };

    /// <summary>
    /// Stores each unique card name and number of copies available in base deck including the cards that comes with each player initially
    /// </summary>
    public static Dictionary<CardName, int> baseDeck = new Dictionary<CardName, int> {
        {CardName.AdvancedPersistentDoS, 3},
        {CardName.AntiMalwareNotUpdated, 2},
        {CardName.AntiMalware__Virus, 4},
        {CardName.BudgetIncreased, 2},
        {CardName.DenialOfService, 2},
        {CardName.DesktopComputer, 3},
        {CardName.Encryption, 2},
        {CardName.Host_BasedFirewall, 3},
        {CardName.FirewallNotUpdated, 2},
        {CardName.ForgotToPatchOS, 2},
        {CardName.HardwareFailure, 2},
        {CardName.ILoveYouVirus, 2},
        {CardName.ISPConnection, 4},
        {CardName.LaptopComputer, 3},
        {CardName.OSUpdate, 3},
        {CardName.PasswordCracked, 2},
        {CardName.Phishing, 2},
        {CardName.PoorEncryptionKey, 1},
        {CardName.PowerOutage, 2},
        {CardName.SecurityTraining, 1},
        {CardName.TrojanHorseMalware, 2},
        {CardName.WirelessRouter, 2},
        {CardName.WirelessSniffing, 2}
    };

    /// <summary>
    /// Stores each unique card name and number of copies available at the start of a network defense game
    /// </summary>
    public static Dictionary<CardName, int> initialShopAvailability = baseDeck;

    /// <summary>
    /// Multiplier applied to a card's ranking to get its cost
    /// </summary>
    public static int cardCostMultiplier = 100;

    /// <summary>
    /// Return the cost of a card that a network needs to purchased based on card name
    /// </summary>
    public static int GetCardCost(CardName name)
    {
        // Only ranked cards have a cost. Every name in baseDeck has a ranking, so each starting
        // card gets a finite price. A name with no ranking is priced at Int32.MaxValue, not at
        // zero.
        if (!cardRanking.ContainsKey(name))
        {
            // Logs a warning and does not throw, so a missing ranking shows up in the console
            // while play continues.
            Debug.LogWarning("No cost was found for the card: " + name.ToString());
            // The sentinel keeps the return type a plain int with no separate failure flag.
            // Callers can only recognise a missing ranking by comparing against this value.
            return Int32.MaxValue;
        }
        else
        {
            // With the default multiplier of 100, PowerOutage (rank 10) costs 1000 and Encryption
            // (rank 3) costs 300. The product uses plain int arithmetic, so a multiplier raised
            // far enough would wrap around in C#'s default unchecked context rather than raise an
            // error.
            return cardRanking[name] * cardCostMultiplier;
        }
    }

    //gets the defensive counter restrictions based on name of attackers card
    public static DefensiveCounter GetDefensiveCounter(CardName cardName)
    {
        // Lookup with a null fallback. Only six defensive cards have entries. Any other name gets
        // null, including every attack card and defenses such as OSUpdate, so callers must test
        // the result before reading it.
        if (!defensiveCounter.ContainsKey(cardName))
        {
            return null;
        }
        else
        {
            // Each stored entry fills one of its two lists and leaves the other null. Encryption
            // and Firewall name single attack cards (WirelessSniffing, Spoofing__Hacking), while
            // the rest list attack subtypes; for example, SecuritySystemsAdmin matches Hack,
            // DataBreach and Phishing. Code that matches an attack against the result must handle
            // the null list.
            return defensiveCounter[cardName];
        }
    }

    //returns a target restriction based on name of card
    public static TargetRestriction GetCardSelectionRestriction(CardName cardName, bool alternate = false)
    {
        // The presence check uses the base name. A card with no entry therefore returns null here
        // even when alternate is true, before any name is parsed: Phishing with alternate set
        // yields null. Only names that have an entry, such as RogueEmployee, reach the alternate
        // branch.
        if (!targetRestrictions.ContainsKey(cardName))
        {
            // Null signals that the table holds no restriction for this card. Callers must check
            // for it before reading the zone or filter lists.
            return null;
        }
        else
        {
            // Alternate restrictions are stored under a separate enum member named as the card
            // name plus "Alternate". For example, RogueEmployee becomes
            // RogueEmployeeAlternate, whose entry targets Personnel cards of type Asset or
            // Defense in the Deck. RogueEmployee is the only card in the table with such an
            // entry.
            if (alternate)
            {
                string newName = cardName.ToString() + "Alternate";
                // Enum.Parse throws ArgumentException if no enum member has the suffixed name. The
                // indexer below throws KeyNotFoundException if the member exists but has no entry.
                // Asking for the alternate of any card other than RogueEmployee ends in one of
                // these exceptions.
                cardName = (CardName)Enum.Parse(typeof(CardName), newName);
                return targetRestrictions[cardName];
            }
            // Without the alternate flag the base entry is returned. For RogueEmployee alone that
            // is the Defense-zone restriction on Defense cards, not the Deck one.
            return targetRestrictions[cardName];
        }
    }

    //returns the card data based off name
    public static CardData GetCardData(CardName cardName)
    {
        // Unknown names do not throw: a warning is logged and a placeholder is returned instead.
        // The placeholder is built fresh on every call, and nothing is stored for the missing
        // name.
        if (!cardData.ContainsKey(cardName))
        {
            // This warning fires for any CardName without a catalog row. RogueEmployeeAlternate is
            // one example, since in this file it appears only as a key in targetRestrictions.
            Debug.LogWarning("No enum for the card name: " + cardName.ToString());
            // The placeholder has zero score and lifetime, type Any, subtype NULL, zone Unassigned
            // and all flags false. Traced through GetColorAssociationForCard, type Any falls to
            // the default branch and gives opaque magenta.
            return new CardData(0, 0, CardType.Any, CardSubtype.NULL, false, ZoneType.Unassigned, false, false, false);
        }
        else
        {
            return cardData[cardName];
        }
    }

    /// <summary>
    /// Rank for each card; GetCardCost multiplies it by cardCostMultiplier. This table is declared
    /// after the methods that read it, but static initializers finish before any static method
    /// runs, so its position does not matter. It is public and mutable, so a rank changed at
    /// runtime changes that card's price from then on. It also ranks cards that are not in
    /// cardsAvailableForPlay, such as Tablet.
    /// </summary>
    public static Dictionary<CardName, int> cardRanking = new Dictionary<CardName, int>() {
        {CardName.AdvancedPersistentThreat, 4},
        {CardName.AdvancedPersistentDoS, 8},
        {CardName.AdvancedThreatMonitoring, 5},
        {CardName.AdwareVirus, 5},
        {CardName.All_In_OneComputer, 5},
        {CardName.AntiMalwareNotUpdated, 6},
        {CardName.AntiMalware__Virus, 9},
        {CardName.AttendSecurityConference, 7},
        {CardName.BackupFailure, 3},
        {CardName.BackupPowerGenerator, 6},
        {CardName.Botnet, 5},
        {CardName.BudgetCuts, 6},
        {CardName.BudgetIncreased, 6},
        {CardName.CERT, 5},
        {CardName.CISO, 5},
        {CardName.CyberPatriot, 6},
        {CardName.CyberThreatAnalysis, 5},
        {CardName.DataBackup, 4},
        {CardName.DataDestruction, 5},
        {CardName.DataDisposalPolicy, 3},
        {CardName.DataExfiltration, 7},
        {CardName.DatabaseServer, 6},
        {CardName.DedicatedServer, 6},
        {CardName.DefenseInDepth, 5},
        {CardName.DenialOfService, 3},
        {CardName.DesktopComputer, 6},
        {CardName.DigitalMediaArchive, 5},
        {CardName.DownloadingCookies, 5},
        {CardName.DumpsterDive, 5},
        {CardName.Encryption, 3},
        {CardName.EnhancedThreatProtection, 5},
        {CardName.ExtremeOverheating, 7},
        {CardName.FailedCertification, 5},
        {CardName.FinancialData, 5},
        {CardName.Firewall, 5},
        {CardName.FirewallNotUpdated, 5},
        {CardName.FootPrinting, 5},
        {CardName.ForgotToPatchOS, 5},
        {CardName.Hacktivist, 5},
        {CardName.HardwareFailure, 5},
        {CardName.Host_BasedFirewall, 5},
        {CardName.Honeypot, 6},
        {CardName.ILoveYouVirus, 4},
        {CardName.InformationSecurityAnalyst, 5},
        {CardName.InformationSharing, 6},
        {CardName.IntelligenceDrivenDefense, 5},
        {CardName.ISAOMembership, 7},
        {CardName.ISPConnection, 7},
        {CardName.ITSecurityConsultant, 5},
        {CardName.ITSecurityEngineer, 5},
        {CardName.Keylogger, 7},
        {CardName.LaptopComputer, 5},
        {CardName.MaliciousApp, 5},
        {CardName.MobileDeviceManagement, 5},
        {CardName.OSUpdate, 4},
        {CardName.PasswordCracked, 3},
        {CardName.PenetrationTester, 5},
        {CardName.Phishing, 4},
        {CardName.PhishingTraining, 4},
        {CardName.PingFlood, 5},
        {CardName.PingofDeath, 5},
        {CardName.PolymorphicMalware, 4},
        {CardName.PoorEncryptionKey, 3},
        {CardName.PowerOutage, 10},
        {CardName.PrivacyViolation, 4},
        {CardName.Ransomware, 4},
        {CardName.RecruitmentDrive, 5},
        {CardName.RedundantSystem, 9},
        {CardName.RogueEmployee, 5},
        {CardName.ScholarshipForService, 5},
        {CardName.ScientificResearch, 5},
        {CardName.SecurityManager, 5},
        {CardName.SecuritySystemsAdmin, 5},
        {CardName.SecurityTraining, 4},
        {CardName.Smartphone, 5},
        {CardName.Smishing, 5},
        {CardName.SpearPhishing, 6},
        {CardName.SpoofedScan, 5},
        {CardName.Spoofing__Hacking, 8},
        {CardName.Spyware, 3},
        {CardName.StrategicPlanning, 4},
        {CardName.Tablet, 5},
        {CardName.ThreatAnalysis, 6},
        {CardName.Two_FactorAuthentication, 5},
        {CardName.TrojanHorseMalware, 4},
        {CardName.UnscheduledMaintenance, 4},
        {CardName.WirelessRouter, 4},
        {CardName.WirelessSniffing, 3},
        {CardName.ZeroDayExploit, 5}
    };

    /// <summary>
    /// Unity calls Awake once when the component's object loads. Within a scene, every Awake runs
    /// before any Start, so Instance is set before other scripts' Start methods read it.
    /// </summary>
    void Awake()
    {
        Instance = this;
    }

    //instantial a card prefab and give it available data
    public GameObject CreateCard(CardName cardName)
    {
        // Reads cardData through the indexer rather than GetCardData. A name missing from the
        // catalog therefore throws KeyNotFoundException here instead of getting the placeholder.
        // Names that appear only in targetRestrictions, such as RogueEmployeeAlternate, fall into
        // that group.
        return CreateCard(cardName, cardData[cardName]);
    }

    //retrieves colors associated with card types
    public static Color32 GetColorAssociationForCard(CardName cardName)
    {
        // Color depends only on card type: Phishing has type Attack and gets (200, 100, 100). An
        // unknown name still gets a color, because GetCardData returns its type-Any placeholder
        // instead of throwing.
        CardType ct = GetCardData(cardName).cardType;
        // An alpha of 128 out of 255 draws every type that has its own case at roughly half
        // opacity.
        byte transparency = 128;
        // The cases test CardType only; subtype and name play no part. Encryption and
        // Host_BasedFirewall, both Defense cards, share the same green.
        switch (ct)
        {
            case CardType.Asset:
                return new Color32(75, 100, 225, transparency);
            case CardType.Attack:
                return new Color32(200, 100, 100, transparency);
            case CardType.Event:
                return new Color32(250, 250, 125, transparency);
            case CardType.Defense:
                return new Color32(100, 200, 100, transparency);
            default:
                // Any type without its own case, including Any from the placeholder, gets fully
                // opaque magenta. This sets it apart from the half-transparent colors above.
                return new Color32(255, 0, 255, 255);

        }
    }

    //loads a sprite from the card image resources
    public static Sprite LoadSprite(string spriteName)
    {
        // Resources.Load looks up the path relative to any Resources folder, without a file
        // extension. It returns null when no sprite is there, so a missing image leaves the card
        // without a sprite instead of throwing.
        return Resources.Load<Sprite>(CardImageResourceDirectory + spriteName);
    }

    //instantiates a card based on various values
    private GameObject CreateCard(CardName name, CardData data)
    {
        // Instantiate clones cardPrefab at the scene root. The clone would carry the prefab's name
        // with a (Clone) suffix, which the next line replaces with the card's enum name, such as
        // ZeroDayExploit.
        var prefab = Instantiate(cardPrefab);
        prefab.name = name.ToString();
        // GetComponent returns null when the prefab has no Card, and the image check below would
        // then throw NullReferenceException.
        Card card = prefab.GetComponent<Card>();
        // The image reference is optional. Without it the sprite step is skipped and the card is
        // still initialized with its data.
        if (card.image != null)
        {
            // The file name comes from EnumHelper.GetCardFilename, not from the ToString used for
            // the object name. If no sprite matches, the sprite is set to null.
            card.image.sprite = LoadSprite(EnumHelper.GetCardFilename(name));
        }

        // Copies each catalog value onto the card and passes Unassigned alongside the data's
        // playable zone. A new Phishing card therefore starts unassigned even though its playable
        // zone is Attack.
        card.Initialize(data.baseScoreValue, data.baseLifeTime, name, data.cardType, data.subtype, data.requiresChoice, ZoneType.Unassigned, data.playableZoneType, data.delayedEffect, data.triggeredEffect, data.optionalEffect);

        // Returns the GameObject, not the Card, so callers that need the component must fetch it
        // again.
        return prefab;
    }
}
