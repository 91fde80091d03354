/*
 * Code-behind for a modal dialog loaded from pvcy.xaml and opened from the main window's label.
 * Its install button calls Kernal.Install with no model or buttons when checkPro converts to true.
 * Its disagree button closes the dialog.
 */
namespace RalmeRiaInstaller
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public class PVCY : global::System.Windows.Window, global::System.Windows.Markup.IComponentConnector
    {

        private bool _contentLoaded;

        public PVCY()
        {
            InitializeComponent();
            // pvcy.xaml has no x:Class, so its buttons are wired here rather than through Connect.
            ((global::System.Windows.Controls.Button)FindName("InstallButton")).Click += Button_install;
            ((global::System.Windows.Controls.Button)FindName("DisagreeButton")).Click += Button_Disagree;
        }


        private void Button_install(object sender, global::System.Windows.RoutedEventArgs e)
        {
            // Unlike the main window's handler, this disables no buttons, runs on the UI thread
            // and refreshes no captions.
            if (global::Microsoft.VisualBasic.CompilerServices.Conversions.ToBoolean(global::RalmeRiaInstaller.Kernal.checkPro()))
                global::RalmeRiaInstaller.Kernal.Install(null, null, null);
        }

        private void Button_Disagree(object sender, global::System.Windows.RoutedEventArgs e)
        {
            Close();
        }


        /// <summary>
        /// The _contentLoaded flag turns repeated calls into no-ops, so the XAML is loaded into
        /// this window only once.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;
            _contentLoaded = true;
            var resourceLocater = new global::System.Uri(
                "/RalmeRia_Installer;component/pvcy.xaml", global::System.UriKind.Relative);
            global::System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsable(
             global::System.ComponentModel.EditorBrowsableState.Never)]
        public void Connect(int connectionId, object target)
        {
            // Only marks the content as loaded and attaches nothing to the target.
            _contentLoaded = true;
        }
    }
}
