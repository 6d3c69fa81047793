#pragma warning disable 1591

namespace TalroNor.Droid {
    
    
    /// <summary>
    ///  Stub methods which aid in debugging R.java file generation using the "Designer"
    ///  utility
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "13.2.0.93")]
    public partial class Resource {
        public partial class Color {
            static Color() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Color() {
            }
        }
    }
}
#pragma warning restore 1591
