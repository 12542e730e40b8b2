 /*
  * Exposes the Android designer's generated resource class under this library's namespace.
  */
 namespace QUAVOVIK.MAUI.GUI.Common;

 public class Resource : _Microsoft.Android.Resource.Designer.Resource
 {
     public Resource()
     {
            
     }
 }
