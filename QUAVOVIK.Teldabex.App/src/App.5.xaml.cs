using QUAVOVIK.Teldabex.Logic;
using CommunityToolkit.Mvvm.Messaging;
namespace QUAVOVIK.Teldabex.App;

public partial class App : Application
{
}
