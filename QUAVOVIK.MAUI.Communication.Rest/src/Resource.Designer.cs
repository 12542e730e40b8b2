namespace QUAVOVIK.MAUI.Communication.Rest;

public class Resource : _Microsoft.Android.Resource.Designer.Resource
{
    public Resource()
    {
    }
}
