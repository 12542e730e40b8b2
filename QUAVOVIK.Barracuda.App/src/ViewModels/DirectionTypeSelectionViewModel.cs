/*
 * Backs a page where the user picks one or more directions for a loop on a dial of eight arrows
 * and eight gauge sections. Navigation query parameters supply the title, the detection type, the
 * loop number and the starting items. The detection type sets the active colour and whether
 * directions are 45 or 90 degrees apart. The Items setter copies the items into ItemList once and
 * paints their state. Taps arrive as angles through ChangeSelectedDirection, which toggles the
 * matching item, repaints it and snapshots ItemList into PreviousItems so LoadPreviousItems can
 * restore it. Confirm broadcasts the selected items through the default weak-reference messenger
 * and navigates back.
 */
using QUAVOVIK.Barracuda.App.Enums;
using QUAVOVIK.Barracuda.App.Models;
using QUAVOVIK.Barracuda.App.Resources.Languages;
using QUAVOVIK.Barracuda.Domain.Command.Loop;
using QUAVOVIK.Barracuda.Domain.Data;
using QUAVOVIK.Barracuda.Logic.Extractors;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.CommonItems.Notifications;
using QUAVOVIK.MAUI.GUI.CustomTools;
using Command = MvvmHelpers.Commands.Command;
using AsyncCommand = MvvmHelpers.Commands.AsyncCommand;

namespace QUAVOVIK.Barracuda.App.ViewModels;

[QueryProperty(nameof(NavigationTitle), nameof(NavigationTitle))]
[QueryProperty(nameof(LoopDetectionType), nameof(LoopDetectionType))]
[QueryProperty(nameof(Items), "ListValues")]
[QueryProperty(nameof(LoopIdentification), nameof(LoopIdentification))]
public class DirectionTypeSelectionViewModel : BleCommonBaseViewModel
{
    /// <summary>
    /// Working list of direction items that every selection, colour and count check in this class
    /// reads; it holds ListPickerItemModel objects built from the incoming ones, and
    /// LoadPreviousItems replaces it with a new list.
    /// </summary>
    public List<ListPickerItemModel> ItemList { get; set; }
    private string _navigationTitle;
    public string NavigationTitle
    {
        get => _navigationTitle;
        set => SetProperty(ref _navigationTitle, value);
    }

    /// <summary>
    /// Grey used for every unselected arrow and gauge section; it is assigned in the constructor
    /// before ResetAllColors, which depends on it.
    /// </summary>
    private Color _inactiveArrowColor;
    /// <summary>
    /// Previous shows the discard-changes popup only when this is true; otherwise it navigates back
    /// at once.
    /// </summary>
    public bool IsChanged;

    private bool _isAllDirectionActivated;

    /// <summary>
    /// Setting true selects every item and paints everything active through ActivateAllDirection;
    /// setting false only clears the flag and leaves items and colours as they are, so callers
    /// repaint themselves.
    /// </summary>
    public bool IsAllDirectionActivated
    {
        get => _isAllDirectionActivated;
        set
        {
            SetProperty(ref _isAllDirectionActivated, value);
            if (value)
            {
                ActivateAllDirection();
            }
        }
    }

    private string _loopColor;
    public string LoopColor
    {
        get => _loopColor;
        set => SetProperty(ref _loopColor, value);
    }
    private string _activeArrowColor;
    public string ActiveArrowColor
    {
        get => _activeArrowColor;
        set => SetProperty(ref _activeArrowColor, value);
    }
    private LoopIdentification _loopIdentification;
    /// <summary>
    /// The ShowLoop flags are updated before the value is stored, so at most one of them is true;
    /// an identification other than Loop1 to Loop3 leaves all three false.
    /// </summary>
    public LoopIdentification LoopIdentification
    {
        get => _loopIdentification;
        set
        {
            ShowLoop1 = value == LoopIdentification.Loop1;
            ShowLoop2 = value == LoopIdentification.Loop2;
            ShowLoop3 = value == LoopIdentification.Loop3;
            SetProperty(ref _loopIdentification, value);
        }
    }
    private bool _isPresence;
    public bool IsPresence
    {
        get => _isPresence;
        set => SetProperty(ref _isPresence, value);
    }
    private bool _isFlipped;
    public bool IsFlipped
    {
        get => _isFlipped;
        set => SetProperty(ref _isFlipped, value);
    }

    private List<ListPickerItemModel> _previousItems;
    public List<ListPickerItemModel> PreviousItems
    {
        get => _previousItems;
        set => SetProperty(ref _previousItems, value);
    }

    /// <summary>
    /// Guards Items so that only the first assignment is applied; later navigation assignments are
    /// ignored.
    /// </summary>
    private bool _isInitialized;
    private List<ListPickerItemModel> _items;

    /// <summary>
    /// Runs once: it builds ItemList from the incoming items, paints the initial selection and sets
    /// the confirm button. It needs LoopDetectionType set beforehand, because angle steps and the
    /// active colour come from it. A null value throws at ForEach.
    /// </summary>
    public List<ListPickerItemModel> Items
    {
        get => _items;
        set
        {
            if (_isInitialized)
            {
                return;
            }

            value.ForEach(item =>
            {
                ItemList.Add(new ListPickerItemModel(item));
            });

            _isInitialized = true;
            InitSelectedDirections();

            IsConfirmButtonEnabled = CheckDirectionSelection();
            SetProperty(ref _items, value);
        }
    }

    private bool _isConfirmButtonEnabled;
    public bool IsConfirmButtonEnabled
    {
        get => _isConfirmButtonEnabled;
        set => SetProperty(ref _isConfirmButtonEnabled, value);
    }
    /// <summary>
    /// Painting reads ActiveArrowColor, so changing the type later does not recolour arrows that
    /// are already active until they are repainted.
    /// </summary>
    private LoopDetectionType _loopDetectionType;
    public LoopDetectionType LoopDetectionType
    {
        get => _loopDetectionType;
        set
        {
            // Stored as an ARGB hex string; SwitchSectionColor parses it again each time an arrow
            // is activated.
            ActiveArrowColor = LoopColorExtractor.GetColorFromDetectionType(value).ToArgbHex();
            // Passes "4D" to the extractor as the second argument, alongside the detection type.
            LoopColor = LoopColorExtractor.GetStringColorFromDetectionType(value, "4D");
            IsPresence = value == LoopDetectionType.Puka;
            SetProperty(ref _loopDetectionType, value);
        }
    }
    private bool _showLoop1;
    public bool ShowLoop1
    {
        get => _showLoop1;
        set => SetProperty(ref _showLoop1, value);
    }
    private bool _showLoop2;
    public bool ShowLoop2
    {
        get => _showLoop2;
        set => SetProperty(ref _showLoop2, value);
    }
    private bool _showLoop3;
    public bool ShowLoop3
    {
        get => _showLoop3;
        set => SetProperty(ref _showLoop3, value);
    }
    private Color _arrowToBottomRightColor;
    public Color ArrowToBottomRightColor
    {
        get => _arrowToBottomRightColor;
        set => SetProperty(ref _arrowToBottomRightColor, value);
    }
    private Color _arrowToBottomColor;
    public Color ArrowToBottomColor
    {
        get => _arrowToBottomColor;
        set => SetProperty(ref _arrowToBottomColor, value);
    }
    private Color _arrowToBottomLeftColor;
    public Color ArrowToBottomLeftColor
    {
        get => _arrowToBottomLeftColor;
        set => SetProperty(ref _arrowToBottomLeftColor, value);
    }
    private Color _arrowToRightColor;
    public Color ArrowToRightColor
    {
        get => _arrowToRightColor;
        set => SetProperty(ref _arrowToRightColor, value);
    }
    private Color _arrowToLeftColor;
    public Color ArrowToLeftColor
    {
        get => _arrowToLeftColor;
        set => SetProperty(ref _arrowToLeftColor, value);
    }
    private Color _arrowToUpRightColor;
    public Color ArrowToUpRightColor
    {
        get => _arrowToUpRightColor;
        set => SetProperty(ref _arrowToUpRightColor, value);
    }
    private Color _arrowToUpColor;
    public Color ArrowToUpColor
    {
        get => _arrowToUpColor;
        set => SetProperty(ref _arrowToUpColor, value);
    }
    private Color _arrowToUpLeftColor;
    public Color ArrowToUpLeftColor
    {
        get => _arrowToUpLeftColor;
        set => SetProperty(ref _arrowToUpLeftColor, value);
    }

    private Color _topGaugeSectionColor;
    public Color TopGaugeSectionColor
    {
        get => _topGaugeSectionColor;
        set => SetProperty(ref _topGaugeSectionColor, value);
    }

    private Color _topRightGaugeSectionColor;
    public Color TopRightGaugeSectionColor
    {
        get => _topRightGaugeSectionColor;
        set => SetProperty(ref _topRightGaugeSectionColor, value);
    }

    private Color _rightGaugeSectionColor;
    public Color RightGaugeSectionColor
    {
        get => _rightGaugeSectionColor;
        set => SetProperty(ref _rightGaugeSectionColor, value);
    }

    private Color _bottomRightGaugeSectionColor;
    public Color BottomRightGaugeSectionColor
    {
        get => _bottomRightGaugeSectionColor;
        set => SetProperty(ref _bottomRightGaugeSectionColor, value);
    }

    private Color _bottomGaugeSectionColor;
    public Color BottomGaugeSectionColor
    {
        get => _bottomGaugeSectionColor;
        set => SetProperty(ref _bottomGaugeSectionColor, value);
    }

    private Color _bottomLeftGaugeSectionColor;
    public Color BottomLeftGaugeSectionColor
    {
        get => _bottomLeftGaugeSectionColor;
        set => SetProperty(ref _bottomLeftGaugeSectionColor, value);
    }

    private Color _leftGaugeSectionColor;
    public Color LeftGaugeSectionColor
    {
        get => _leftGaugeSectionColor;
        set => SetProperty(ref _leftGaugeSectionColor, value);
    }

    private Color _topLeftGaugeSectionColor;
    public Color TopLeftGaugeSectionColor
    {
        get => _topLeftGaugeSectionColor;
        set => SetProperty(ref _topLeftGaugeSectionColor, value);
    }

    public Command ConfirmCommand { get; set; }

    public AsyncCommand PreviousCommand { get; set; }

    /// <summary>
    /// ItemList must exist before any query property arrives, because the Items setter adds to it.
    /// The flip flag is read from preferences with false as the default, and all sixteen colours
    /// start grey.
    /// </summary>
    public DirectionTypeSelectionViewModel(ICommandFetcher commandFetcher, ICommandWriter commandWriter) : base(commandFetcher, commandWriter)
    {
        ItemList = new List<ListPickerItemModel>();
        _inactiveArrowColor = Color.FromArgb("#B1B1B1");
        IsFlipped = Preferences.Default.Get("viewer_options_flip_viewer", false);
        ResetAllColors();
        ConfirmCommand = new Command(Confirm);
        PreviousCommand = new AsyncCommand(Previous);
    }

    /// <summary>
    /// First snapshots ItemList into PreviousItems so that LoadPreviousItems has a baseline. It
    /// then paints the selected items: with none selected nothing is painted, and with all selected
    /// the all-direction path paints everything. Otherwise each selected direction is turned into
    /// an angle and activated individually.
    /// </summary>
    public void InitSelectedDirections()
    {
        UpdatePreviousList();

        var selectedItems = GetSelectedItems();

        if (selectedItems == null || selectedItems.Count == 0)
        {
            return;
        }

        if (selectedItems.Count == ItemList.Count)
        {
            IsAllDirectionActivated = true;
            return;
        }

        foreach (var item in selectedItems)
        {
            var angle = GetAngleFromDirection((int)item.Value);
            ChangeArrowStatus(angle, true);
        }
    }

    private void Confirm()
    {
        // Selected items are sent as a List<ListPickerItemModel> message, so recipients must
        // register for that exact type.
        var selectedItems = GetSelectedItems();
        CommunityToolkit.Mvvm.Messaging.IMessengerExtensions.Send(CommunityToolkit.Mvvm.Messaging.WeakReferenceMessenger.Default, selectedItems);
        GoToPreviousPage(true);
    }

    private async Task Previous()
    {
        if (IsChanged)
        {
            // Navigates back only when the popup returns false; a true result keeps the user on
            // the page.
            if (!await PopupGenerator.Show(new MessagePopup(AppResources.LOOP_EDIT_CHANGE_TAB_MESSAGE, EnumAlertLevel.Request.ToString(), false, CommonResources.GENERAL_GO_BACK, CommonResources.GENERAL_DISCARD, AppResources.LOOP_EDIT_CHANGE_TAB_MESSAGE_TITLE, "", null)))
            {
                GoToPreviousPage(true);
            }
        }
        else
        {
            GoToPreviousPage(true);
        }
    }

    /// <summary>
    /// Takes the tapped angle and converts it to a direction value, e.g. 135 with 45-degree steps
    /// gives 135/45+1 = 4, and 180 under Puka gives 180/90+1 = 3. The all-direction flag is cleared
    /// first, and that happens even when no item matches. The matching item is then toggled.
    /// </summary>
    public void ChangeSelectedDirection(int angle)
    {
        if (IsAllDirectionActivated)
        {
            IsAllDirectionActivated = false;
        }

        int selectedIndex = GetDirectionFromAngle(angle);
        var item = ItemList.FirstOrDefault(item => (int)item.Value == selectedIndex);
        if (item == null)
        {
            return;
        }

        item.IsSelected = !item.IsSelected;

        // When the toggle completes the set, the all-direction path repaints everything and
        // PreviousItems is not refreshed; otherwise the current state becomes the new snapshot.
        if (CheckAllDirection())
        {
            IsAllDirectionActivated = true;
        }
        else
        {
            UpdatePreviousList();
        }

        // The original angle is passed here, and ChangeArrowStatus applies the flip offset itself.
        ChangeArrowStatus(angle, item.IsSelected);
        IsConfirmButtonEnabled = CheckDirectionSelection();
    }

    /// <summary>
    /// Restores ItemList from the PreviousItems snapshot and repaints every arrow as active or
    /// inactive. An empty snapshot, or one where every item is selected, ends with everything
    /// deselected and grey. The confirm button is only ever disabled here, never enabled. A null
    /// PreviousItems throws.
    /// </summary>
    public void LoadPreviousItems()
    {
        if (PreviousItems.Count == 0)
        {
            ResetAllDirections();
            return;
        }

        // A fresh list of new ListPickerItemModel objects is built so that later toggles act on
        // those objects rather than on the ones held in PreviousItems.
        ItemList = new List<ListPickerItemModel>();
        PreviousItems.ForEach(item =>
        {
            ItemList.Add(new ListPickerItemModel(item));
        });

        ItemList.ForEach(item =>
        {
            ChangeArrowStatus(GetAngleFromDirection((int)item.Value), item.IsSelected);
        });

        if (CheckAllDirection())
        {
            ResetAllDirections();
        }

        if (GetSelectedItems().Count() == 0)
        {
            IsConfirmButtonEnabled = false;
        }
    }

    /// <summary>
    /// Gauge sections use the raw angle while arrows use the angle shifted by 180 when the view is
    /// flipped. Unflipped, angle 0 lights the top section and the bottom arrow. Flipped, angle 45
    /// becomes 225, lighting the top-right section and the up-right arrow. Angles that are not
    /// multiples of 45 change nothing.
    /// </summary>
    private void ChangeArrowStatus(int angle, bool isNewDirection)
    {
        ChangeGaugeSectionStatus(angle, isNewDirection);

        // Flipped; increase angle by 180 degree
        if (IsFlipped)
        {
            angle += 180;
            // Keeps the shifted angle within 0 to 315 so that it hits a switch case: 270 becomes
            // 450 and then 90.
            if (angle >= 360)
            {
                angle -= 360;
            }
        }

        switch (angle)
        {
            case 0:
                ArrowToBottomColor = SwitchSectionColor(ArrowToBottomColor, isNewDirection);
                break;
            case 45:
                ArrowToBottomLeftColor = SwitchSectionColor(ArrowToBottomLeftColor, isNewDirection);
                break;
            case 90:
                ArrowToLeftColor = SwitchSectionColor(ArrowToLeftColor, isNewDirection);
                break;
            case 135:
                ArrowToUpLeftColor = SwitchSectionColor(ArrowToUpLeftColor, isNewDirection);
                break;
            case 180:
                ArrowToUpColor = SwitchSectionColor(ArrowToUpColor, isNewDirection);
                break;
            case 225:
                ArrowToUpRightColor = SwitchSectionColor(ArrowToUpRightColor, isNewDirection);
                break;
            case 270:
                ArrowToRightColor = SwitchSectionColor(ArrowToRightColor, isNewDirection);
                break;
            case 315:
                ArrowToBottomRightColor = SwitchSectionColor(ArrowToBottomRightColor, isNewDirection);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Maps angles clockwise from 0 at the top to the eight gauge sections; any other value falls
    /// through unchanged.
    /// </summary>
    private void ChangeGaugeSectionStatus(int angle, bool isNewDirection)
    {
        switch (angle)
        {
            case 0:
                TopGaugeSectionColor = SwitchSectionColor(TopGaugeSectionColor, isNewDirection);
                break;
            case 45:
                TopRightGaugeSectionColor = SwitchSectionColor(TopRightGaugeSectionColor, isNewDirection);
                break;
            case 90:
                RightGaugeSectionColor = SwitchSectionColor(RightGaugeSectionColor, isNewDirection);
                break;
            case 135:
                BottomRightGaugeSectionColor = SwitchSectionColor(BottomRightGaugeSectionColor, isNewDirection);
                break;
            case 180:
                BottomGaugeSectionColor = SwitchSectionColor(BottomGaugeSectionColor, isNewDirection);
                break;
            case 225:
                BottomLeftGaugeSectionColor = SwitchSectionColor(BottomLeftGaugeSectionColor, isNewDirection);
                break;
            case 270:
                LeftGaugeSectionColor = SwitchSectionColor(LeftGaugeSectionColor, isNewDirection);
                break;
            case 315:
                TopLeftGaugeSectionColor = SwitchSectionColor(TopLeftGaugeSectionColor, isNewDirection);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The incoming colour is ignored and the result depends only on isActive: active parses
    /// ActiveArrowColor, inactive returns the stored grey.
    /// </summary>
    private Color SwitchSectionColor(Color currentArrowColor, bool isActive)
    {
        if (isActive)
        {
            currentArrowColor = Color.FromArgb(ActiveArrowColor);
        }
        else
        {
            currentArrowColor = _inactiveArrowColor;
        }
        return currentArrowColor;
    }

    /// <summary>
    /// Deselects every item and greys all sixteen elements, but does not touch
    /// IsAllDirectionActivated or PreviousItems.
    /// </summary>
    private void ResetAllDirections()
    {
        ItemList.ForEach(item =>
        {
            item.IsSelected = false;
        });
        ResetAllColors();
        IsConfirmButtonEnabled = false;
    }

    public void ResetAllColors()
    {
        ArrowToUpColor = _inactiveArrowColor;
        ArrowToUpRightColor = _inactiveArrowColor;
        ArrowToRightColor = _inactiveArrowColor;
        ArrowToBottomRightColor = _inactiveArrowColor;
        ArrowToBottomColor = _inactiveArrowColor;
        ArrowToBottomLeftColor = _inactiveArrowColor;
        ArrowToLeftColor = _inactiveArrowColor;
        ArrowToUpLeftColor = _inactiveArrowColor;

        TopGaugeSectionColor = _inactiveArrowColor;
        TopRightGaugeSectionColor = _inactiveArrowColor;
        RightGaugeSectionColor = _inactiveArrowColor;
        BottomRightGaugeSectionColor = _inactiveArrowColor;
        BottomGaugeSectionColor = _inactiveArrowColor;
        BottomLeftGaugeSectionColor = _inactiveArrowColor;
        LeftGaugeSectionColor = _inactiveArrowColor;
        TopLeftGaugeSectionColor = _inactiveArrowColor;
    }

    /// <summary>
    /// Paints all sixteen elements directly instead of going through angles, so the Puka step size
    /// and the flip setting play no part here.
    /// </summary>
    private void ActivateAllDirection()
    {
        ItemList.ForEach(item =>
        {
            item.IsSelected = true;
        });

        ArrowToUpColor = SwitchSectionColor(ArrowToUpColor, true);
        ArrowToUpRightColor = SwitchSectionColor(ArrowToUpRightColor, true);
        ArrowToRightColor = SwitchSectionColor(ArrowToRightColor, true);
        ArrowToBottomRightColor = SwitchSectionColor(ArrowToBottomRightColor, true);
        ArrowToBottomColor = SwitchSectionColor(ArrowToBottomColor, true);
        ArrowToBottomLeftColor = SwitchSectionColor(ArrowToBottomLeftColor, true);
        ArrowToLeftColor = SwitchSectionColor(ArrowToLeftColor, true);
        ArrowToUpLeftColor = SwitchSectionColor(ArrowToUpLeftColor, true);

        TopGaugeSectionColor = SwitchSectionColor(TopGaugeSectionColor, true);
        TopRightGaugeSectionColor = SwitchSectionColor(TopRightGaugeSectionColor, true);
        RightGaugeSectionColor = SwitchSectionColor(RightGaugeSectionColor, true);
        BottomRightGaugeSectionColor = SwitchSectionColor(BottomRightGaugeSectionColor, true);
        BottomGaugeSectionColor = SwitchSectionColor(BottomGaugeSectionColor, true);
        BottomLeftGaugeSectionColor = SwitchSectionColor(BottomLeftGaugeSectionColor, true);
        LeftGaugeSectionColor = SwitchSectionColor(LeftGaugeSectionColor, true);
        TopLeftGaugeSectionColor = SwitchSectionColor(TopLeftGaugeSectionColor, true);

        IsConfirmButtonEnabled = true;
    }

    /// <summary>
    /// Direction values start at 1: with 45-degree steps, direction 1 gives 0 and direction 8 gives
    /// 315; under Puka, direction 3 gives (3-1)*90 = 180.
    /// </summary>
    private int GetAngleFromDirection(int direction)
    {
        var angleSteps = 45;
        if (LoopDetectionType == LoopDetectionType.Puka)
        {
            angleSteps = 90;
        }
        return (direction - 1) * angleSteps;
    }

    private int GetDirectionFromAngle(int angle)
    {
        var angleSteps = 45;
        if (LoopDetectionType == LoopDetectionType.Puka)
        {
            angleSteps = 90;
        }
        // Integer division rounds down, so with 45-degree steps an angle of 100 gives 100/45+1 =
        // 3, the same as 90.
        return (angle / angleSteps) + 1;
    }

    /// <summary>
    /// An empty ItemList also counts as all selected, since 0 equals 0.
    /// </summary>
    private bool CheckAllDirection()
    {
        return GetSelectedItems().Count == ItemList.Count();
    }

    private List<ListPickerItemModel> GetSelectedItems()
    {
        return ItemList.Where(item=> item.IsSelected).ToList();
    }

    private bool CheckDirectionSelection()
    {
        return GetSelectedItems().Count() > 0;
    }

    /// <summary>
    /// Replaces PreviousItems with a new list of new ListPickerItemModel objects, built from the
    /// items in ItemList; this keeps the snapshot apart from later toggles.
    /// </summary>
    private void UpdatePreviousList()
    {
        PreviousItems = new List<ListPickerItemModel>();
        ItemList.ForEach(item =>
        {
            PreviousItems.Add(new ListPickerItemModel(item));
        });
    }
}
