/*
 * A MAUI view that draws one loop on a graphics view and redraws it whenever its bindable colour,
 * position or size values change. Its constructor subscribes to the weak-reference messenger. One
 * subscription hands an initial loop to Drawing, and the other clears Drawing on a reset request.
 * A settings popup changes Drawing's viewer options and the graph's rotation. A reset button
 * broadcasts a reset-to-initial-data request.
 */
using QUAVOVIK.Barracuda.App.Views.Components.Viewer.MessengerMessage;
using QUAVOVIK.Barracuda.App.Views.Components.Viewer.Settings;
using QUAVOVIK.MAUI.GUI.CustomTools;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.Storage;

namespace QUAVOVIK.Barracuda.App.Views.Components.Viewer;

public partial class SingleLoopViewer
{
    /// <summary>
    /// The colour is kept as a string. It reaches Drawing only when SetInitialLoop runs, and a
    /// later change here just requests a redraw.
    /// </summary>
    public static readonly BindableProperty LoopColorProperty =
        BindableProperty.Create(nameof(LoopColor), typeof(string), typeof(SingleLoopViewer),
            defaultValue: "#73C0B426", defaultBindingMode: BindingMode.TwoWay, propertyChanged: LoopColorChanged);
    
    /// <summary>
    /// XPosition, YPosition, LoopWidth and LoopHeight all share LoopDataUpdated. That callback only
    /// invalidates GraphView, and none of these values is read elsewhere in this class.
    /// </summary>
    public static readonly BindableProperty XPositionProperty =
        BindableProperty.Create(nameof(XPosition), typeof(float), typeof(SingleLoopViewer),
            defaultValue: 0f, defaultBindingMode: BindingMode.TwoWay, propertyChanged: LoopDataUpdated);
    
    public static readonly BindableProperty YPositionProperty =
        BindableProperty.Create(nameof(YPosition), typeof(float), typeof(SingleLoopViewer),
            defaultValue: 0f, defaultBindingMode: BindingMode.TwoWay, propertyChanged: LoopDataUpdated);
    
    public static readonly BindableProperty LoopWidthProperty =
        BindableProperty.Create(nameof(LoopWidth), typeof(float), typeof(SingleLoopViewer),
            defaultValue: 0f, defaultBindingMode: BindingMode.TwoWay, propertyChanged: LoopDataUpdated);
    
    public static readonly BindableProperty LoopHeightProperty =
        BindableProperty.Create(nameof(LoopHeight), typeof(float), typeof(SingleLoopViewer),
            defaultValue: 0f, defaultBindingMode: BindingMode.TwoWay, propertyChanged: LoopDataUpdated);

    public SingleLoopViewer()
    {
        InitializeComponent();
        
        // These calls come after InitializeComponent and before Drawing.Init. A message received
        // at this point reaches Drawing only after that call.
        WeakReferenceMessenger.Default.Register<SingleLoopViewerInitialLoopMessage>(this, (_, message) => SetInitialLoop(message));
        WeakReferenceMessenger.Default.Register<ResetViewerMessage>(this, (_, message) => ClearViewer(message));
        
        Drawing.Init();
        // The flag maps inversely to rotation: true gives 0 degrees, and false or unset gives 180.
        // SettingsButton_OnClicked uses the same mapping.
        GraphView.Rotation = Preferences.Default.Get<bool>("viewer_options_flip_viewer", false) ? 0 : 180;
    }

    public string LoopColor
    {
        get => (string)GetValue(LoopColorProperty);
        set => SetValue(LoopColorProperty, value);
    }
    
    public float XPosition
    {
        get => (float)GetValue(XPositionProperty);
        set => SetValue(XPositionProperty, value);
    }
    
    public float YPosition
    {
        get => (float)GetValue(YPositionProperty);
        set => SetValue(YPositionProperty, value);
    }
    
    public float LoopWidth
    {
        get => (float)GetValue(LoopWidthProperty);
        set => SetValue(LoopWidthProperty, value);
    }
    
    public float LoopHeight
    {
        get => (float)GetValue(LoopHeightProperty);
        set => SetValue(LoopHeightProperty, value);
    }

    public void SetInitialLoop(SingleLoopViewerInitialLoopMessage message)
    {
        // LoopColor is read at the moment the message arrives, so the loop gets whatever colour is
        // bound then.
        Drawing.SetInitialLoop(message.Value.XOffset, message.Value.YOffset, message.Value.Width, message.Value.Depth, LoopColor);
    }

    public void ClearViewer(ResetViewerMessage message)
    {
        // A false payload is ignored, so senders must pass true to clear the drawing.
        if (!message.Value) return;
        
        Drawing.Clear();
        GraphView.Invalidate();
    }

    private static void LoopDataUpdated(BindableObject bindable, object oldvalue, object newvalue)
    {
        ((SingleLoopViewer)bindable).GraphView.Invalidate();
    }
    
    private static void LoopColorChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        ((SingleLoopViewer)bindable).GraphView.Invalidate();
    }

    private async void SettingsButton_OnClicked(object sender, EventArgs e)
    {
        // The popup starts from Drawing's current options. A null response, such as a dismissed
        // popup, leaves the options and rotation unchanged.
        var response = await PopupGenerator.Show<ViewerSettings>(new ViewerSettingsPage(false, Drawing.GetViewerOptions(), false));
        
        if (response == null) return;

        Drawing.UpdateViewerOptions(response);
        
        GraphView.Rotation = response.FlipViewer ? 0 : 180;
        GraphView.Invalidate();
    }
    
    private void ResetPositionButton_OnClicked(object? sender, EventArgs e)
    {
        // WeakReferenceMessenger.Send runs its handlers synchronously, so they finish before the
        // following Invalidate call.
        WeakReferenceMessenger.Default.Send(new ResetLoopToInitialDataMessage(true));
        GraphView.Invalidate();
    }
}
