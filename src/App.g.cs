namespace Product_Configuration_Tool
{
	public class App : System.Windows.Application, System.IDisposable
	{
		private System.Threading.Mutex _instanceMutex;
		
		private ApplicationSettings AppSet;
		
		private bool _contentLoaded;
		
		public App()
		{
			try
			{
				Integration._Integration = false;
				foreach (string arg in System.Environment.GetCommandLineArgs())
				{
					if ((arg != null) && arg.Contains("--integ"))
					{
						Integration._Integration = true;
					}
				}
				AppSet = new ApplicationSettings();
				if (TestIfApplicationIsStarted())
				{
					System.Windows.MessageBox.Show("Application is already started !", "Hotel Room Controller");
					System.Diagnostics.Process.GetCurrentProcess().Kill();
					return;
				}
				SplashScreenApplication SplashScreen = new SplashScreenApplication();
				SplashScreen.Show();
				FileConfigIni.CheckIsExistingFileConfigIni();
				this.InitializeLanguage();
				Translator.Initialize();
				int now = System.Environment.TickCount;
				while (System.Environment.TickCount < (now + 2000))
				{
					System.Windows.Forms.Application.DoEvents();
				}
				if (!System.IO.File.Exists((ApplicationSettings.SystemDirPath + "\\Project.db")))
				{
					System.IO.File.Copy((System.Windows.Forms.Application.StartupPath + "\\Database\\Project.db"), (ApplicationSettings.SystemDirPath + "\\Project.db"));
				}
				else
				{
					ProjectDatabaseStructure ProjectDatabaseStructure = new ProjectDatabaseStructure();
					ProjectDatabaseStructure.UpgradeProjectDatabaseIfNeeded(ApplicationSettings.ProjectDatabaseVersion);
				}
				MainWindow main = new MainWindow();
				main.Show();
				managedError.Init();
				SplashScreen.Close();
			}
			finally
			{
				this.Dispose();
			}
		}
		
		private static bool TestIfApplicationIsStarted()
		{
			bool State = false;
			try
			{
				System.Diagnostics.Process CurrentProcess = System.Diagnostics.Process.GetCurrentProcess();
				foreach (System.Diagnostics.Process CheckedProcess in System.Diagnostics.Process.GetProcesses())
				{
					if ((CheckedProcess.Id != CurrentProcess.Id) && CheckedProcess.ProcessName.Equals(CurrentProcess.ProcessName))
					{
						State = true;
					}
				}
			}
			catch (System.Exception ex)
			{
				managedError.Erreur(Product_Configuration_Tool.ManagedError.Priority_error.Priority_Normal, Product_Configuration_Tool.ManagedError.Code_error.CodeErreurGenerale, ex, null);
			}
			return State;
		}
		
		private void InitializeLanguage()
		{
			try
			{
				ConfigIniParser Config = new ConfigIniParser(ApplicationSettings.ConfigIniFilePath);
				string ApplicationLanguage = Config.GetKey("Configuration", "Language");
				if ((ApplicationLanguage == "french"))
				{
					Translator.applicationLanguage = "fr";
				}
				if ((ApplicationLanguage == "english"))
				{
					Translator.applicationLanguage = "en";
				}
				if ((ApplicationLanguage == "italian"))
				{
					Translator.applicationLanguage = "it";
				}
				if ((ApplicationLanguage == "chinese"))
				{
					Translator.applicationLanguage = "ch";
				}
			}
			catch (System.Exception ex)
			{
				managedError.Erreur(Product_Configuration_Tool.ManagedError.Priority_error.Priority_Normal, Product_Configuration_Tool.ManagedError.Code_error.CodeErreurGenerale, ex, null);
			}
		}
		
		public void Dispose()
		{
			if ((_instanceMutex != null))
			{
				_instanceMutex.Dispose();
				System.GC.SuppressFinalize(_instanceMutex);
			}
		}
		
		public static ManagedError managedError = new ManagedError();
		
		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
		public void InitializeComponent()
		{
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Product_Configuration_Tool;component/app.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
		}
		
		[System.STAThreadAttribute()]
		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
		public static void Main()
		{
			App app = new App();
			app.InitializeComponent();
			app.Run();
		}
	}
}
