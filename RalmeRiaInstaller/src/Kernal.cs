using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Controls;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace RalmeRiaInstaller
{
    /// <summary>
    /// The installer's core: releases the Word add-in's files into AppPath, registers it with Word
    /// and sets up, through Repair, what its local services need; Uninstall takes that away again.
    /// </summary>
    [StandardModule]
    internal sealed class Kernal
    {
        // Silent mode ("/s" and "/u"): while it is set nothing asks or shows a message box.
        public static bool Jing;
        public static string Version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
        public static string AppPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "RalmeRia");

        public const string AddinKey = @"SOFTWARE\Microsoft\Office\Word\Addins\RalmeRia.Word";
        private const string PfxName = "RalmeRia.pfx";
        // The password of the certificate in the RalmeRia_pfx resource.
        private const string PfxPassword = "RalmeRia";
        // The application id that the HTTPS binding of the control panel's port is made for.
        private const string AppId = "6f3d2a1e-8c4b-4e57-9a60-2b7d5c1e9f84";
        // The add-in's local services listen on these ports, one for each firewall rule in
        // Repair.Rules and in that order; the control panel's port also gets the certificate
        // binding and the URL reservation.
        private const string PanelPort = "18680";
        private const string SocketPort = "18681";
        private const string RemotePort = "18682";
        private const string ManualPort = "18683";
        private const string BoxPort = "18684";
        private static readonly string[] Ports = { PanelPort, SocketPort, RemotePort, ManualPort, BoxPort };

        private static MainDesModel _DesModel;

        /// <summary>True when neither Word nor WPS runs, so that their files can be replaced.</summary>
        public static bool checkPro()
        {
            if (Process.GetProcessesByName("WINWORD").Length == 0 && Process.GetProcessesByName("wps").Length == 0)
            {
                return true;
            }
            if (!Jing)
            {
                Interaction.MsgBox("请先关闭Word和WPS，再继续操作");
            }
            return false;
        }

        public static void ShowDes(string text)
        {
            if (_DesModel != null)
            {
                _DesModel.Des = text;
            }
        }

        /// <summary>
        /// Writes the resource's bytes to folder\fileName, making the folder; an existing file is
        /// kept unless overwrite. A failed write throws to the caller.
        /// </summary>
        public static void release(object resource, string folder, string fileName, bool overwrite)
        {
            string path = Path.Combine(folder, fileName);
            ShowDes("释放文件：" + path);
            Directory.CreateDirectory(folder);
            if (overwrite || !File.Exists(path))
            {
                File.WriteAllBytes(path, (byte[])resource);
            }
        }

        public static void Install(MainDesModel model, Button installButton, Button uninstallButton)
        {
            _DesModel = model;
            try
            {
                var resources = global::RalmeRiaInstaller.My.Resources.Resources.ResourceManager;
                // The add-in's own files come as one zip archive; each file keeps its folder.
                using (var zip = new ZipArchive(new MemoryStream((byte[])resources.GetObject("RalmeRia_Word"))))
                {
                    foreach (var entry in zip.Entries)
                    {
                        if (entry.Name.Length > 0)
                        {
                            using (var stream = entry.Open())
                            using (var bytes = new MemoryStream())
                            {
                                stream.CopyTo(bytes);
                                release(bytes.ToArray(), Path.Combine(AppPath, Path.GetDirectoryName(entry.FullName)), entry.Name, true);
                            }
                        }
                    }
                }
                release(resources.GetObject("Microsoft_CognitiveServices_Speech_core"), AppPath, "Microsoft.CognitiveServices.Speech.core.dll", true);
                release(resources.GetObject("Microsoft_CognitiveServices_Speech_extension_audio_sys"), AppPath, "Microsoft.CognitiveServices.Speech.extension.audio.sys.dll", true);
                release(resources.GetObject("RalmeRia_pfx"), AppPath, PfxName, true);

                ShowDes("注册Word加载项");
                using (var key = global::RalmeRiaInstaller.My.MyWpfExtension.Computer.Registry.CurrentUser.CreateSubKey(AddinKey))
                {
                    key.SetValue("FriendlyName", "RalmeRia");
                    key.SetValue("LoadBehavior", 3);
                    key.SetValue("Manifest", "file:///" + Path.Combine(AppPath, "RalmeRia.Word.vsto").Replace('\\', '/') + "|vstolocal");
                    key.SetValue("Bits", 64);
                }

                string pfx = Path.Combine(AppPath, PfxName);
                Repair.importPfx(pfx, PfxPassword, StoreName.Root);
                Repair.importPfx(pfx, PfxPassword, StoreName.My);
                Repair.addSSLCert("0.0.0.0:" + PanelPort, new X509Certificate2(pfx, PfxPassword).Thumbprint, AppId);
                Repair.addUrlAcl("https://+:" + PanelPort + "/");
                for (int i = 0; i < Repair.Rules.Count; i++)
                {
                    Repair.addFireWall(Repair.Rules[i], Ports[i]);
                }
                Done("安装完成", installButton, uninstallButton);
            }
            catch (Exception ex)
            {
                Done(ex.ToString(), installButton, uninstallButton);
            }
        }

        public static void Uninstall(MainDesModel model, Button installButton, Button uninstallButton)
        {
            _DesModel = model;
            try
            {
                Repair.DeleteNetsh();
                ShowDes("删除Word加载项");
                global::RalmeRiaInstaller.My.MyWpfExtension.Computer.Registry.CurrentUser.DeleteSubKeyTree(AddinKey, false);
                ShowDes("删除文件：" + AppPath);
                if (Directory.Exists(AppPath))
                {
                    Directory.Delete(AppPath, true);
                }
                Done("卸载完成", installButton, uninstallButton);
            }
            catch (Exception ex)
            {
                Done(ex.ToString(), installButton, uninstallButton);
            }
        }

        // Shows the outcome (unless Jing) and turns the buttons that were handed in back on.
        private static void Done(string text, Button installButton, Button uninstallButton)
        {
            ShowDes(text);
            if (!Jing)
            {
                Interaction.MsgBox(text);
            }
            if (installButton != null)
            {
                installButton.Dispatcher.Invoke(new Action(() =>
                {
                    installButton.IsEnabled = true;
                    uninstallButton.IsEnabled = true;
                }));
            }
        }
    }
}
