using System;
using System.Windows.Forms;
using com.torrimex.util;
using com.torrimex.unipaas;
using com.torrimex.unipaas.management.tasks;
using com.torrimex.rte.events;
using com.torrimex.rte.tasks;
using com.torrimex.unipaas.gui.low;
using com.torrimex.unipaas.gui;

namespace com.torrimex.rte
{
    /// <summary>
    /// Startup entry point. The static constructor below runs before Main, so an exception there
    /// happens outside the try/catch in ExecuteMainThread.
    /// </summary>
    static class RTEmanager
    {
       internal static CoreExecutor CoreExecutor { get; private set; }

       internal static readonly RteExecutor RteExecutor;

       internal static TasksManager TasksManager { get; set; }

       private static readonly env.Environment _environment;

       /// <summary>
       /// These four objects exist before Main starts. If one of these constructors throws, every
       /// later use of RTEmanager fails with TypeInitializationException.
       /// </summary>
       static RTEmanager()
       {   
           TasksManager = new TasksManager();
           CoreExecutor = new CoreExecutor();
           RteExecutor = new RteExecutor();
           _environment = new env.Environment();
       }

        [STAThread]
        static void Main()
        {
			// On Windows 7 (&Vista?), Application.ExecutablePath contains the full path to the executable,
			// but while on Windows XP this is not the case (an Environment variable containing the full path to the executable is
			// also not available). So to get the full path to the executable we use the value of "System.Environment.CommandLine",
			// assuming the first element of "System.Environment.GetCommandLineArgs()" does not contain a relative path.
            string commandLine = System.Environment.CommandLine;
            // Example: a command line of "C:\App\x.exe" /a=1 gives argument zero C:\App\x.exe, 12
            // characters. The leading quote adds 2, so the arguments start at offset 14.
            int sizeOfFirstParamFromCmdLineParams = System.Environment.GetCommandLineArgs()[0].Length;
			if (commandLine[0] == '"')
				sizeOfFirstParamFromCmdLineParams += 2;
			// With nothing after the executable this yields an empty string, which is passed on
			// as-is.
			string cmdLineParams = commandLine.Substring(sizeOfFirstParamFromCmdLineParams);
			// remove white spaces at the beginning
			cmdLineParams = cmdLineParams.TrimStart(new char[] { ' ' });
			// Only one outer pair of quotes around the whole remainder is removed. Quotes inside
			// it stay.
			if (cmdLineParams.StartsWith("\"") && cmdLineParams.EndsWith("\""))
				cmdLineParams = cmdLineParams.Substring(1, cmdLineParams.Length - 2);
            ExecuteMainThread(cmdLineParams);
		}

        /// Starts the application - execute the main thread (GUI thread)
        /// Starts the work thread (whill will be executing magic program) 
        private static void ExecuteMainThread(string args)
        {
			// obtain 'MarkGuiThread' with no usage to make sure all rte and gui classes are loaded (initializing GuiAPIActionTask at idle state)
            try
            {
                Misc.MarkGuiThread();
            }
            catch (Exception e)
            {
                // Matching is by simple type name, so the namespace does not matter. Any other
                // exception is swallowed and startup goes on.
                if (e.GetType().Name == "TypeInitializationException" || e.GetType().Name == "SecurityException")
                {
                    MessageBox.Show("Magic xpa Runtime Engine could not be loaded due to a .Net security policy restricting access to network drives. In order to run Magic xpa from a network drive you need to adjust your security policy. This can be done via the Microsoft .NET Configuration tool or by running the following command once:\n\n" +
                        "%windir%\\Microsoft.NET\\Framework\\<runtime .Net version>\\CasPol.exe -quiet -machine -addgroup All_Code -strong -file <path>MgxpaRuntime.exe -noname -noversion FullTrust -name Magicxpa_Assemblies_Access -description \"Code group granting trust to Magic xpa assemblies\"");
                    return;
                }
            }

            // This must run before the first window of the application is created, otherwise
            // WinForms throws InvalidOperationException.
            Application.SetCompatibleTextRenderingDefault(false);
            RteExecutor.RegisterHandlers();
            new GuiEventsProcessor();

            // When core initialization fails, no GUI or worker thread is started, but
            // TerminateCore below still runs.
            if (CoreExecutor.InitializeCore(args))
            {
                // Manager's environment, events manager, task table and flow monitor are assigned
                // before the worker thread starts.
                InitGui();
                // launch work thread to run the Magic application
                System.Threading.Thread t = new System.Threading.Thread(ExecuteWorkThread);
                // The apartment state can only be set before Start is called.
                t.SetApartmentState(System.Threading.ApartmentState.STA);
                t.Start();

                // send commands to set properties
                if (_environment.GetAccessTest())
                {
                    // These property commands are queued after the worker thread starts but before
                    // this thread enters the message loop.
                    Commands.addAsync(CommandType.ADD_ACCESS_KEYS_TO_COMPONENTS, null, 0, true);
                }

                if (_environment.GetSpecialTextSizeFactoring())
                {
                    Commands.addAsync(CommandType.TEXT_SIZE_FACTORING, null, 0, true);
                }

                if (_environment.GetSpecialFlatEditOnClassicTheme())
                {
                    Commands.addAsync(CommandType.SET_FLAT_EDIT_ON_CLASSIC_THEME, null, 0, true);
                }

                if (_environment.GetSpecialSwipeFlickeringRemoval())
                {
                    Commands.addAsync(CommandType.SPECIAL_user_env_all_paint, null, 0, true);
                }

                char language = _environment.GetLanguage();
                // A space means no language was configured, so no command is sent.
                if (language != ' ')
                {
                    Commands.addAsync(CommandType.SET_LANGUAGE, null, 0, (int)language);
                }
                int tooltipTimeout = _environment.GetTooltipTimeout();
                // Zero or a negative value leaves the default tooltip timeout in place.
                if (tooltipTimeout > 0)
                {
                    Commands.addAsync(CommandType.SET_TOOLTIP_TIMEOUT, null, (object)tooltipTimeout);
                }

                // These special settings are copied from the core into the environment only after
                // the core has been initialized.
                _environment.SpecialNumpadPlusChar = CoreExecutor.GetSpecialNumpadPlusChar();
                _environment.SpecialOldZorder = CoreExecutor.GetSpecialOldZorder();
                _environment.SpecialRestoreMaximizedForm = CoreExecutor.GetSpecialRestoreMaximizedForm();
                _environment.SpecialIgnoreBGinModify = CoreExecutor.GetSpecialIgnoreBGinModify();
                // Blocks this thread. ExecuteWorkThread calls Manager.Exit once the core events
                // loop returns.
                Manager.MessageLoop();
            }
            // Reached both after the message loop ends and when initialization failed.
            CoreExecutor.TerminateCore();
        }

        /// Executes loop in thread of the event processing 
        private static void ExecuteWorkThread()
        {
            Misc.MarkWorkThread(); // should be done before all other Magic runtime methods are called
            CoreExecutor.EventsLoop();
            Manager.Exit();
        }


        /// <summary>
        /// According to the theme specification, initialize the objects from GUILIB
        /// </summary>
        private static void InitGui()
        {
            // initializing GUILIB
            Manager.Init(_environment.GetWindowsXPThemes(), (string)null);
            Manager.Environment = _environment;
            Manager.EventsManager = new EventsManager();
            Manager.MGDataTable = TasksManager;
            Manager.FlowMonitor = new FlowMonitorQueue();

            // Extra gengo entries are added only when Manager.UtilImeJpn is set.
            if (Manager.UtilImeJpn != null)
            {
                _environment.AddExtraGengo();
            }

            // Only the exact value 69 turns on extended keyboard buffering.
            if (CoreExecutor.GetSpecialKeyboardBuffering() == 69)
                GUIMain.getInstance().AllowExtendedKeyboardBuffering();

            // Any nonzero value turns this on.
            if (CoreExecutor.GetSpecialEditOwnerDrawBorder() != 0)
                GUIMain.getInstance().SetSpecialEditOwnerDrawBorder();
        }


		internal static Task GetMainProgram(long contextID, int ctlIdx)
		{
            // Throws InvalidCastException if the returned object is not a Task. A null result is
            // passed through.
            return (Task)TasksManager.GetMainProgByCtlIdx(contextID, ctlIdx);
		}
	}
}
