namespace TalroNor.Views {
	using global::Xamarin.Forms;
	using global::Xamarin.Forms.Xaml;
	using global::Xamarin.Forms.PlatformConfiguration;
	using global::Xamarin.Forms.PlatformConfiguration.iOSSpecific;

	/// <summary>
	/// Class ResetPassword.
	/// Implements the <see cref="Xamarin.Forms.ContentPage" />
	/// </summary>
	/// <seealso cref="Xamarin.Forms.ContentPage" />
	[global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class ResetPassword : global::Xamarin.Forms.ContentPage {
		
		/// <summary>
		/// Initializes a new instance of the <see cref="ResetPassword"/> class.
		/// </summary>
		public ResetPassword() 
		{
			InitializeComponent();
            // Pads the page inside the iOS safe area so the logo and fields avoid the notch and
            // home indicator; other platforms ignore it.
            On<iOS>().SetUseSafeArea(true);
		}
	}
}
