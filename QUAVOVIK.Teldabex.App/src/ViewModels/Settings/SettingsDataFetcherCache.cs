/*
 * Builds, once per enum type, a lookup from each supported enum member to a picker item that holds
 * a display label and the member itself. Cache is a static field of a generic class, so each
 * closed type such as SettingsDataFetcherCache<KitMode> has its own dictionary, filled by Init no
 * later than the first read of that field. Init compares typeof(T) with a fixed series of enum
 * types, builds a strongly typed dictionary for the one that matches, and converts its keys to T;
 * any other enum makes it throw. Labels come from localized resources, from literal text, or, for
 * centimetre sizes, from GetTextValueUsingUserUnitsSystem, which reads the unit system in the user
 * info from CommonUserManager.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using QUAVOVIK.MAUI.GUI.Common;
using QUAVOVIK.MAUI.GUI.Common.ListItem;
using QUAVOVIK.Teldabex.Domain.CommunicationData;
using QUAVOVIK.Teldabex.Logic.Units;
using QUAVOVIK.Teldabex.Logic;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Logic;
using QUAVOVIK.MAUI.CommonItems.UserAccount.Domain;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;

namespace QUAVOVIK.Teldabex.App.ViewModels.Settings
{
    /// <summary>
    /// The System.Enum constraint lets any enum be used as T at compile time. Only the enum types
    /// tested in Init produce a cache; for every other enum the type initializer fails at run time.
    /// </summary>
    public class SettingsDataFetcherCache<T> where T : System.Enum
    {
        /// <summary>
        /// The runtime runs this initializer once for each constructed type, such as
        /// SettingsDataFetcherCache&lt;RadarDirection&gt;, and makes other threads wait until it
        /// finishes. Each T therefore gets one shared dictionary. Labels are read from resources
        /// and from the user's unit system at that moment and are not rebuilt later. readonly only
        /// stops the field from being reassigned. The dictionary and its items stay mutable and are
        /// shared by every reader of the same T.
        /// </summary>
        public static readonly Dictionary<T, QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel> Cache = Init();

        /// <summary>
        /// Returns the dictionary for T, or throws when T is not one of the tested enums. Each
        /// branch fills a Dictionary of the concrete enum through a collection initializer, which
        /// calls Add. A duplicate key in any listing throws ArgumentException here, so the mistake
        /// shows up when the type is first used. ToDictionary then copies the pairs into a
        /// Dictionary keyed by T. Exceptions raised here escape from type initialization, so
        /// callers see them wrapped in TypeInitializationException.
        /// </summary>
        private static Dictionary<T, QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel> Init()
        {
#pragma warning disable CS8631 // The type cannot be used as type parameter in the generic type or method. Nullability of type argument doesn't match constraint type.
            #region RadarDirection
            // typeof(T) is compared for exact type identity. An enum with the same member names in
            // another namespace does not match and falls through to the next test. At run time
            // only one branch can match, so the order of these tests affects only how many
            // comparisons are made before the match.
            if (typeof(T) == typeof(RadarDirection))
            {
                // Nine direction modes are listed, each labelled by its own AppResources string.
                // The text is taken from the resources as they resolve when this initializer runs.
                // A later change of language does not alter labels already cached. A member of
                // RadarDirection that is missing here has no entry, so an indexer lookup for it
                // throws KeyNotFoundException and TryGetValue returns false.
                return new Dictionary<RadarDirection, QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel>
                {
                    { RadarDirection.Off, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = Resources.Languages.AppResources.SETTINGS_OPENING_RADAR_DIRECTION_OFF, Value = RadarDirection.Off } },
                    { RadarDirection.Bi, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = Resources.Languages.AppResources.SETTINGS_OPENING_RADAR_DIRECTION_BI, Value = RadarDirection.Bi } },
                    { RadarDirection.Uni, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = Resources.Languages.AppResources.SETTINGS_OPENING_RADAR_DIRECTION_UNI, Value = RadarDirection.Uni } },
                    { RadarDirection.UniPRM, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = Resources.Languages.AppResources.SETTINGS_OPENING_RADAR_DIRECTION_UNI_PRM, Value = RadarDirection.UniPRM } },
                    { RadarDirection.UniAway, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = Resources.Languages.AppResources.SETTINGS_OPENING_RADAR_DIRECTION_UNI_AWAY, Value = RadarDirection.UniAway } },
                    { RadarDirection.UniPRMAway, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = Resources.Languages.AppResources.SETTINGS_OPENING_RADAR_DIRECTION_UNI_PRM_AWAY, Value = RadarDirection.UniPRMAway } },
                    { RadarDirection.BiAuto, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = Resources.Languages.AppResources.SETTINGS_OPENING_RADAR_DIRECTION_BI_AUTO, Value = RadarDirection.BiAuto } },
                    { RadarDirection.UniAuto, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = Resources.Languages.AppResources.SETTINGS_OPENING_RADAR_DIRECTION_UNI_AUTO, Value = RadarDirection.UniAuto } },
                    { RadarDirection.PrmAuto, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = Resources.Languages.AppResources.SETTINGS_OPENING_RADAR_DIRECTION_PRM_AUTO, Value = RadarDirection.PrmAuto } }
                }.ToDictionary(z => (T)(object)z.Key, z => z.Value);
            }
            #endregion RadarDirection

            #region RadarHoldTime
            // Hold times are a separate enum from BellHoldTime. Their labels are built by joining
            // literal numbers to the localized short-seconds suffix.
            if (typeof(T) == typeof(RadarHoldTime))
            {
                // Ten hold times are listed: p05s shown as "0.5" and then whole seconds from 1 to
                // 9. The number part is a fixed literal with a period as the decimal mark,
                // whatever the culture, and only the unit suffix is localized. For example, _3s
                // becomes "3 " followed by GENERAL_SECONDS_SHORT.
                return new Dictionary<RadarHoldTime, QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel>
                {
                    { RadarHoldTime.p05s, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "0.5 " + CommonResources.GENERAL_SECONDS_SHORT, Value = RadarHoldTime.p05s } },
                    { RadarHoldTime._1s, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "1 " + CommonResources.GENERAL_SECONDS_SHORT, Value = RadarHoldTime._1s } },
                    { RadarHoldTime._2s, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "2 " + CommonResources.GENERAL_SECONDS_SHORT, Value = RadarHoldTime._2s } },
                    { RadarHoldTime._3s, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "3 " + CommonResources.GENERAL_SECONDS_SHORT, Value = RadarHoldTime._3s } },
                    { RadarHoldTime._4s, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "4 " + CommonResources.GENERAL_SECONDS_SHORT, Value = RadarHoldTime._4s } },
                    { RadarHoldTime._5s, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "5 " + CommonResources.GENERAL_SECONDS_SHORT, Value = RadarHoldTime._5s } },
                    { RadarHoldTime._6s, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "6 " + CommonResources.GENERAL_SECONDS_SHORT, Value = RadarHoldTime._6s } },
                    { RadarHoldTime._7s, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "7 " + CommonResources.GENERAL_SECONDS_SHORT, Value = RadarHoldTime._7s } },
                    { RadarHoldTime._8s, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "8 " + CommonResources.GENERAL_SECONDS_SHORT, Value = RadarHoldTime._8s } },
                    { RadarHoldTime._9s, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "9 " + CommonResources.GENERAL_SECONDS_SHORT, Value = RadarHoldTime._9s } }
                }.ToDictionary(z => (T)(object)z.Key, z => z.Value);
            }
            #endregion RadarHoldTime

            #region RadarDoorFilter
            // The door filter levels reuse the generic Off/Low/Medium/High strings from
            // CommonResources rather than settings-specific texts.
            if (typeof(T) == typeof(RadarDoorFilter))
            {
                // Four entries run from Off to High. Labels come only from the shared common
                // resources, so any other picker that uses the same strings shows identical text.
                return new Dictionary<RadarDoorFilter, QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel>
                {
                    { RadarDoorFilter.Off, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = CommonResources.GENERAL_OFF, Value = RadarDoorFilter.Off } },
                    { RadarDoorFilter.Low, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = CommonResources.GENERAL_LOW, Value = RadarDoorFilter.Low } },
                    { RadarDoorFilter.Medium, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = CommonResources.GENERAL_MEDIUM, Value = RadarDoorFilter.Medium } },
                    { RadarDoorFilter.High, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = CommonResources.GENERAL_HIGH, Value = RadarDoorFilter.High } }
                }.ToDictionary(z => (T)(object)z.Key, z => z.Value);
            }
            #endregion RadarDoorFilter

            #region OpeningCondition
            // Opening conditions get one settings-specific AppResources string per member. No
            // label here is built from numbers.
            if (typeof(T) == typeof(OpeningCondition))
            {
                // Seven conditions are listed, from MotionOrVOB to MotionAndPresence. The key and
                // the Value are written as the same member in each pair. Anyone adding a member
                // must keep the two in step, because the dictionary key alone decides which entry
                // a lookup finds.
                return new Dictionary<OpeningCondition, QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel>
                {
                    { OpeningCondition.MotionOrVOB, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = Resources.Languages.AppResources.SETTINGS_OPENING_CONDITION_MOTION_OR_VOB, Value = OpeningCondition.MotionOrVOB } },
                    { OpeningCondition.MotionOnly, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = Resources.Languages.AppResources.SETTINGS_OPENING_CONDITION_MOTION_ONLY, Value = OpeningCondition.MotionOnly } },
                    { OpeningCondition.VOBOnly, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = Resources.Languages.AppResources.SETTINGS_OPENING_CONDITION_VOB_ONLY, Value = OpeningCondition.VOBOnly } },
                    { OpeningCondition.MotionOrVOBOrSafety, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = Resources.Languages.AppResources.SETTINGS_OPENING_CONDITION_MOTION_OR_VOB_OR_SAFETY, Value = OpeningCondition.MotionOrVOBOrSafety } },
                    { OpeningCondition.MotionOrVOBOrPresence, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = Resources.Languages.AppResources.SETTINGS_OPENING_CONDITION_MOTION_OR_VOB_OR_PRESENCE, Value = OpeningCondition.MotionOrVOBOrPresence } },
                    { OpeningCondition.MotionAndSafety, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = Resources.Languages.AppResources.SETTINGS_OPENING_CONDITION_MOTION_AND_SAFETY, Value = OpeningCondition.MotionAndSafety } },
                    { OpeningCondition.MotionAndPresence, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = Resources.Languages.AppResources.SETTINGS_OPENING_CONDITION_MOTION_AND_PRESENCE, Value = OpeningCondition.MotionAndPresence } }
                }.ToDictionary(z => (T)(object)z.Key, z => z.Value);
            }
            #endregion OpeningCondition

            #region O_OutputConfiguration
            // This branch covers the O_OutputConfiguration enum, which is distinct from
            // OutputConfigType tested further down. Each has its own listing and its own set of
            // resource strings.
            if (typeof(T) == typeof(O_OutputConfiguration))
            {
                // Six configurations are listed, each with a
                // SETTINGS_OPENING_OUTPUT_CONFIGURATION_* string from AppResources.
                return new Dictionary<O_OutputConfiguration, QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel>
                {
                    { O_OutputConfiguration.No, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = Resources.Languages.AppResources.SETTINGS_OPENING_OUTPUT_CONFIGURATION_NO, Value = O_OutputConfiguration.No } },
                    { O_OutputConfiguration.NC, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = Resources.Languages.AppResources.SETTINGS_OPENING_OUTPUT_CONFIGURATION_NC, Value = O_OutputConfiguration.NC } },
                    { O_OutputConfiguration.Freq, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = Resources.Languages.AppResources.SETTINGS_OPENING_OUTPUT_CONFIGURATION_FREQ, Value = O_OutputConfiguration.Freq } },
                    { O_OutputConfiguration.FreqInv, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = Resources.Languages.AppResources.SETTINGS_OPENING_OUTPUT_CONFIGURATION_FREQ_INV, Value = O_OutputConfiguration.FreqInv } },
                    { O_OutputConfiguration.NoCurrent, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = Resources.Languages.AppResources.SETTINGS_OPENING_OUTPUT_CONFIGURATION_NO_CURRENT, Value = O_OutputConfiguration.NoCurrent } },
                    { O_OutputConfiguration.FreqCurrent, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = Resources.Languages.AppResources.SETTINGS_OPENING_OUTPUT_CONFIGURATION_FREQ_CURRENT, Value = O_OutputConfiguration.FreqCurrent } }
                }.ToDictionary(z => (T)(object)z.Key, z => z.Value);
            }
            #endregion O_OutputConfiguration

            #region CurrentOutputPower
            // Output power levels have fixed percentage labels and read no resources. They look
            // the same in every language.
            if (typeof(T) == typeof(CurrentOutputPower))
            {
                // Ten steps are listed, from 5 % to 50 % in steps of 5. The labels are verbatim
                // strings with a space before the percent sign. The number shown is the literal
                // text and is not computed from the enum value, so editing a member means editing
                // its label too.
                return new Dictionary<CurrentOutputPower, QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel>
                {
                    { CurrentOutputPower._5percent, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = @"5 %", Value = CurrentOutputPower._5percent } },
                    { CurrentOutputPower._10percent, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = @"10 %", Value = CurrentOutputPower._10percent } },
                    { CurrentOutputPower._15percent, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = @"15 %", Value = CurrentOutputPower._15percent } },
                    { CurrentOutputPower._20percent, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = @"20 %", Value = CurrentOutputPower._20percent } },
                    { CurrentOutputPower._25percent, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = @"25 %", Value = CurrentOutputPower._25percent } },
                    { CurrentOutputPower._30percent, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = @"30 %", Value = CurrentOutputPower._30percent } },
                    { CurrentOutputPower._35percent, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = @"35 %", Value = CurrentOutputPower._35percent } },
                    { CurrentOutputPower._40percent, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = @"40 %", Value = CurrentOutputPower._40percent } },
                    { CurrentOutputPower._45percent, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = @"45 %", Value = CurrentOutputPower._45percent } },
                    { CurrentOutputPower._50percent, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = @"50 %", Value = CurrentOutputPower._50percent } }
                }.ToDictionary(z => (T)(object)z.Key, z => z.Value);
            }
            #endregion CurrentOutputPower

            #region PresenceTime
            // Presence times mix units: the first two labels use the seconds suffix and the rest
            // use the minutes suffix, and one member has no number at all.
            if (typeof(T) == typeof(PresenceTime))
            {
                // Nine entries are listed. _15s and _30s read as seconds. _1min to _60min read as
                // minutes, so _60min shows "60" plus the minutes suffix and is not converted to
                // hours. Infinite shows only GENERAL_INFINITE.
                return new Dictionary<PresenceTime, QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel>
                {
                    { PresenceTime._15s, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "15 " + CommonResources.GENERAL_SECONDS_SHORT, Value = PresenceTime._15s } },
                    { PresenceTime._30s, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "30 " + CommonResources.GENERAL_SECONDS_SHORT, Value = PresenceTime._30s } },
                    { PresenceTime._1min, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "1 " + CommonResources.GENERAL_MINUTES_SHORT, Value = PresenceTime._1min } },
                    { PresenceTime._2min, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "2 " + CommonResources.GENERAL_MINUTES_SHORT, Value = PresenceTime._2min } },
                    { PresenceTime._5min, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "5 " + CommonResources.GENERAL_MINUTES_SHORT, Value = PresenceTime._5min } },
                    { PresenceTime._10min, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "10 " + CommonResources.GENERAL_MINUTES_SHORT, Value = PresenceTime._10min } },
                    { PresenceTime._20min, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "20 " + CommonResources.GENERAL_MINUTES_SHORT, Value = PresenceTime._20min } },
                    { PresenceTime._60min, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "60 " + CommonResources.GENERAL_MINUTES_SHORT, Value = PresenceTime._60min } },
                    { PresenceTime.Infinite, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = CommonResources.GENERAL_INFINITE, Value = PresenceTime.Infinite } }
                }.ToDictionary(z => (T)(object)z.Key, z => z.Value);
            }
            #endregion PresenceTime

            #region MinObjectSize
            // Object sizes are stored as centimetre steps in the member names. Their labels go
            // through GetTextValueUsingUserUnitsSystem, so the unit shown depends on the user's
            // unit system when this cache is built.
            if (typeof(T) == typeof(MinObjectSize))
            {
                // Ten sizes are listed: 3 and 5 cm, then 10 to 45 cm in steps of 5. Each call gets
                // the centimetre count as an int literal, which must agree with the number in the
                // member name. With a metric user, 3 gives "3 " plus the centimetre suffix. With
                // an imperial user, 3 is passed to the converter as 30 millimetres.
                return new Dictionary<MinObjectSize, QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel>
                {
                    { MinObjectSize.MinObjectSize_3cm, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = GetTextValueUsingUserUnitsSystem(3), Value = MinObjectSize.MinObjectSize_3cm } },
                    { MinObjectSize.MinObjectSize_5cm, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = GetTextValueUsingUserUnitsSystem(5), Value = MinObjectSize.MinObjectSize_5cm } },
                    { MinObjectSize.MinObjectSize_10cm, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = GetTextValueUsingUserUnitsSystem(10), Value = MinObjectSize.MinObjectSize_10cm } },
                    { MinObjectSize.MinObjectSize_15cm, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = GetTextValueUsingUserUnitsSystem(15), Value = MinObjectSize.MinObjectSize_15cm } },
                    { MinObjectSize.MinObjectSize_20cm, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = GetTextValueUsingUserUnitsSystem(20), Value = MinObjectSize.MinObjectSize_20cm } },
                    { MinObjectSize.MinObjectSize_25cm, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = GetTextValueUsingUserUnitsSystem(25), Value = MinObjectSize.MinObjectSize_25cm } },
                    { MinObjectSize.MinObjectSize_30cm, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = GetTextValueUsingUserUnitsSystem(30), Value = MinObjectSize.MinObjectSize_30cm } },
                    { MinObjectSize.MinObjectSize_35cm, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = GetTextValueUsingUserUnitsSystem(35), Value = MinObjectSize.MinObjectSize_35cm } },
                    { MinObjectSize.MinObjectSize_40cm, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = GetTextValueUsingUserUnitsSystem(40), Value = MinObjectSize.MinObjectSize_40cm } },
                    { MinObjectSize.MinObjectSize_45cm, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = GetTextValueUsingUserUnitsSystem(45), Value = MinObjectSize.MinObjectSize_45cm } }
                }.ToDictionary(z => (T)(object)z.Key, z => z.Value);
            }
            #endregion MinObjectSize

            #region HorizontalUncoveredZone
            // The horizontal uncovered zone follows the same unit-aware labelling as
            // MinObjectSize, with its own enum type.
            if (typeof(T) == typeof(HorizontalUncoveredZone))
            {
                // Nine widths are listed, from 2 to 18 cm in steps of 2. Every label is fixed when
                // this initializer runs. If the user's unit system changes later, these cached
                // strings keep the unit that was active at that time.
                return new Dictionary<HorizontalUncoveredZone, QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel>
                {
                    { HorizontalUncoveredZone.HorizontalUncoveredZone_2cm, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = GetTextValueUsingUserUnitsSystem(2), Value = HorizontalUncoveredZone.HorizontalUncoveredZone_2cm } },
                    { HorizontalUncoveredZone.HorizontalUncoveredZone_4cm, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = GetTextValueUsingUserUnitsSystem(4), Value = HorizontalUncoveredZone.HorizontalUncoveredZone_4cm } },
                    { HorizontalUncoveredZone.HorizontalUncoveredZone_6cm, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = GetTextValueUsingUserUnitsSystem(6), Value = HorizontalUncoveredZone.HorizontalUncoveredZone_6cm } },
                    { HorizontalUncoveredZone.HorizontalUncoveredZone_8cm, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = GetTextValueUsingUserUnitsSystem(8), Value = HorizontalUncoveredZone.HorizontalUncoveredZone_8cm } },
                    { HorizontalUncoveredZone.HorizontalUncoveredZone_10cm, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = GetTextValueUsingUserUnitsSystem(10), Value = HorizontalUncoveredZone.HorizontalUncoveredZone_10cm } },
                    { HorizontalUncoveredZone.HorizontalUncoveredZone_12cm, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = GetTextValueUsingUserUnitsSystem(12), Value = HorizontalUncoveredZone.HorizontalUncoveredZone_12cm } },
                    { HorizontalUncoveredZone.HorizontalUncoveredZone_14cm, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = GetTextValueUsingUserUnitsSystem(14), Value = HorizontalUncoveredZone.HorizontalUncoveredZone_14cm } },
                    { HorizontalUncoveredZone.HorizontalUncoveredZone_16cm, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = GetTextValueUsingUserUnitsSystem(16), Value = HorizontalUncoveredZone.HorizontalUncoveredZone_16cm } },
                    { HorizontalUncoveredZone.HorizontalUncoveredZone_18cm, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = GetTextValueUsingUserUnitsSystem(18), Value = HorizontalUncoveredZone.HorizontalUncoveredZone_18cm } }
                }.ToDictionary(z => (T)(object)z.Key, z => z.Value);
            }
            #endregion HorizontalUncoveredZone

            #region VerticalUncoveredZone
            // The vertical uncovered zone uses the same centimetre steps and labelling as the
            // horizontal one, but it is a distinct enum and so gets a distinct cache.
            if (typeof(T) == typeof(VerticalUncoveredZone))
            {
                // Nine heights are listed, from 2 to 18 cm in steps of 2. Each is passed as
                // centimetres to GetTextValueUsingUserUnitsSystem. With no user info available,
                // the label is the bare number, such as "8", with no unit.
                return new Dictionary<VerticalUncoveredZone, QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel>
                {
                    { VerticalUncoveredZone.VerticalUncoveredZone_2cm, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = GetTextValueUsingUserUnitsSystem(2), Value = VerticalUncoveredZone.VerticalUncoveredZone_2cm } },
                    { VerticalUncoveredZone.VerticalUncoveredZone_4cm, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = GetTextValueUsingUserUnitsSystem(4), Value = VerticalUncoveredZone.VerticalUncoveredZone_4cm } },
                    { VerticalUncoveredZone.VerticalUncoveredZone_6cm, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = GetTextValueUsingUserUnitsSystem(6), Value = VerticalUncoveredZone.VerticalUncoveredZone_6cm } },
                    { VerticalUncoveredZone.VerticalUncoveredZone_8cm, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = GetTextValueUsingUserUnitsSystem(8), Value = VerticalUncoveredZone.VerticalUncoveredZone_8cm } },
                    { VerticalUncoveredZone.VerticalUncoveredZone_10cm, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = GetTextValueUsingUserUnitsSystem(10), Value = VerticalUncoveredZone.VerticalUncoveredZone_10cm } },
                    { VerticalUncoveredZone.VerticalUncoveredZone_12cm, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = GetTextValueUsingUserUnitsSystem(12), Value = VerticalUncoveredZone.VerticalUncoveredZone_12cm } },
                    { VerticalUncoveredZone.VerticalUncoveredZone_14cm, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = GetTextValueUsingUserUnitsSystem(14), Value = VerticalUncoveredZone.VerticalUncoveredZone_14cm } },
                    { VerticalUncoveredZone.VerticalUncoveredZone_16cm, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = GetTextValueUsingUserUnitsSystem(16), Value = VerticalUncoveredZone.VerticalUncoveredZone_16cm } },
                    { VerticalUncoveredZone.VerticalUncoveredZone_18cm, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = GetTextValueUsingUserUnitsSystem(18), Value = VerticalUncoveredZone.VerticalUncoveredZone_18cm } }
                }.ToDictionary(z => (T)(object)z.Key, z => z.Value);
            }
            #endregion VerticalUncoveredZone

            #region Immunity
            // Immunity levels are shown as bare digits with no resource text, so the labels are
            // the same in every language.
            if (typeof(T) == typeof(Immunity))
            {
                // Nine levels are listed, Level_1 to Level_9, each labelled with its digit as a
                // literal string.
                return new Dictionary<Immunity, QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel>
                {
                    { Immunity.Level_1, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "1", Value = Immunity.Level_1 } },
                    { Immunity.Level_2, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "2", Value = Immunity.Level_2 } },
                    { Immunity.Level_3, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "3", Value = Immunity.Level_3 } },
                    { Immunity.Level_4, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "4", Value = Immunity.Level_4 } },
                    { Immunity.Level_5, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "5", Value = Immunity.Level_5 } },
                    { Immunity.Level_6, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "6", Value = Immunity.Level_6 } },
                    { Immunity.Level_7, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "7", Value = Immunity.Level_7 } },
                    { Immunity.Level_8, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "8", Value = Immunity.Level_8 } },
                    { Immunity.Level_9, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "9", Value = Immunity.Level_9 } }
                }.ToDictionary(z => (T)(object)z.Key, z => z.Value);
            }
            #endregion Immunity

            #region RImmunity
            // RImmunity is a separate enum from Immunity. It has the same digit labels, but its
            // members carry an R prefix.
            if (typeof(T) == typeof(RImmunity))
            {
                // Nine levels are listed, RLevel_1 to RLevel_9, labelled "1" to "9". The key type
                // differs from Immunity, so the two caches never share entries even though the
                // labels are the same.
                return new Dictionary<RImmunity, QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel>
                {
                    { RImmunity.RLevel_1, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "1", Value = RImmunity.RLevel_1 } },
                    { RImmunity.RLevel_2, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "2", Value = RImmunity.RLevel_2 } },
                    { RImmunity.RLevel_3, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "3", Value = RImmunity.RLevel_3 } },
                    { RImmunity.RLevel_4, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "4", Value = RImmunity.RLevel_4 } },
                    { RImmunity.RLevel_5, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "5", Value = RImmunity.RLevel_5 } },
                    { RImmunity.RLevel_6, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "6", Value = RImmunity.RLevel_6 } },
                    { RImmunity.RLevel_7, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "7", Value = RImmunity.RLevel_7 } },
                    { RImmunity.RLevel_8, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "8", Value = RImmunity.RLevel_8 } },
                    { RImmunity.RLevel_9, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "9", Value = RImmunity.RLevel_9 } }
                }.ToDictionary(z => (T)(object)z.Key, z => z.Value);
            }
            #endregion RImmunity

            #region RadarSecondFieldSize
            // Unlike the immunity scales, the second field size starts at zero.
            if (typeof(T) == typeof(RadarSecondFieldSize))
            {
                // Ten levels are listed, Level_0 to Level_9, labelled "0" to "9". The label is the
                // literal digit matching the member name and is not derived from the enum's
                // numeric value.
                return new Dictionary<RadarSecondFieldSize, QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel>
                {
                    { RadarSecondFieldSize.Level_0, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "0", Value = RadarSecondFieldSize.Level_0 } },
                    { RadarSecondFieldSize.Level_1, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "1", Value = RadarSecondFieldSize.Level_1 } },
                    { RadarSecondFieldSize.Level_2, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "2", Value = RadarSecondFieldSize.Level_2 } },
                    { RadarSecondFieldSize.Level_3, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "3", Value = RadarSecondFieldSize.Level_3 } },
                    { RadarSecondFieldSize.Level_4, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "4", Value = RadarSecondFieldSize.Level_4 } },
                    { RadarSecondFieldSize.Level_5, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "5", Value = RadarSecondFieldSize.Level_5 } },
                    { RadarSecondFieldSize.Level_6, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "6", Value = RadarSecondFieldSize.Level_6 } },
                    { RadarSecondFieldSize.Level_7, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "7", Value = RadarSecondFieldSize.Level_7 } },
                    { RadarSecondFieldSize.Level_8, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "8", Value = RadarSecondFieldSize.Level_8 } },
                    { RadarSecondFieldSize.Level_9, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "9", Value = RadarSecondFieldSize.Level_9 } }
                }.ToDictionary(z => (T)(object)z.Key, z => z.Value);
            }
            #endregion RadarSecondFieldSize

            #region KitMode
            // Kit mode offers two choices, each with an AppResources string under the
            // additional-settings group.
            if (typeof(T) == typeof(KitMode))
            {
                // Only Single and KitOnly are listed, so this picker offers exactly two items.
                return new Dictionary<KitMode, QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel>
                {
                    { KitMode.Single, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = Resources.Languages.AppResources.SETTINGS_ADDITIONAL_KIT_MODE_SINGLE, Value = KitMode.Single } },
                    { KitMode.KitOnly, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = Resources.Languages.AppResources.SETTINGS_ADDITIONAL_KIT_MODE_KITONLY, Value = KitMode.KitOnly } }
                }.ToDictionary(z => (T)(object)z.Key, z => z.Value);
            }
            #endregion KitMode

            #region AuxOutputCondition
            // Conditions for the auxiliary output each get a
            // SETTINGS_ADDITIONAL_AUX_OUTPUT_CONDITION_* string.
            if (typeof(T) == typeof(AuxOutputCondition))
            {
                // Ten conditions are listed, from Off to Out. The trailing comma after the last
                // pair is allowed in a C# collection initializer and adds no entry.
                return new Dictionary<AuxOutputCondition, QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel>
                {
                    { AuxOutputCondition.Off, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = Resources.Languages.AppResources.SETTINGS_ADDITIONAL_AUX_OUTPUT_CONDITION_OFF, Value = AuxOutputCondition.Off } },
                    { AuxOutputCondition.Bell, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = Resources.Languages.AppResources.SETTINGS_ADDITIONAL_AUX_OUTPUT_CONDITION_BELL, Value = AuxOutputCondition.Bell } },
                    { AuxOutputCondition.Presence, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = Resources.Languages.AppResources.SETTINGS_ADDITIONAL_AUX_OUTPUT_CONDITION_PRESENCE, Value = AuxOutputCondition.Presence } },
                    { AuxOutputCondition.PresenceCenter, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = Resources.Languages.AppResources.SETTINGS_ADDITIONAL_AUX_OUTPUT_CONDITION_PRESENCE_CENTER, Value = AuxOutputCondition.PresenceCenter } },
                    { AuxOutputCondition.PresenceSides, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = Resources.Languages.AppResources.SETTINGS_ADDITIONAL_AUX_OUTPUT_CONDITION_PRESENCE_SIDES, Value = AuxOutputCondition.PresenceSides } },
                    { AuxOutputCondition.PushButtons, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = Resources.Languages.AppResources.SETTINGS_ADDITIONAL_AUX_OUTPUT_CONDITION_PUSH_BUTTONS, Value = AuxOutputCondition.PushButtons } },
                    { AuxOutputCondition.Motion, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = Resources.Languages.AppResources.SETTINGS_ADDITIONAL_AUX_OUTPUT_CONDITION_MOTION, Value = AuxOutputCondition.Motion } },
                    { AuxOutputCondition.SecondaryOpening, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = Resources.Languages.AppResources.SETTINGS_ADDITIONAL_AUX_OUTPUT_CONDITION_SECONDARY_OPENING, Value = AuxOutputCondition.SecondaryOpening } },
                    { AuxOutputCondition.Away, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = Resources.Languages.AppResources.SETTINGS_ADDITIONAL_AUX_OUTPUT_CONDITION_AWAY, Value = AuxOutputCondition.Away } },
                    { AuxOutputCondition.Out, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = Resources.Languages.AppResources.SETTINGS_ADDITIONAL_AUX_OUTPUT_CONDITION_OUT, Value = AuxOutputCondition.Out } },
                }.ToDictionary(z => (T)(object)z.Key, z => z.Value);
            }
            #endregion AuxOutputCondition

            #region BellHoldTime
            // Bell hold times form their own enum. Their member names share shapes with
            // RadarHoldTime, but their meanings differ, as the labels below show.
            if (typeof(T) == typeof(BellHoldTime))
            {
                // Ten entries are listed: Off, then times from 0.05 to 5 seconds. The label comes
                // from the literal text, not from the member name: p05s reads 0.05, p1s reads 0.1
                // and p5s reads 0.5, whereas RadarHoldTime.p05s reads 0.5. Off uses GENERAL_OFF
                // and has no seconds suffix.
                return new Dictionary<BellHoldTime, QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel>
                {
                    { BellHoldTime.Off, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = CommonResources.GENERAL_OFF, Value = BellHoldTime.Off } },
                    { BellHoldTime.p05s, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "0.05 " + CommonResources.GENERAL_SECONDS_SHORT, Value = BellHoldTime.p05s } },
                    { BellHoldTime.p1s, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "0.1 " + CommonResources.GENERAL_SECONDS_SHORT, Value = BellHoldTime.p1s } },
                    { BellHoldTime.p25s, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "0.25 " + CommonResources.GENERAL_SECONDS_SHORT, Value = BellHoldTime.p25s } },
                    { BellHoldTime.p5s, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "0.5 " + CommonResources.GENERAL_SECONDS_SHORT, Value = BellHoldTime.p5s } },
                    { BellHoldTime.p75s, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "0.75 " + CommonResources.GENERAL_SECONDS_SHORT, Value = BellHoldTime.p75s } },
                    { BellHoldTime._1s, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "1 " + CommonResources.GENERAL_SECONDS_SHORT, Value = BellHoldTime._1s } },
                    { BellHoldTime._1p5s, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "1.5 " + CommonResources.GENERAL_SECONDS_SHORT, Value = BellHoldTime._1p5s } },
                    { BellHoldTime._2s, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "2 " + CommonResources.GENERAL_SECONDS_SHORT, Value = BellHoldTime._2s } },
                    { BellHoldTime._5s, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "5 " + CommonResources.GENERAL_SECONDS_SHORT, Value = BellHoldTime._5s } }
                }.ToDictionary(z => (T)(object)z.Key, z => z.Value);
            }
            #endregion BellHoldTime

            #region LookThroughActivation
            // Look-through activation pairs the common On and Off strings with an app-specific
            // string for the partial state.
            if (typeof(T) == typeof(LookThroughActivation))
            {
                // Three states are listed. Off and On come from CommonResources, while Partial
                // comes from AppResources.PARTIAL, the same string that BackgroundAdaptation uses.
                return new Dictionary<LookThroughActivation, QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel>
                {
                    { LookThroughActivation.Off, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = CommonResources.GENERAL_OFF, Value = LookThroughActivation.Off } },
                    { LookThroughActivation.On, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = CommonResources.GENERAL_ON, Value = LookThroughActivation.On } },
                    { LookThroughActivation.Partial, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = Resources.Languages.AppResources.PARTIAL, Value = LookThroughActivation.Partial } }
                }.ToDictionary(z => (T)(object)z.Key, z => z.Value);
            }
            #endregion LookThroughActivation

            #region BackgroundAdaptation
            // Background adaptation has the same three labels as LookThroughActivation, but its
            // enum spells the on member as ON in capitals.
            if (typeof(T) == typeof(BackgroundAdaptation))
            {
                // Three states are listed. The keys must use the exact member names of this enum,
                // ON rather than On, or the code does not compile.
                return new Dictionary<BackgroundAdaptation, QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel>
                {
                    { BackgroundAdaptation.Off, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = CommonResources.GENERAL_OFF, Value = BackgroundAdaptation.Off } },
                    { BackgroundAdaptation.ON, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = CommonResources.GENERAL_ON, Value = BackgroundAdaptation.ON } },
                    { BackgroundAdaptation.Partial, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = Resources.Languages.AppResources.PARTIAL, Value = BackgroundAdaptation.Partial } }
                }.ToDictionary(z => (T)(object)z.Key, z => z.Value);
            }
            #endregion BackgroundAdaptation

            #region OutputConfigType
            // Output configuration types are tested separately from O_OutputConfiguration and use
            // the SETTINGS_OUTPUT_CONFIGURATION_* strings, not the SETTINGS_OPENING_* ones.
            if (typeof(T) == typeof(OutputConfigType))
            {
                // Three types are listed, with NC written before No, the reverse of the
                // O_OutputConfiguration listing.
                return new Dictionary<OutputConfigType, QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel>
                {
                    { OutputConfigType.NC, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = Resources.Languages.AppResources.SETTINGS_OUTPUT_CONFIGURATION_NC, Value = OutputConfigType.NC } },
                    { OutputConfigType.No, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = Resources.Languages.AppResources.SETTINGS_OUTPUT_CONFIGURATION_NO, Value = OutputConfigType.No } },
                    { OutputConfigType.Pulse, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = Resources.Languages.AppResources.SETTINGS_OUTPUT_CONFIGURATION_PULSE, Value = OutputConfigType.Pulse } }
                }.ToDictionary(z => (T)(object)z.Key, z => z.Value);
            }
            #endregion OutputConfigType

            #region ExternalMonitoringLogic
            // External monitoring logic chooses between the two signal polarities, each with its
            // own AppResources string.
            if (typeof(T) == typeof(ExternalMonitoringLogic))
            {
                // Only ActiveLow and ActiveHigh are listed, giving a two-item picker.
                return new Dictionary<ExternalMonitoringLogic, QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel>
                {
                    { ExternalMonitoringLogic.ActiveLow, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = Resources.Languages.AppResources.SETTINGS_EXTERNAL_MONITORING_LOGIC_ACTIVE_LOW, Value = ExternalMonitoringLogic.ActiveLow } },
                    { ExternalMonitoringLogic.ActiveHigh, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = Resources.Languages.AppResources.SETTINGS_EXTERNAL_MONITORING_LOGIC_ACTIVE_HIGH, Value = ExternalMonitoringLogic.ActiveHigh } }
                }.ToDictionary(z => (T)(object)z.Key, z => z.Value);
            }
            #endregion ExternalMonitoringLogic

            #region BiStateActivation
            // This is the generic two-state switch, labelled with the common Off and On strings.
            if (typeof(T) == typeof(BiStateActivation))
            {
                // Two entries are listed. Any setting that uses BiStateActivation shares this one
                // cached dictionary and its item objects.
                return new Dictionary<BiStateActivation, QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel>
                {
                    { BiStateActivation.Off, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = CommonResources.GENERAL_OFF, Value = BiStateActivation.Off } },
                    { BiStateActivation.On, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = CommonResources.GENERAL_ON, Value = BiStateActivation.On } }
                }.ToDictionary(z => (T)(object)z.Key, z => z.Value);
            }
            #endregion BiStateActivation

            #region TriStateActivation
            // This is the three-state switch. It adds the common Auto string to Off and On.
            if (typeof(T) == typeof(TriStateActivation))
            {
                // Three entries are listed: Off, On and Auto, all from CommonResources.
                return new Dictionary<TriStateActivation, QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel>
                {
                    { TriStateActivation.Off, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = CommonResources.GENERAL_OFF, Value = TriStateActivation.Off } },
                    { TriStateActivation.On, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = CommonResources.GENERAL_ON, Value = TriStateActivation.On } },
                    { TriStateActivation.Auto, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = CommonResources.GENERAL_AUTO, Value = TriStateActivation.Auto } }
                }.ToDictionary(z => (T)(object)z.Key, z => z.Value);
            }
            #endregion TriStateActivation

            #region AreaActivation
            if (typeof(T) == typeof(AreaActivation))
            {
                return new Dictionary<AreaActivation, QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel>
                {
                    { AreaActivation.O, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "0", Value = AreaActivation.O } },
                    { AreaActivation.I, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "1", Value = AreaActivation.I } },
                    { AreaActivation.II, new QUAVOVIK.MAUI.GUI.Common.ListItem.ListPickerItemModel { Name = "2", Value = AreaActivation.II } }
                }.ToDictionary(z => (T)(object)z.Key, z => z.Value);
            }
            #endregion AreaActivation

            // This is reached only when no branch above matched. Because the exception leaves the
            // type initializer, the first access to Cache for that T throws
            // TypeInitializationException with this exception inside it, and every later access
            // for the same T fails again without running Init.
            throw new System.NotSupportedException($"Enum type {typeof(T)} not supported.");
#pragma warning restore CS8631
        }

        /// <summary>
        /// Formats a length given in whole centimetres for display in the user's unit system. It is
        /// called only while Init builds the size caches, so its result is fixed for the life of
        /// that cache.
        /// </summary>
        private static string GetTextValueUsingUserUnitsSystem(int valueInCm)
        {
            // The null-conditional call gives null when GetUserInfo returns null, and null matches
            // only the discard arm, which returns the bare number. Metric appends the centimetre
            // suffix, so 10 becomes "10 " plus that suffix. Imperial multiplies by 10 to get
            // millimetres, so 10 cm is passed as 100, and passes 1 as the converter's second
            // argument before appending the inch suffix. Any other UserUnitsSystem value also
            // gives the bare number.
            return CommonUserManager.GetUserInfo()?.UserUnitsSystem switch
            {
                UserUnitsSystem.Metric => valueInCm.ToString() + " " + CommonResources.GENERAL_CENTIMETERS_SHORT,
                UserUnitsSystem.Imperial => UnitsConverter.GetInchesFromMillimeters(valueInCm * 10, 1).ToString() + " " + CommonResources.GENERAL_UNITS_INCH_SHORT,
                _ => valueInCm.ToString(),
            };
        }
    }
}
