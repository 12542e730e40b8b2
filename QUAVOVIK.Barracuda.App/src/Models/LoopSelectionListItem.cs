/*
 * Bindable loop entry for selection lists. Icon and detection type name notify when set. Assigning
 * IsActive derives the status bullet's localized text and color, whose own setters notify, so one
 * assignment updates both bound values.
 */
using QUAVOVIK.Barracuda.App.Dto;
using QUAVOVIK.Barracuda.Domain.Command.Loop;
using QUAVOVIK.Barracuda.Domain.Data;
using System.ComponentModel;
using MauiColor = Microsoft.Maui.Graphics.Color;
using MauiApplication = Microsoft.Maui.Controls.Application;

namespace QUAVOVIK.Barracuda.App.Models;

public class LoopSelectionListItem : INotifyPropertyChanged
{
    /// <summary>
    /// Bullet text and color stay null until IsActive is first assigned, because the default false
    /// never runs the setter.
    /// </summary>
    private string _icon;
    private string _detectionTypeName;
    private bool _isActive;
    private string _isActiveBulletText;
    private MauiColor _isActiveBulletColor;

    public string Icon { get => _icon; set { _icon = value; NotifyPropertyChanged(); } }
    public string LoopName { get; set; }
    public LoopIdentification LoopIdentification { get; set; }
    public string DetectionTypeName { get => _detectionTypeName; set { _detectionTypeName = value; NotifyPropertyChanged(); } }

    /// <summary>
    /// Only the bullet text and color raise PropertyChanged here; IsActive itself does not.
    /// </summary>
    public bool IsActive
    {
        get => _isActive; set
        {
            _isActive = value;
            IsActiveBulletText = value ? Resources.Languages.AppResources.LOOP_STATUS_ACTIVE 
                : Resources.Languages.AppResources.LOOP_STATUS_INACTIVE;
            // Looks up LoopActiveStatusColor or LoopInactiveStatusColor in the app resources,
            // falling back to black when there is no current application. A missing key makes the
            // indexer throw, and a non-Color entry fails the cast.
            IsActiveBulletColor = (MauiColor)(MauiApplication.Current?.Resources[value ? "LoopActiveStatusColor" : "LoopInactiveStatusColor"] ?? MauiColor.FromArgb("#000000"));
        }
    }

    public string IsActiveBulletText { get => _isActiveBulletText; set { _isActiveBulletText = value; NotifyPropertyChanged(); } }
    public MauiColor IsActiveBulletColor { get => _isActiveBulletColor; set { _isActiveBulletColor = value; NotifyPropertyChanged(); } }

    public event PropertyChangedEventHandler? PropertyChanged;
    protected virtual void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string? propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
