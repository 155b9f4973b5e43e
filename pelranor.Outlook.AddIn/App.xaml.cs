/*
 * Hosts a WPF Application on its own STA thread so that code outside WPF can get back a running
 * App whose startup has finished. InitializeBootstrapping starts the thread and polls until the
 * instance exists and OnStartup, which creates and runs the Bootstrapper, has set
 * StartupCompleted.
 */
using System.Threading;
using System.Windows;
using pelranor.Outlook.AddIn.Bootstrapping;

namespace pelranor.Outlook.AddIn
{
    public partial class App : System.Windows.Application
    {
        #region Constructors, Destructors

        public App()
        {
            InitializeComponent();
        }

        #endregion Constructors, Destructors

        #region Properties, Indexers

        public Bootstrapper Bootstrapper { get; private set; }

        /// <summary>
        ///   将StartupCompleted设置为true指示已经完成公共的应用程序启动代码
        /// </summary>
        public bool StartupCompleted { get; private set; }

        #endregion Properties, Indexers

        #region Methods

        #region Overridden

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            Bootstrapper = new Bootstrapper();
            // StartupCompleted is set in finally so the polling loop in InitializeBootstrapping
            // also ends when Bootstrapper.Run throws.
            try
            {
                Bootstrapper.Run();
            }
            finally
            {
                // 完成公共的应用程序启动代码
                StartupCompleted = true;
            }
        }

        #endregion Overridden

        #region Public

        public static App InitializeBootstrapping()
        {
            //创建一个App类的新的STA线程
            App app = null;
            Thread newWPFThread = new Thread(() =>
            {
                app = new App();
                // OnExplicitShutdown keeps the dispatcher alive while no window is open, and Run
                // blocks this thread until Shutdown is called.
                app.ShutdownMode = ShutdownMode.OnExplicitShutdown;
                app.Run();
            });
            newWPFThread.SetApartmentState(ApartmentState.STA);
            newWPFThread.Start();

            // 等待app类的实例
            while (app == null || !app.StartupCompleted)
            {
                Thread.Sleep(100);
            }
            return app;
        }

        #endregion Public

        #endregion Methods
    }
}
