using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SimpleBaseConverter
{
	public partial class App : Application
	{
		public App ()
		{
			InitializeComponent();

			// MainPage is created after InitializeComponent so the application resources loaded
			// from XAML exist before the page is built.
			MainPage = new MainPage();
		}

		protected override void OnStart ()
		{
			// Handle when your app starts
		}

		protected override void OnSleep ()
		{
			// Handle when your app sleeps
		}

		protected override void OnResume ()
		{
			// Handle when your app resumes
		}
	}
}
