/*
 * Builds the option lists shown by the loop-editing pickers. Most methods map a LoopIdentification
 * to that loop's UserParameter and ask the dump data cache which enum values the device accepts.
 * Each value is then looked up in the static PickerItemModelCache, so the same item instances are
 * handed out on every call. Target types instead read one enable flag per target, loop 3 output
 * logic gets its own item texts, and the two direction lists are fixed numbers that never touch
 * the cache.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using QUAVOVIK.Barracuda.App.Models;
using QUAVOVIK.Barracuda.App.Resources.Languages;
using QUAVOVIK.Barracuda.Domain;
using QUAVOVIK.Barracuda.Domain.Command.Loop;
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.Barracuda.Domain.Dump;
using QUAVOVIK.Barracuda.Logic.Commands;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.Tools.Utilities.DependencyInjection;
using CommunityToolkit.Mvvm.Messaging;

namespace QUAVOVIK.Barracuda.App.ViewModels.EditLoop;

public class EditLoopTabInitializerNew : IEditLoopTabInitializer
{
    /// <summary>
    /// The only instance state; every enum and flag lookup goes through it.
    /// </summary>
    private readonly IDumpDataCache _dumpDataCache;
    
    /// <summary>
    /// Resolving through DependencyResolver means an IDumpDataCache must be registered before this
    /// class is constructed.
    /// </summary>
    public EditLoopTabInitializerNew()
    {
        _dumpDataCache = DependencyResolver.Resolve<IDumpDataCache>();
    }

    /// <summary>
    /// Detection types come from Motion, Presence and Protection, each with its own icon in the
    /// cache.
    /// </summary>
    public async Task<ObservableCollection<ListPickerItemModel>> GetDetectionTypes(LoopIdentification loop)
    {
        // The switch has no default arm, so a LoopIdentification other than Loop1, Loop2 or Loop3
        // throws SwitchExpressionException. The same holds for every per-loop switch below.
        var sourceType = loop switch
        {
            LoopIdentification.Loop1 => UserParameter.DetectionType_Loop1,
            LoopIdentification.Loop2 => UserParameter.DetectionType_Loop2,
            LoopIdentification.Loop3 => UserParameter.DetectionType_Loop3,
        };
        // The order of the valid values becomes the picker order. Every value must have a cache
        // entry, or SelectAvailableItems throws KeyNotFoundException.
        var availableItems = await _dumpDataCache.GetValidEnumValuesFromDumpData<LoopDetectionType>(sourceType);
        // Wrapped in an ObservableCollection, whereas most other getters here return plain lists.
        return new ObservableCollection<ListPickerItemModel>(SelectAvailableItems(availableItems));
    }

    public async Task<List<LoopTargetType>> GetAvailableTargetTypes(LoopIdentification loop)
    {
        // Reuses GetTargetTypes and casts each item's Value back to LoopTargetType, which works
        // because every target entry in the cache stores that enum as its Value. For example,
        // enabled pedestrian and truck flags yield [Pedestrian, Truck].
        return (await GetTargetTypes(loop)).Select(x => (LoopTargetType)x.Value).ToList();
    }

    public async Task<ObservableCollection<ListPickerItemModel>> GetTargetTypes(LoopIdentification loop)
    {
        // Five flag parameters per loop, one per target kind; these are read as on/off flags
        // rather than as a list of valid enum values.
        var userParams = loop switch
        {
            LoopIdentification.Loop1 => new List<UserParameter>(5)
            {
                UserParameter.TargetsLoop1_Pedestrian,
                UserParameter.TargetsLoop1_Vehicle,
                UserParameter.TargetsLoop1_Bicycle,
                UserParameter.TargetsLoop1_Truck,
                UserParameter.TargetsLoop1_Moto,
            },
            LoopIdentification.Loop2 => new List<UserParameter>(5)
            {
                UserParameter.TargetsLoop2_Pedestrian,
                UserParameter.TargetsLoop2_Vehicle,
                UserParameter.TargetsLoop2_Bicycle,
                UserParameter.TargetsLoop2_Truck,
                UserParameter.TargetsLoop2_Moto,
            },
            LoopIdentification.Loop3 => new List<UserParameter>(5)
            {
                UserParameter.TargetsLoop3_Pedestrian,
                UserParameter.TargetsLoop3_Vehicle,
                UserParameter.TargetsLoop3_Bicycle,
                UserParameter.TargetsLoop3_Truck,
                UserParameter.TargetsLoop3_Moto,
            },
        };
        
        // Results are walked in the order the cache returns them, which sets the order of the
        // picker entries.
        var availableTargetData = await _dumpDataCache.GetDumpData(userParams);
        var availableTargetList = new ObservableCollection<ListPickerItemModel>();
        foreach (var data in availableTargetData)
        {
            if (data is null)
            {
                //Should never happen
                continue;
            }
            
            // Every case carries a when guard on IsEnabled, so a disabled flag matches no case and
            // is skipped, as is any parameter not listed. Vehicle maps to Car and bicycle maps to
            // TwoWheeler.
            switch (data.UserParameter)
            {
                case UserParameter.TargetsLoop1_Pedestrian when data.IsEnabled:
                case UserParameter.TargetsLoop2_Pedestrian when data.IsEnabled:
                case UserParameter.TargetsLoop3_Pedestrian when data.IsEnabled:
                    // Adds the shared cached instance, not a copy.
                    availableTargetList.Add(PickerItemModelCache[LoopTargetType.Pedestrian]);
                    break;
                case UserParameter.TargetsLoop1_Vehicle when data.IsEnabled:
                case UserParameter.TargetsLoop2_Vehicle when data.IsEnabled:
                case UserParameter.TargetsLoop3_Vehicle when data.IsEnabled:
                    availableTargetList.Add(PickerItemModelCache[LoopTargetType.Car]);
                    break;
                case UserParameter.TargetsLoop1_Bicycle when data.IsEnabled:
                case UserParameter.TargetsLoop2_Bicycle when data.IsEnabled:
                case UserParameter.TargetsLoop3_Bicycle when data.IsEnabled:
                    availableTargetList.Add(PickerItemModelCache[LoopTargetType.TwoWheeler]);
                    break;
                case UserParameter.TargetsLoop1_Truck when data.IsEnabled:
                case UserParameter.TargetsLoop2_Truck when data.IsEnabled:
                case UserParameter.TargetsLoop3_Truck when data.IsEnabled:
                    availableTargetList.Add(PickerItemModelCache[LoopTargetType.Truck]);
                    break;
                case UserParameter.TargetsLoop1_Moto when data.IsEnabled:
                case UserParameter.TargetsLoop2_Moto when data.IsEnabled:
                case UserParameter.TargetsLoop3_Moto when data.IsEnabled:
                    availableTargetList.Add(PickerItemModelCache[LoopTargetType.Moto]);
                    break;
            }
        }
        
        return availableTargetList;
    }

    public async Task<List<ListPickerItemModel>> GetParkModes(LoopIdentification loop)
    {
        var sourceType = loop switch
        {
            LoopIdentification.Loop1 => UserParameter.ParkMode_Loop1,
            LoopIdentification.Loop2 => UserParameter.ParkMode_Loop2,
            LoopIdentification.Loop3 => UserParameter.ParkMode_Loop3,
        };
        // The cache holds Off, Activation and Closing for park mode, so any other valid value
        // would need a cache entry before it could be shown.
        var availableItems = await _dumpDataCache.GetValidEnumValuesFromDumpData<LoopParkMode>(sourceType);
        return SelectAvailableItems(availableItems);
    }

    public async Task<List<ListPickerItemModel>> GetMotionMaxStopTimes(LoopIdentification loop)
    {
        var sourceType = loop switch
        {
            LoopIdentification.Loop1 => UserParameter.MaxStopTime_Loop1,
            LoopIdentification.Loop2 => UserParameter.MaxStopTime_Loop2,
            LoopIdentification.Loop3 => UserParameter.MaxStopTime_Loop3,
        };
        // Max stop, max presence and max protection times all use LoopMaxActionTime, so they share
        // the same cached items and labels. For example, M5 shows "5" followed by the short
        // minutes text.
        var availableItems = await _dumpDataCache.GetValidEnumValuesFromDumpData<LoopMaxActionTime>(sourceType);
        return SelectAvailableItems(availableItems);
    }

    public async Task<List<ListPickerItemModel>> GetPresenceMinPresenceTimes(LoopIdentification loop)
    {
        var sourceType = loop switch
        {
            LoopIdentification.Loop1 => UserParameter.MinPresenceTime_Loop1,
            LoopIdentification.Loop2 => UserParameter.MinPresenceTime_Loop2,
            LoopIdentification.Loop3 => UserParameter.MinPresenceTime_Loop3,
        };
        // Minimum presence times use their own enum, with S0 to S8 and Stop in the cache.
        var availableItems = await _dumpDataCache.GetValidEnumValuesFromDumpData<LoopMinPresenceTime>(sourceType);
        return SelectAvailableItems(availableItems);
    }
    
    public async Task<List<ListPickerItemModel>> GetPresenceMaxPresenceTimes(LoopIdentification loop)
    {
        var sourceType = loop switch
        {
            LoopIdentification.Loop1 => UserParameter.MaxPresenceTime_Loop1,
            LoopIdentification.Loop2 => UserParameter.MaxPresenceTime_Loop2,
            LoopIdentification.Loop3 => UserParameter.MaxPresenceTime_Loop3,
        };
        var availableItems = await _dumpDataCache.GetValidEnumValuesFromDumpData<LoopMaxActionTime>(sourceType);
        return SelectAvailableItems(availableItems);
    }
    
    public async Task<List<ListPickerItemModel>> GetProtectionProtectiveSensitivity(LoopIdentification loop)
    {
        var sourceType = loop switch
        {
            LoopIdentification.Loop1 => UserParameter.ProtectiveSensitivity_Loop1,
            LoopIdentification.Loop2 => UserParameter.ProtectiveSensitivity_Loop2,
            LoopIdentification.Loop3 => UserParameter.ProtectiveSensitivity_Loop3,
        };
        // Protective sensitivity entries show the generic low, medium and high texts.
        var availableItems = await _dumpDataCache.GetValidEnumValuesFromDumpData<LoopProtectiveSensitivity>(sourceType);
        return SelectAvailableItems(availableItems);
    }

    public async Task<List<ListPickerItemModel>> GetProtectionMaxProtectionTimes(LoopIdentification loop)
    {
        var sourceType = loop switch
        {
            LoopIdentification.Loop1 => UserParameter.MaxProtectionTime_Loop1,
            LoopIdentification.Loop2 => UserParameter.MaxProtectionTime_Loop2,
            LoopIdentification.Loop3 => UserParameter.MaxProtectionTime_Loop3,
        };
        var availableItems = await _dumpDataCache.GetValidEnumValuesFromDumpData<LoopMaxActionTime>(sourceType);
        return SelectAvailableItems(availableItems);
    }

    public async Task<List<ListPickerItemModel>> GetTestInputModes()
    {
        // This getter and the four after it each read a single UserParameter and take no loop
        // argument.
        var availableItems = await _dumpDataCache.GetValidEnumValuesFromDumpData<TestInputMode>(UserParameter.TestInputMode);
        return SelectAvailableItems(availableItems);
    }

    public async Task<List<ListPickerItemModel>> GetTestInputResponses()
    {
        var availableItems = await _dumpDataCache.GetValidEnumValuesFromDumpData<TestInputResponseType>(UserParameter.TestInputResponseType);
        // Keeps only Output1 to Output3, the only TestInputResponseType keys in the cache, so any
        // other valid value is dropped before lookup instead of throwing. The resulting items
        // carry TestInputResponseTypeListItem values, not TestInputResponseType, so code reading
        // Value must cast to that type.
        return SelectAvailableItems(availableItems.Where(x => new List<TestInputResponseType>()
        {
            TestInputResponseType.Output1,
            TestInputResponseType.Output2,
            TestInputResponseType.Output3
        }.Contains(x)).ToList());
    }

    public async Task<List<ListPickerItemModel>> GetTestInputLogics()
    {
        // Input logic Low and High are keys separate from the other Low/High entries because the
        // keys differ by enum type.
        var availableItems = await _dumpDataCache.GetValidEnumValuesFromDumpData<TestInputLogic>(UserParameter.TestInputLogic);
        return SelectAvailableItems(availableItems);
    }

    public async Task<List<ListPickerItemModel>> GetTestBackgroundAdaptations()
    {
        var availableItems = await _dumpDataCache.GetValidEnumValuesFromDumpData<BackgroundAdaptations>(UserParameter.BackgroundAdaptations);
        return SelectAvailableItems(availableItems);
    }

    public async Task<List<ListPickerItemModel>> GetBoomFilterImmunities()
    {
        var availableItems = await _dumpDataCache.GetValidEnumValuesFromDumpData<BoomFilterImmunity>(UserParameter.BoomFilterImmunity);
        // Boom filter items use their own low, medium and high texts rather than the generic ones
        // used for protective sensitivity.
        return SelectAvailableItems(availableItems);
    }
    
    public async Task<List<ListPickerItemModel>> GetAntiMasking()
    {
        var availableItems = await _dumpDataCache.GetValidEnumValuesFromDumpData<AntiMasking>(UserParameter.AntiMasking);
        // Only On and Off have cache entries for anti-masking, so any other valid value would
        // throw KeyNotFoundException.
        return SelectAvailableItems(availableItems);
    }

    public async Task<List<ListPickerItemModel>> GetOutputLogic(LoopIdentification loop)
    {
        var sourceType = loop switch
        {
            LoopIdentification.Loop1 => UserParameter.OutputLogic_Loop1,
            LoopIdentification.Loop2 => UserParameter.OutputLogic_Loop2,
            LoopIdentification.Loop3 => UserParameter.OutputLogic_Loop3,
        };

        // The list is mapped through the cache first, so every valid value, including those loop 3
        // later replaces, needs a cache entry at this point.
        var availableItems = await _dumpDataCache.GetValidEnumValuesFromDumpData<LoopOutputLogic>(sourceType);
        // Loops 1 and 2 receive the cached items unchanged.
        var preparedOutputLogics = SelectAvailableItems(availableItems);
        if (loop != LoopIdentification.Loop3)
        {
            //Only Loop 3 receives different entry names
            return preparedOutputLogics;
        }
        

        // For loop 3, each prepared item whose value is NormallyEnergized or NormallyUnenergized
        // is replaced by a new item with its own text. Items with any other value are left out, so
        // loop 3 can offer only these two.
        var output3OutputLogic = new List<ListPickerItemModel>();
        foreach (var logic in preparedOutputLogics)
        {
            // The cast relies on Value holding a LoopOutputLogic, as every output logic cache
            // entry does.
            switch ((LoopOutputLogic)logic.Value)
            {   
                case  LoopOutputLogic.NormallyEnergized:
                    output3OutputLogic.Add(new ListPickerItemModel()
                    {
                        Name = AppResources.OUTPUT_LOGIC_NORMALLY_ENERGIZED, 
                        Value = LoopOutputLogic.NormallyEnergized
                    });
                    break;
                case LoopOutputLogic.NormallyUnenergized:
                    output3OutputLogic.Add(new ListPickerItemModel()
                    {
                        Name = AppResources.OUTPUT_LOGIC_NORMALLY_UNERGIZED, 
                        Value = LoopOutputLogic.NormallyUnenergized
                    });
                    break;
            }
        }
        // Empty when the device offers neither of the two values for loop 3.
        return output3OutputLogic;
    }

    public async Task<List<ListPickerItemModel>> GetOutputControls(LoopIdentification loop)
    {
        var sourceType = loop switch
        {
            LoopIdentification.Loop1 => UserParameter.OutputControl_Loop1,
            LoopIdentification.Loop2 => UserParameter.OutputControl_Loop2,
            LoopIdentification.Loop3 => UserParameter.OutputControl_Loop3,
        };
        
        var availableItems = await _dumpDataCache.GetValidEnumValuesFromDumpData<LoopOutputControl>(sourceType);
        // Output control uses the generic on, off and auto texts. Test input mode and background
        // adaptations use the same texts but as separate entries keyed by their own enums.
        return SelectAvailableItems(availableItems);
    }

    /// <summary>
    /// A fixed list of four entries with plain int values 1 to 4, built fresh on each call without
    /// the dump cache. The number is formatted into the resource text, so value 2 shows that text
    /// with 2 filled in.
    /// </summary>
    public List<ListPickerItemModel> GetPresenceDirectionTypes(LoopIdentification loop)
    {
        return new List<ListPickerItemModel>
        {
            new ()
            {
                Name = string.Format(AppResources.DIRECTION_TYPE_SELECTED_DIRECTION, 1),
                Value = 1,
            },
            new ()
            {
                Name = string.Format(AppResources.DIRECTION_TYPE_SELECTED_DIRECTION, 2),
                Value = 2,
            },
            new ()
            {
                Name = string.Format(AppResources.DIRECTION_TYPE_SELECTED_DIRECTION, 3),
                Value = 3,
            },
            new ()
            {
                Name = string.Format(AppResources.DIRECTION_TYPE_SELECTED_DIRECTION, 4),
                Value = 4,
            },
        };
    }

    /// <summary>
    /// Same pattern with eight entries, values 1 to 8.
    /// </summary>
    public List<ListPickerItemModel> GetDirectionTypes(LoopIdentification loop)
    {
        return new List<ListPickerItemModel>
        {
            new ()
            {
                Name = string.Format(AppResources.DIRECTION_TYPE_SELECTED_DIRECTION, 1),
                Value = 1,
            },
            new ()
            {
                Name = string.Format(AppResources.DIRECTION_TYPE_SELECTED_DIRECTION, 2),
                Value = 2,
            },
            new ()
            {
                Name = string.Format(AppResources.DIRECTION_TYPE_SELECTED_DIRECTION, 3),
                Value = 3,
            },
            new ()
            {
                Name = string.Format(AppResources.DIRECTION_TYPE_SELECTED_DIRECTION, 4),
                Value = 4,
            },
            new ()
            {
                Name = string.Format(AppResources.DIRECTION_TYPE_SELECTED_DIRECTION, 5),
                Value = 5,
            },
            new ()
            {
                Name = string.Format(AppResources.DIRECTION_TYPE_SELECTED_DIRECTION, 6),
                Value = 6,
            },
            new ()
            {
                Name = string.Format(AppResources.DIRECTION_TYPE_SELECTED_DIRECTION, 7),
                Value = 7,
            },
            new ()
            {
                Name = string.Format(AppResources.DIRECTION_TYPE_SELECTED_DIRECTION, 8),
                Value = 8,
            }
        };
    }
    
    /// <summary>
    /// Maps each enum value to its cached item in input order. An empty input gives an empty list,
    /// and a value with no cache entry throws KeyNotFoundException. Callers share the returned
    /// instances, so changing an item's properties changes it for every later call.
    /// </summary>
    private List<ListPickerItemModel> SelectAvailableItems<T>(List<T> availableItems) where T: Enum
    {
        return availableItems.Select(x => PickerItemModelCache[x]).ToList();
    }

    /// <summary>
    /// Keys are boxed enums, and enum equality compares type as well as value, so LoopParkMode.Off
    /// and LoopOutputControl.Off are distinct keys even if their numbers match. Names are read from
    /// the resources once, when the type is first initialized, and are not re-read later. Time
    /// labels combine a number with a short unit text, while Off, Infinity and Stop use their own
    /// words.
    /// </summary>
    private static readonly Dictionary<Enum, ListPickerItemModel> PickerItemModelCache = new()
    {
        //Detection Type
        {LoopDetectionType.Motion, new ListPickerItemModel { Name = AppResources.LOOP_CONFIG_DETECTION_TYPE_MOTION, Image = "motion_icon", Value = LoopDetectionType.Motion }},
        {LoopDetectionType.Presence, new ListPickerItemModel { Name = AppResources.LOOP_CONFIG_DETECTION_TYPE_PRESENCE, Image = "presence_icon", Value = LoopDetectionType.Presence }},
        {LoopDetectionType.Protection, new ListPickerItemModel { Name = AppResources.LOOP_CONFIG_DETECTION_TYPE_PROTECTION, Image = "protection_icon", Value = LoopDetectionType.Protection }},
        
        //Target Types
        {LoopTargetType.Pedestrian, new ListPickerItemModel { Name = AppResources.TARGET_TYPE_PEDESTRIAN, Image = "pedestrian_icon", Value = LoopTargetType.Pedestrian }},
        {LoopTargetType.Car, new ListPickerItemModel { Name = AppResources.TARGET_TYPE_CAR, Image = "car_icon", Value = LoopTargetType.Car }},
        {LoopTargetType.TwoWheeler, new ListPickerItemModel { Name = AppResources.TARGET_TYPE_TWO_WHEELER, Image = "bike_icon", Value = LoopTargetType.TwoWheeler }},
        {LoopTargetType.Truck, new ListPickerItemModel { Name = AppResources.TARGET_TYPE_TRUCK, Image = "truck_icon", Value = LoopTargetType.Truck }},
        {LoopTargetType.Moto, new ListPickerItemModel { Name = AppResources.TARGET_TYPE_MOTO, Image = "moto_icon", Value = LoopTargetType.Moto }},
        
        //MaxActionTime
        {LoopMaxActionTime.Off, new ListPickerItemModel { Name = CommonResources.GENERAL_OFF, Value = LoopMaxActionTime.Off }},
        {LoopMaxActionTime.S5, new ListPickerItemModel { Name = $"5 {CommonResources.GENERAL_SECONDS_SHORT}", Value = LoopMaxActionTime.S5 }},
        {LoopMaxActionTime.S30, new ListPickerItemModel { Name = $"30 {CommonResources.GENERAL_SECONDS_SHORT}", Value = LoopMaxActionTime.S30 }},
        {LoopMaxActionTime.M1, new ListPickerItemModel { Name = $"1 {CommonResources.GENERAL_MINUTES_SHORT}", Value = LoopMaxActionTime.M1 }},
        {LoopMaxActionTime.M5, new ListPickerItemModel { Name = $"5 {CommonResources.GENERAL_MINUTES_SHORT}", Value = LoopMaxActionTime.M5 }},
        {LoopMaxActionTime.M10, new ListPickerItemModel { Name = $"10 {CommonResources.GENERAL_MINUTES_SHORT}", Value = LoopMaxActionTime.M10 }},
        {LoopMaxActionTime.M30, new ListPickerItemModel { Name = $"30 {CommonResources.GENERAL_MINUTES_SHORT}", Value = LoopMaxActionTime.M30 }},
        {LoopMaxActionTime.H1, new ListPickerItemModel { Name = $"1 {CommonResources.GENERAL_HOURS_SHORT}", Value = LoopMaxActionTime.H1 }},
        {LoopMaxActionTime.H2, new ListPickerItemModel { Name = $"2 {CommonResources.GENERAL_HOURS_SHORT}", Value = LoopMaxActionTime.H2 }},
        {LoopMaxActionTime.Infinity, new ListPickerItemModel { Name = CommonResources.GENERAL_INFINITE, Value = LoopMaxActionTime.Infinity }},
        
        //MinPresenceTime
        {LoopMinPresenceTime.S0, new ListPickerItemModel { Name = $"0 {CommonResources.GENERAL_SECONDS_SHORT}", Value = LoopMinPresenceTime.S0 }},
        {LoopMinPresenceTime.S1, new ListPickerItemModel { Name = $"1 {CommonResources.GENERAL_SECONDS_SHORT}", Value = LoopMinPresenceTime.S1 }},
        {LoopMinPresenceTime.S2, new ListPickerItemModel { Name = $"2 {CommonResources.GENERAL_SECONDS_SHORT}", Value = LoopMinPresenceTime.S2 }},
        {LoopMinPresenceTime.S3, new ListPickerItemModel { Name = $"3 {CommonResources.GENERAL_SECONDS_SHORT}", Value = LoopMinPresenceTime.S3 }},
        {LoopMinPresenceTime.S4, new ListPickerItemModel { Name = $"4 {CommonResources.GENERAL_SECONDS_SHORT}", Value = LoopMinPresenceTime.S4 }},
        {LoopMinPresenceTime.S5, new ListPickerItemModel { Name = $"5 {CommonResources.GENERAL_SECONDS_SHORT}", Value = LoopMinPresenceTime.S5 }},
        {LoopMinPresenceTime.S6, new ListPickerItemModel { Name = $"6 {CommonResources.GENERAL_SECONDS_SHORT}", Value = LoopMinPresenceTime.S6 }},
        {LoopMinPresenceTime.S7, new ListPickerItemModel { Name = $"7 {CommonResources.GENERAL_SECONDS_SHORT}", Value = LoopMinPresenceTime.S7 }},
        {LoopMinPresenceTime.S8, new ListPickerItemModel { Name = $"8 {CommonResources.GENERAL_SECONDS_SHORT}", Value = LoopMinPresenceTime.S8 }},
        {LoopMinPresenceTime.Stop, new ListPickerItemModel { Name = CommonResources.GENERAL_STOP, Value = LoopMinPresenceTime.Stop }},
        
        //ProtectiveSensitivity
        {LoopProtectiveSensitivity.Low, new ListPickerItemModel { Name = CommonResources.GENERAL_LOW, Value = LoopProtectiveSensitivity.Low }},
        {LoopProtectiveSensitivity.Medium, new ListPickerItemModel { Name = CommonResources.GENERAL_MEDIUM, Value = LoopProtectiveSensitivity.Medium }},
        {LoopProtectiveSensitivity.High, new ListPickerItemModel { Name = CommonResources.GENERAL_HIGH, Value = LoopProtectiveSensitivity.High }},
        
        //OutputLogic
        {LoopOutputLogic.No, new ListPickerItemModel { Name = AppResources.OUTPUT_LOGIC_NO, Value = LoopOutputLogic.No }},
        {LoopOutputLogic.NormallyConnected, new ListPickerItemModel { Name = AppResources.OUTPUT_LOGIC_NC, Value = LoopOutputLogic.NormallyConnected }},
        {LoopOutputLogic.PulseAtEntry, new ListPickerItemModel { Name = AppResources.OUTPUT_LOGIC_PULSE_AT_ENTRY, Value = LoopOutputLogic.PulseAtEntry }},
        {LoopOutputLogic.PulsesAtEntry, new ListPickerItemModel { Name = AppResources.OUTPUT_LOGIC_PULSES_AT_ENTRY, Value = LoopOutputLogic.PulsesAtEntry }},
        {LoopOutputLogic.PulseAtExit, new ListPickerItemModel { Name = AppResources.OUTPUT_LOGIC_PULSE_AT_EXIT, Value = LoopOutputLogic.PulseAtExit }},
        
        //OutputControl
        {LoopOutputControl.On, new ListPickerItemModel { Name = CommonResources.GENERAL_ON, Value = LoopOutputControl.On }},
        {LoopOutputControl.Off, new ListPickerItemModel { Name = CommonResources.GENERAL_OFF, Value = LoopOutputControl.Off }},
        {LoopOutputControl.Auto, new ListPickerItemModel { Name = CommonResources.GENERAL_AUTO, Value = LoopOutputControl.Auto }},
        
        //ParkMode
        {LoopParkMode.Off, new ListPickerItemModel { Name = CommonResources.GENERAL_OFF, Value = LoopParkMode.Off }},
        {LoopParkMode.Activation, new ListPickerItemModel { Name = AppResources.PARK_MODE_ACTIVATION, Value = LoopParkMode.Activation }},
        {LoopParkMode.Closing, new ListPickerItemModel { Name = AppResources.PARK_MODE_CLOSING, Value = LoopParkMode.Closing }},
        
        //TestInputMode
        {TestInputMode.On, new ListPickerItemModel { Name = CommonResources.GENERAL_ON, Value = TestInputMode.On }},
        {TestInputMode.Off, new ListPickerItemModel { Name = CommonResources.GENERAL_OFF, Value = TestInputMode.Off }},
        {TestInputMode.Auto, new ListPickerItemModel { Name = CommonResources.GENERAL_AUTO, Value = TestInputMode.Auto }},
        
        //TestInputResponseType
        {TestInputResponseType.Output1, new ListPickerItemModel { Name = AppResources.TEST_CONFIG_INPUT_RESPONSE_OUT1, Value = TestInputResponseTypeListItem.Output1 }},
        {TestInputResponseType.Output2, new ListPickerItemModel { Name = AppResources.TEST_CONFIG_INPUT_RESPONSE_OUT2, Value = TestInputResponseTypeListItem.Output2 }},
        {TestInputResponseType.Output3, new ListPickerItemModel { Name = AppResources.TEST_CONFIG_INPUT_RESPONSE_OUT3, Value = TestInputResponseTypeListItem.Output3 }},
        
        //TestInputLogic
        {TestInputLogic.Low, new ListPickerItemModel { Name = AppResources.TEST_CONFIG_INPUT_LOGIC_LOW, Value = TestInputLogic.Low }},
        {TestInputLogic.High, new ListPickerItemModel { Name = AppResources.TEST_CONFIG_INPUT_LOGIC_HIGH, Value = TestInputLogic.High }},
        
        //BackgroundAdaptations
        {BackgroundAdaptations.On, new ListPickerItemModel { Name = CommonResources.GENERAL_ON, Value = BackgroundAdaptations.On }},
        {BackgroundAdaptations.Off, new ListPickerItemModel { Name = CommonResources.GENERAL_OFF, Value = BackgroundAdaptations.Off }},
        {BackgroundAdaptations.Auto, new ListPickerItemModel { Name = CommonResources.GENERAL_AUTO, Value = BackgroundAdaptations.Auto }},
        
        //BoomFilterImmunity
        {BoomFilterImmunity.Low, new ListPickerItemModel { Name = AppResources.BOOM_FILTER_IMMUNITY_LOW, Value = BoomFilterImmunity.Low }},
        {BoomFilterImmunity.Medium, new ListPickerItemModel { Name = AppResources.BOOM_FILTER_IMMUNITY_MEDIUM, Value = BoomFilterImmunity.Medium }},
        {BoomFilterImmunity.High, new ListPickerItemModel { Name = AppResources.BOOM_FILTER_IMMUNITY_HIGH, Value = BoomFilterImmunity.High }},

        //AntiMasking
        {AntiMasking.On, new ListPickerItemModel { Name = CommonResources.GENERAL_ON, Value = AntiMasking.On }},
        {AntiMasking.Off, new ListPickerItemModel { Name = CommonResources.GENERAL_OFF, Value = AntiMasking.Off }}
    };
}
