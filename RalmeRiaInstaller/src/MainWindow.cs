/*
 * Runs the installer window, whose buttons hand install, uninstall and bit-width switching to
 * Kernal and then refresh button captions from the add-in registry key. When the command line is
 * exactly "/s" or "/u", the constructor sets Kernal.Jing, runs install or uninstall with no model
 * or buttons, and ends the process before the window appears. Install and uninstall run on a
 * worker thread. The bit-width switch runs synchronously on the UI thread.
 */
using System;
using System.Threading.Tasks;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;


namespace RalmeRiaInstaller
{
    public partial class MainWindow
    {
        /// <summary>
        /// Bound as the DataContext and passed to Kernal.Install and Kernal.Uninstall by the button
        /// handlers. The command-line paths pass null instead.
        /// </summary>
        private readonly MainDesModel _DesModel;

        public MainWindow()
        {
            InitializeComponent();
            _DesModel = new MainDesModel();
            DataContext = _DesModel;
            // Interaction.Command returns the raw argument text and the comparison is binary, so
            // only an exact "/s" matches. "/S" or "/s /x" falls through to the normal window.
            if (Operators.CompareString(Interaction.Command(), "/s", TextCompare: false) == 0)
            {
                Kernal.Jing = true;
                Kernal.Install(null, null, null);

                // EndApp stops the process here, so the window is never shown in this mode.
                ProjectData.EndApp();
            }
            else if (Operators.CompareString(Interaction.Command(), "/u", TextCompare: false) == 0)
            {
                Kernal.Jing = true;
                Kernal.Uninstall(null, null, null);
                ProjectData.EndApp();
            }
        }

        private void Exits(object sender, System.Windows.RoutedEventArgs e)
        {
            Close();
        }

        private void Button_Uninstall(object sender, System.Windows.RoutedEventArgs e)
        {

            if (Conversions.ToBoolean(Kernal.checkPro()))
            {

                // Uninstall runs off the UI thread, and the label refresh is marshalled back
                // through the Dispatcher. As during install, both buttons are off until it ends.
                InstallButton.IsEnabled = false;
                UnInstallButton.IsEnabled = false;
                Task.Run(delegate
                {
                    Kernal.Uninstall(_DesModel, InstallButton, UnInstallButton);
                    Dispatcher.Invoke(new Action(ShowChange));
                });
            }
        }

        private void Button_Install(object sender, System.Windows.RoutedEventArgs e)
        {
            // If checkPro converts to false, nothing happens and both buttons stay enabled.
            if (Conversions.ToBoolean(Kernal.checkPro()))
            {
                InstallButton.IsEnabled = false;
                UnInstallButton.IsEnabled = false;
                Task.Run(delegate
                {
                    Kernal.Install(_DesModel, InstallButton, UnInstallButton);
                    // ShowChange sets ChangeButton, so it has to run on the UI thread. Invoke
                    // blocks the worker until that update is done.
                    Dispatcher.Invoke(new Action(ShowChange));
                });
            }
        }


        private void Window_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            Version.Content = Kernal.Version;
            // GetValue returns null when either the key or the FriendlyName value is missing. Any
            // existing value counts as a prior install and relabels the install button.
            var v = global::RalmeRiaInstaller.My.MyWpfExtension.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Office\Word\Addins\RalmeRia.Word", "FriendlyName", null);
            if ( v != null)
            {
                InstallButton.Content = "更新";
            }
            ShowChange();
        }

        private void Label_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var p = new PVCY();
            p.ShowDialog();
        }
        void ShowChange(){
            // The Bits value picks the caption: null asks for an install first, otherwise the
            // caption offers the build opposite to the recorded one.
            var bf = global::RalmeRiaInstaller.My.MyWpfExtension.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Office\Word\Addins\RalmeRia.Word", "Bits", null);
            if (bf == null)
            {
                ChangeButton.Content = "请先安装" ;
            }
            else
            {
                // The VB comparison converts its operands, so a DWORD 64 and a string "64" both
                // match. Any other value, such as 32, offers the 64-bit build.
                if ( Operators.ConditionalCompareObjectEqual(bf, 64, TextCompare: false))
                    ChangeButton.Content = "切换32位(WPS)版" ;
                else
                    ChangeButton.Content = "切换64位版" ;
            }

        }
        private  void Button_Change(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (Conversions.ToBoolean(Kernal.checkPro()))
                {
                    var bf = global::RalmeRiaInstaller.My.MyWpfExtension.Computer.Registry.GetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Office\Word\Addins\RalmeRia.Word", "Bits", null);
                    if (bf == null)
                    {
                        Interaction.MsgBox("目前不能检测出你已经安装的版本，请先点左边的安装/更新按钮"
                                                           );
                    }
                    else if (Operators.ConditionalCompareObjectEqual(bf, 64, TextCompare: false))
                    {
                        // Bits 64 means the 64-bit DLLs are in place, so the 32-bit embedded
                        // resources are released under the same two file names in Kernal.AppPath,
                        // and only then is Bits set to 32. The else branch mirrors this from 32 to
                        // 64.
                        Kernal.release(global::RalmeRiaInstaller.My.Resources.Resources.ResourceManager.GetObject("Microsoft_CognitiveServices_Speech_core_32"), Kernal.AppPath, "Microsoft.CognitiveServices.Speech.core.dll", true);
                        Kernal.release(global::RalmeRiaInstaller.My.Resources.Resources.ResourceManager.GetObject("Microsoft_CognitiveServices_Speech_extension_audio_sys_32"), Kernal.AppPath, "Microsoft.CognitiveServices.Speech.extension.audio.sys.dll", true);
                        using (var key = global::RalmeRiaInstaller.My.MyWpfExtension.Computer.Registry.CurrentUser.CreateSubKey(Kernal.AddinKey))
                        {
                            key.SetValue("Bits", 32);
                        }
                        Interaction.MsgBox("已切换为32位，可以在32位Office（含WPS）中使用TTS功能了"
                                                          );
                    }
                    else
                    {
                        Kernal.release(global::RalmeRiaInstaller.My.Resources.Resources.ResourceManager.GetObject("Microsoft_CognitiveServices_Speech_core"), Kernal.AppPath, "Microsoft.CognitiveServices.Speech.core.dll", true);
                        Kernal.release(global::RalmeRiaInstaller.My.Resources.Resources.ResourceManager.GetObject("Microsoft_CognitiveServices_Speech_extension_audio_sys"), Kernal.AppPath, "Microsoft.CognitiveServices.Speech.extension.audio.sys.dll", true);
                        using (var key = global::RalmeRiaInstaller.My.MyWpfExtension.Computer.Registry.CurrentUser.CreateSubKey(Kernal.AddinKey))
                        {
                            key.SetValue("Bits", 64);
                        }
                        Interaction.MsgBox("已切换为64位，可以在64位Office中使用TTS功能了，WPS中将无法使用TTS功能"
                                                          );
                    }
                   
                }
            }
            catch (Exception ex)
            {
                // A failure while releasing the DLLs or writing the key is shown with its full
                // text. If it happens before SetValue, Bits keeps its old value.
                Interaction.MsgBox(ex.ToString());
            }
            // Runs after success and failure alike, so the caption follows whatever Bits now
            // holds.
            ShowChange();


        }
    }
}
