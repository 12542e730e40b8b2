namespace QUAVOVIK.Barracuda.Logic {
    
    
    /// <summary>
    /// Resource used to reference local resources.
    /// </summary>
    public class Resource : global::_Microsoft.Android.Resource.Designer.Resource {
        
        public Resource() {
        }
    }
}
