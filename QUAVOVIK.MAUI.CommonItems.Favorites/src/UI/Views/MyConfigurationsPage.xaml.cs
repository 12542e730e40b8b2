/*
 * Hosts a three-tab Telerik TabView of configurations (my favorites, shared with me, presets) and
 * takes two flags as Shell query parameters. The tabs are built on the first Loaded event, and
 * only the first gets its content straight away. The others get their views when selected. Each
 * view is created once, cached in a field and given the IsDeviceConnected value of that moment.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using Telerik.Maui.Controls;

namespace QUAVOVIK.MAUI.CommonItems.Favorites.UI.Views;

[QueryProperty("SharedFavoritesSelected", "SharedFavoritesSelected")]
[QueryProperty("IsDeviceConnected", "IsDeviceConnected")]
public partial class MyConfigurationsPage : ContentPage
{
    #region variables

    private bool _sharedFavoritesSelected;
    private bool _isDeviceConnected;

    #endregion

    #region public and private properties

    public bool SharedFavoritesSelected
    {
        get => _sharedFavoritesSelected;
        set
        {
            _sharedFavoritesSelected = value;
            OnPropertyChanged(nameof(SharedFavoritesSelected));
        }
    }

    public bool IsDeviceConnected
    {
        get => _isDeviceConnected;
        set
        {
            _isDeviceConnected = value;
            OnPropertyChanged(nameof(IsDeviceConnected));
        }
    }

    #endregion

    public MyConfigurationsPage()
    {
        InitializeComponent();
        // Stays true unless navigation passes an IsDeviceConnected value.
        IsDeviceConnected = true;
    }

    #region event handling

    private bool _loaded;
    private MyFavoritesView _myFavoritesView;
    private SharedConfigurationView _sharedConfigurationView;
    private PresetConfigurationView _presetConfigurationView;

    private void MyConfigurationsPage_OnLoaded(object sender, EventArgs e)
    {
        // Loaded can be raised again when the page reappears, and without this guard the three
        // tabs would be appended a second time.
        if (_loaded)
        {
            return;
        }

        _loaded = true;

        // Later changes to IsDeviceConnected don't reach a view that has already been created.
        ConfigurationsTabView.Items.Add(new TabViewItem
        {
            HeaderText = LanguageSupport.Resources.Languages.CommonResources.FAVORITES_MY_FAVORITES,
            Content = _myFavoritesView ??= new MyFavoritesView(IsDeviceConnected)
        });

        ConfigurationsTabView.Items.Add(new TabViewItem
        {
            HeaderText = LanguageSupport.Resources.Languages.CommonResources.FAVORITES_SHARED_WITH_ME
        });

        ConfigurationsTabView.Items.Add(new TabViewItem
        {
            HeaderText = LanguageSupport.Resources.Languages.CommonResources.FAVORITES_PRESETS
        });

        // Index 1 is the second tab added above. Selecting it raises SelectionChanged, which fills
        // in its content.
        if (SharedFavoritesSelected)
        {
            ConfigurationsTabView.SelectedIndex = 1;
        }
    }

    private void ConfigurationsTabView_OnSelectionChanged(object sender, EventArgs e)
    {
        // The content assignment is posted to the main thread, so it runs after this handler has
        // returned.
        _ = Task.Factory.StartNew(() =>
          {
              MainThread.BeginInvokeOnMainThread(() =>
              {
                  // Indexes follow the order the tabs were added in OnLoaded, so 2 gives presets.
                  // Any other value, such as -1, changes nothing.
                  switch (ConfigurationsTabView.SelectedIndex)
                  {
                      case 0:
                          ConfigurationsTabView.SelectedItem.Content =
                              _myFavoritesView ??= new MyFavoritesView(IsDeviceConnected);
                          break;
                      case 1:
                          ConfigurationsTabView.SelectedItem.Content =
                              _sharedConfigurationView ??= new SharedConfigurationView(IsDeviceConnected);
                          break;
                      case 2:
                          ConfigurationsTabView.SelectedItem.Content =
                              _presetConfigurationView ??= new PresetConfigurationView(IsDeviceConnected);
                          break;
                  }
              });
          });
    }

    #endregion
}
