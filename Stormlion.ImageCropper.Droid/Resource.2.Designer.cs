#pragma warning disable 1591

namespace Stormlion.ImageCropper.Droid {
	// Aapt automatically generates this class when processing Android library projects.
	// In addition to providing constant references to all of the library's resources,
	// the library Resource.Designer.cs file contains a special type that is used to
	// provide default/fallback resource references for resources that are defined in
	// the library, but that are not defined in the consuming Android project.
	// The type should not be modified or relocated, and its name/location is hardcoded
	// into the fallback resource logic emitted by the Xamarin.Android build task.

    [System.CodeDom.Compiler.GeneratedCodeAttribute ("Xamarin.Android.Build.Tasks", "13.2.0.93")]
	public partial class Resource {

		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues ();
		}

		public partial class Style {
			
			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues ();
			}

			private Style() {
			}
		}
	}
}
#pragma warning restore 1591
