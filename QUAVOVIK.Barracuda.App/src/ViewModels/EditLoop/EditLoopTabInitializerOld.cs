/*
 * Supplies fixed option lists for the loop-editing tabs, each item pairing a localized display
 * name, and sometimes an icon name, with the domain value it stands for. Every method builds a new
 * collection on each call, so a caller can change the result without affecting later calls. The
 * asynchronous methods return already-completed tasks from Task.FromResult, so awaiting them does
 * no I/O or delay. The loop argument is ignored everywhere except in GetOutputLogic, where Loop3
 * gets different labels for the same two values.
 */
using System.Collections.ObjectModel;
using QUAVOVIK.Barracuda.App.Models;
using QUAVOVIK.Barracuda.Domain.Command.Loop;
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using Res = QUAVOVIK.Barracuda.App.Resources.Languages;

namespace QUAVOVIK.Barracuda.App.ViewModels.EditLoop;

/// <summary>
/// Implements IEditLoopTabInitializer with hard-coded lists. Display names are read from the
/// resource classes each time a method runs, so they follow whatever resource culture is active at
/// that moment.
/// </summary>
public class EditLoopTabInitializerOld : IEditLoopTabInitializer
{
    #region IEditLoopTabInitializer Description

    /// <summary>
    /// Returns the three detection types in the order Motion, Presence, Protection, each with a
    /// localized name and an icon name.
    /// </summary>
    public Task<ObservableCollection<ListPickerItemModel>> GetDetectionTypes(LoopIdentification loop)
    {
        // Returns an ObservableCollection rather than a List, so the caller can bind it directly
        // and see later adds or removes.
        return Task.FromResult(new ObservableCollection<ListPickerItemModel>()
        {
            new()
            {
                // The Image value is a plain resource name, such as motion_icon, and must match an
                // image the app ships under that name.
                Name = Res.AppResources.LOOP_CONFIG_DETECTION_TYPE_MOTION,
                Image = "motion_icon",
                Value = LoopDetectionType.Motion
            },
            new()
            {
                Name = Res.AppResources.LOOP_CONFIG_DETECTION_TYPE_PRESENCE,
                Image = "presence_icon",
                Value = LoopDetectionType.Presence
            },
            new()
            {
                Name = Res.AppResources.LOOP_CONFIG_DETECTION_TYPE_PROTECTION,
                Image = "protection_icon",
                Value = LoopDetectionType.Protection
            },
        });
    }

    /// <summary>
    /// Returns an empty list whatever the loop is, so anything bound to it has no entries to show.
    /// </summary>
    public Task<List<ListPickerItemModel>> GetParkModes(LoopIdentification loop)
    {
        return Task.FromResult(new List<ListPickerItemModel>());
    }

    /// <summary>
    /// Offers ten maximum stop times for motion detection, from Off through Infinite. The same ten
    /// LoopMaxActionTime values appear in GetPresenceMaxPresenceTimes and
    /// GetProtectionMaxProtectionTimes, but each list is built separately, so editing one does not
    /// change the others.
    /// </summary>
    public Task<List<ListPickerItemModel>> GetMotionMaxStopTimes(LoopIdentification loop)
    {
        // In the timed entries only the unit is localized. The number is fixed text, so the
        // 30-second entry shows "30", a space, then the short seconds word from CommonResources.
        return Task.FromResult(new List<ListPickerItemModel>()
        {
            new()
            {
                // The first and last entries use whole localized words instead of a number and
                // unit, and map to LoopMaxActionTime.Off and LoopMaxActionTime.Infinite.
                Name = CommonResources.GENERAL_OFF,
                Value = LoopMaxActionTime.Off,
            },
            new()
            {
                Name = $"30 {CommonResources.GENERAL_SECONDS_SHORT}",
                Value = LoopMaxActionTime.SecondsThirty,
            },
            new()
            {
                Name = $"1 {CommonResources.GENERAL_MINUTES_SHORT}",
                Value = LoopMaxActionTime.OneMinute,
            },
            new()
            {
                Name = $"2 {CommonResources.GENERAL_MINUTES_SHORT}",
                Value = LoopMaxActionTime.TwoMinutes,
            },
            new()
            {
                Name = $"5 {CommonResources.GENERAL_MINUTES_SHORT}",
                Value = LoopMaxActionTime.FiveMinutes,
            },
            new()
            {
                Name = $"10 {CommonResources.GENERAL_MINUTES_SHORT}",
                Value = LoopMaxActionTime.TenMinutes,
            },
            new()
            {
                Name = $"30 {CommonResources.GENERAL_MINUTES_SHORT}",
                Value = LoopMaxActionTime.ThirtyMinutes,
            },
            new()
            {
                Name = $"1 {CommonResources.GENERAL_HOURS_SHORT}",
                Value = LoopMaxActionTime.OneHour,
            },
            new()
            {
                Name = $"2 {CommonResources.GENERAL_HOURS_SHORT}",
                Value = LoopMaxActionTime.TwoHours,
            },
            new()
            {
                Name = CommonResources.GENERAL_INFINITE,
                Value = LoopMaxActionTime.Infinite,
            },
        });
    }

    /// <summary>
    /// Returns the raw target-type values with no display data. The order, Pedestrian, Car,
    /// TwoWheeler, matches the items in GetTargetTypes, so both must be changed together if a type
    /// is added.
    /// </summary>
    public Task<List<LoopTargetType>> GetAvailableTargetTypes(LoopIdentification loop)
    {
        return Task.FromResult(new List<LoopTargetType>()
        {
            LoopTargetType.Pedestrian,
            LoopTargetType.Car,
            LoopTargetType.TwoWheeler
        });
    }

    /// <summary>
    /// Builds picker items for the same three target types GetAvailableTargetTypes lists, adding a
    /// localized name and an icon for each.
    /// </summary>
    public Task<ObservableCollection<ListPickerItemModel>> GetTargetTypes(LoopIdentification loop)
    {
        return Task.FromResult(new ObservableCollection<ListPickerItemModel>
        {
            new()
            {
                // The two-wheeler entry uses the icon name bike_icon, not a name derived from the
                // enum, so icons cannot be looked up from the value's name.
                Name = Res.AppResources.TARGET_TYPE_PEDESTRIAN,
                Value = LoopTargetType.Pedestrian, Image = "pedestrian_icon"
            },
            new()
            {
                Name = Res.AppResources.TARGET_TYPE_CAR,
                Value = LoopTargetType.Car,
                Image = "car_icon",
            },
            new()
            {
                Name = Res.AppResources.TARGET_TYPE_TWO_WHEELER,
                Value = LoopTargetType.TwoWheeler, Image = "bike_icon",
            },
        });
    }

    /// <summary>
    /// Offers the minimum presence times, 0 to 8 seconds in one-second steps, followed by one extra
    /// entry, ten entries in all.
    /// </summary>
    public Task<List<ListPickerItemModel>> GetPresenceMinPresenceTimes(
        LoopIdentification loop)
    {
        return Task.FromResult(new List<ListPickerItemModel>
        {
            new()
            {
                // Each label is a fixed number followed by the localized short seconds unit; the
                // number in the label and the enum member are kept in step by hand.
                Name = $"0 {CommonResources.GENERAL_SECONDS_SHORT}",
                Value = LoopMinPresenceTime.SecondsZero,
            },
            new()
            {
                Name = $"1 {CommonResources.GENERAL_SECONDS_SHORT}",
                Value = LoopMinPresenceTime.SecondsOne,
            },
            new()
            {
                Name = $"2 {CommonResources.GENERAL_SECONDS_SHORT}",
                Value = LoopMinPresenceTime.SecondsTwo,
            },
            new()
            {
                Name = $"3 {CommonResources.GENERAL_SECONDS_SHORT}",
                Value = LoopMinPresenceTime.SecondsThree,
            },
            new()
            {
                Name = $"4 {CommonResources.GENERAL_SECONDS_SHORT}",
                Value = LoopMinPresenceTime.SecondsFour,
            },
            new()
            {
                Name = $"5 {CommonResources.GENERAL_SECONDS_SHORT}",
                Value = LoopMinPresenceTime.SecondsFive,
            },
            new()
            {
                Name = $"6 {CommonResources.GENERAL_SECONDS_SHORT}",
                Value = LoopMinPresenceTime.SecondsSix,
            },
            new()
            {
                Name = $"7 {CommonResources.GENERAL_SECONDS_SHORT}",
                Value = LoopMinPresenceTime.SecondsSeven,
            },
            new()
            {
                Name = $"8 {CommonResources.GENERAL_SECONDS_SHORT}",
                Value = LoopMinPresenceTime.SecondsEight,
            },
            new()
            {
                Name = CommonResources.GENERAL_STOP,
                Value = LoopMinPresenceTime.SecondsUnknown,
            }
        });
    }

    /// <summary>
    /// Returns the same ten maximum-time values, in the same order, as GetMotionMaxStopTimes.
    /// </summary>
    public Task<List<ListPickerItemModel>> GetPresenceMaxPresenceTimes(
        LoopIdentification loop)
    {
        return Task.FromResult(new List<ListPickerItemModel>()
        {
            new()
            {
                // Off comes first and Infinite last; the entries between them run from 30 seconds
                // up to 2 hours.
                Name =CommonResources.GENERAL_OFF,
                Value = LoopMaxActionTime.Off
            },
            new()
            {
                Name = $"30 {CommonResources.GENERAL_SECONDS_SHORT}",
                Value = LoopMaxActionTime.SecondsThirty,
            },
            new()
            {
                Name = $"1 {CommonResources.GENERAL_MINUTES_SHORT}",
                Value = LoopMaxActionTime.OneMinute
            },
            new()
            {
                Name = $"2 {CommonResources.GENERAL_MINUTES_SHORT}",
                Value = LoopMaxActionTime.TwoMinutes
            },
            new()
            {
                Name = $"5 {CommonResources.GENERAL_MINUTES_SHORT}",
                Value = LoopMaxActionTime.FiveMinutes
            },
            new()
            {
                Name = $"10 {CommonResources.GENERAL_MINUTES_SHORT}",
                Value = LoopMaxActionTime.TenMinutes
            },
            new()
            {
                Name = $"30 {CommonResources.GENERAL_MINUTES_SHORT}",
                Value = LoopMaxActionTime.ThirtyMinutes
            },
            new()
            {
                Name = $"1 {CommonResources.GENERAL_HOURS_SHORT}",
                Value = LoopMaxActionTime.OneHour
            },
            new()
            {
                Name = $"2 {CommonResources.GENERAL_HOURS_SHORT}",
                Value = LoopMaxActionTime.TwoHours
            },
            new()
            {
                Name = CommonResources.GENERAL_INFINITE,
                Value = LoopMaxActionTime.Infinite
            },
        });
    }

    /// <summary>
    /// Offers three protective sensitivities, Low, Medium and High, labelled with the shared
    /// general words instead of loop-specific text.
    /// </summary>
    public Task<List<ListPickerItemModel>> GetProtectionProtectiveSensitivity(
        LoopIdentification loop)
    {
        return Task.FromResult(new List<ListPickerItemModel>()
        {
            new()
            {
                // Every display name here comes from CommonResources, so changing those words
                // changes them everywhere else they are used as well.
                Name = CommonResources.GENERAL_LOW,
                Value = LoopProtectiveSensitivity.Low
            },
            new()
            {
                Name = CommonResources.GENERAL_MEDIUM,
                Value = LoopProtectiveSensitivity.Medium
            },
            new()
            {
                Name = CommonResources.GENERAL_HIGH,
                Value = LoopProtectiveSensitivity.High
            },
        });
    }

    /// <summary>
    /// The same ten maximum-time values as the motion and presence lists, built again for the
    /// protection tab.
    /// </summary>
    public Task<List<ListPickerItemModel>> GetProtectionMaxProtectionTimes(
        LoopIdentification loop)
    {
        return Task.FromResult(new List<ListPickerItemModel>()
        {
            new()
            {
                // Like the other maximum-time lists, Off comes first and Infinite last.
                Name = CommonResources.GENERAL_OFF,
                Value = LoopMaxActionTime.Off
            },
            new()
            {
                Name = $"30 {CommonResources.GENERAL_SECONDS_SHORT}",
                Value = LoopMaxActionTime.SecondsThirty
            },
            new()
            {
                Name = $"1 {CommonResources.GENERAL_MINUTES_SHORT}",
                Value = LoopMaxActionTime.OneMinute
            },
            new()
            {
                Name = $"2 {CommonResources.GENERAL_MINUTES_SHORT}",
                Value = LoopMaxActionTime.TwoMinutes
            },
            new()
            {
                Name = $"5 {CommonResources.GENERAL_MINUTES_SHORT}",
                Value = LoopMaxActionTime.FiveMinutes
            },
            new()
            {
                Name = $"10 {CommonResources.GENERAL_MINUTES_SHORT}",
                Value = LoopMaxActionTime.TenMinutes
            },
            new()
            {
                Name = $"30 {CommonResources.GENERAL_MINUTES_SHORT}",
                Value = LoopMaxActionTime.ThirtyMinutes
            },
            new()
            {
                Name = $"1 {CommonResources.GENERAL_HOURS_SHORT}",
                Value = LoopMaxActionTime.OneHour
            },
            new()
            {
                Name = $"2 {CommonResources.GENERAL_HOURS_SHORT}",
                Value = LoopMaxActionTime.TwoHours
            },
            new()
            {
                Name = CommonResources.GENERAL_INFINITE,
                Value = LoopMaxActionTime.Infinite
            },
        });
    }

    /// <summary>
    /// Takes no loop argument, so every loop sees the same three test input modes: On, Off and
    /// Auto.
    /// </summary>
    public Task<List<ListPickerItemModel>> GetTestInputModes()
    {
        return Task.FromResult(new List<ListPickerItemModel>()
        {
            new()
            {
                // The On/Off/Auto labels are the shared general words; the values are
                // TestInputMode members.
                Name = CommonResources.GENERAL_ON,
                Value = TestInputMode.On
            },
            new()
            {
                Name = CommonResources.GENERAL_OFF,
                Value = TestInputMode.Off
            },
            new()
            {
                Name = CommonResources.GENERAL_AUTO,
                Value = TestInputMode.Auto
            },
        });
    }

    /// <summary>
    /// Offers three responses, each mapped to an output of the TestInputResponseTypeListItem type
    /// rather than a loop-level enum.
    /// </summary>
    public Task<List<ListPickerItemModel>> GetTestInputResponses()
    {
        return Task.FromResult(new List<ListPickerItemModel>()
        {
            new()
            {
                // The labels come from app-specific resources, one string per output, not from a
                // number formatted into a shared string.
                Name = Res.AppResources.TEST_CONFIG_INPUT_RESPONSE_OUT1,
                Value = TestInputResponseTypeListItem.Output1
            },
            new()
            {
                Name = Res.AppResources.TEST_CONFIG_INPUT_RESPONSE_OUT2,
                Value = TestInputResponseTypeListItem.Output2
            },
            new()
            {
                Name = Res.AppResources.TEST_CONFIG_INPUT_RESPONSE_OUT3,
                Value = TestInputResponseTypeListItem.Output3
            }
        });
    }

    /// <summary>
    /// Offers two input logic levels, Low and High, with no loop-specific variation.
    /// </summary>
    public Task<List<ListPickerItemModel>> GetTestInputLogics()
    {
        return Task.FromResult(new List<ListPickerItemModel>()
        {
            new()
            {
                // The labels use app-specific test-configuration strings, not the general Low and
                // High words used for sensitivity.
                Name = Res.AppResources.TEST_CONFIG_INPUT_LOGIC_LOW,
                Value = TestInputLogic.Low
            },
            new()
            {
                Name = Res.AppResources.TEST_CONFIG_INPUT_LOGIC_HIGH,
                Value = TestInputLogic.High
            },
        });
    }

    /// <summary>
    /// Offers On, Off and Auto for background adaptation, with the same labels and order as
    /// GetTestInputModes but BackgroundAdaptations values.
    /// </summary>
    public Task<List<ListPickerItemModel>> GetTestBackgroundAdaptations()
    {
        return Task.FromResult(new List<ListPickerItemModel>
        {
            new()
            {
                // These labels are the shared general words from CommonResources.
                Name = CommonResources.GENERAL_ON,
                Value = BackgroundAdaptations.On
            },
            new()
            {
                Name = CommonResources.GENERAL_OFF,
                Value = BackgroundAdaptations.Off
            },
            new()
            {
                Name = CommonResources.GENERAL_AUTO,
                Value = BackgroundAdaptations.Auto
            },
        });
    }

    /// <summary>
    /// Returns an empty list, so there is nothing to choose.
    /// </summary>
    public Task<List<ListPickerItemModel>> GetBoomFilterImmunities()
    {
        return Task.FromResult(new List<ListPickerItemModel>());
    }

    /// <summary>
    /// Also returns an empty list, the same as GetBoomFilterImmunities.
    /// </summary>
    public Task<List<ListPickerItemModel>> GetAntiMasking()
    {
        return Task.FromResult(new List<ListPickerItemModel>());
    }

    /// <summary>
    /// Both branches return the values Normal and Reverse in that order, so the value picked is the
    /// same for any loop and only the wording changes.
    /// </summary>
    public Task<List<ListPickerItemModel>> GetOutputLogic(LoopIdentification loop)
    {
        // Loop3 uses the normally-energized wording. For example, choosing the first entry on
        // Loop3 shows the energized label; on any other loop it shows the OUTPUT_LOGIC_NO label,
        // and both store LoopOutputLogic.Normal.
        if (loop == LoopIdentification.Loop3)
            return Task.FromResult(new List<ListPickerItemModel>()
            {
                new()
                {
                    // The second Loop3 entry maps the normally-unenergized label to
                    // LoopOutputLogic.Reverse.
                    Name = Res.AppResources.OUTPUT_LOGIC_NORMALLY_ENERGIZED,
                    Value = LoopOutputLogic.Normal
                },
                new()
                {
                    Name = Res.AppResources.OUTPUT_LOGIC_NORMALLY_UNERGIZED,
                    Value = LoopOutputLogic.Reverse
                },
            });

        // Every loop other than Loop3 falls through to this normally-open and normally-closed
        // wording.
        return Task.FromResult(new List<ListPickerItemModel>()
        {
            new()
            {
                // OUTPUT_LOGIC_NO maps to Normal and OUTPUT_LOGIC_NC to Reverse, matching the
                // order of the Loop3 list.
                Name = Res.AppResources.OUTPUT_LOGIC_NO,
                Value = LoopOutputLogic.Normal
            },
            new()
            {
                Name = Res.AppResources.OUTPUT_LOGIC_NC,
                Value = LoopOutputLogic.Reverse
            },
        });
    }

    /// <summary>
    /// Offers On, Off and Auto for output control, with the same list whatever the loop is.
    /// </summary>
    public Task<List<ListPickerItemModel>> GetOutputControls(LoopIdentification loop)
    {
        return Task.FromResult(new List<ListPickerItemModel>()
        {
            new()
            {
                // The labels are the shared general words; the values are LoopOutputControl
                // members.
                Name = CommonResources.GENERAL_ON,
                Value = LoopOutputControl.On
            },
            new()
            {
                Name = CommonResources.GENERAL_OFF,
                Value = LoopOutputControl.Off
            },
            new()
            {
                Name = CommonResources.GENERAL_AUTO,
                Value = LoopOutputControl.Auto
            }
        });
    }

    /// <summary>
    /// Runs synchronously and returns a List directly, unlike most methods here, so callers use the
    /// result without awaiting it.
    /// </summary>
    public List<ListPickerItemModel> GetPresenceDirectionTypes(LoopIdentification loop)
    {
        // DIRECTION_TYPE_SELECTED_DIRECTION is used as a format string with the direction number
        // as argument 0. Each item's Value is that same int, 1 to 4, not an enum, so callers must
        // expect an int.
        return new List<ListPickerItemModel>()
        {
            new() { Name = string.Format(Res.AppResources.DIRECTION_TYPE_SELECTED_DIRECTION, 1), Value = 1 },
            new() { Name = string.Format(Res.AppResources.DIRECTION_TYPE_SELECTED_DIRECTION, 2), Value = 2 },
            new() { Name = string.Format(Res.AppResources.DIRECTION_TYPE_SELECTED_DIRECTION, 3), Value = 3 },
            new() { Name = string.Format(Res.AppResources.DIRECTION_TYPE_SELECTED_DIRECTION, 4), Value = 4 }
        };
    }

    /// <summary>
    /// Works like GetPresenceDirectionTypes but offers eight directions instead of four, again
    /// ignoring the loop.
    /// </summary>
    public List<ListPickerItemModel> GetDirectionTypes(LoopIdentification loop)
    {
        // Each entry formats the shared direction string with its number and stores that number as
        // an int Value, so entry 8 shows the text for 8 and holds 8.
        return new List<ListPickerItemModel>()
        {
            new() { Name = string.Format(Res.AppResources.DIRECTION_TYPE_SELECTED_DIRECTION, 1), Value = 1 },
            new() { Name = string.Format(Res.AppResources.DIRECTION_TYPE_SELECTED_DIRECTION, 2), Value = 2 },
            new() { Name = string.Format(Res.AppResources.DIRECTION_TYPE_SELECTED_DIRECTION, 3), Value = 3 },
            new() { Name = string.Format(Res.AppResources.DIRECTION_TYPE_SELECTED_DIRECTION, 4), Value = 4 },
            new() { Name = string.Format(Res.AppResources.DIRECTION_TYPE_SELECTED_DIRECTION, 5), Value = 5 },
            new() { Name = string.Format(Res.AppResources.DIRECTION_TYPE_SELECTED_DIRECTION, 6), Value = 6 },
            new() { Name = string.Format(Res.AppResources.DIRECTION_TYPE_SELECTED_DIRECTION, 7), Value = 7 },
            new() { Name = string.Format(Res.AppResources.DIRECTION_TYPE_SELECTED_DIRECTION, 8), Value = 8 },
        };
    }

    #endregion
}
