/*
 * Static helpers register a certificate, firewall rules, HTTP URL reservations and an SSL binding,
 * each logging a line through Kernal.ShowDes first. importPfx uses the certificate store API, and
 * the rest shell out to netsh through RunCommand. addSSLCert and addUrlAcl delete any existing
 * entry before adding it, so a repeated install replaces it instead of colliding.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Diagnostics;
using System.Security.Cryptography.X509Certificates;

namespace RalmeRiaInstaller
{
    class Repair
    {
        public Repair() { }
        public static string importPfx(string pfxPath, string password, StoreName storeName)
        {
            global::RalmeRiaInstaller.Kernal.ShowDes("导入证书：" + pfxPath + "," + ((int)storeName).ToString());
            string msg;
            var storeLocation=StoreLocation.LocalMachine;
            // This is created outside the try, so a wrong path or password throws to the caller.
            // MachineKeySet with PersistKeySet keeps the private key in the machine key store
            // after this object is gone.
            var cert = new X509Certificate2(pfxPath, password, X509KeyStorageFlags.Exportable | X509KeyStorageFlags.MachineKeySet | X509KeyStorageFlags.PersistKeySet);
            using (var store = new X509Store(storeName, storeLocation))
            {
                try
                {
                    store.Open(OpenFlags.ReadWrite);

                    // 将证书添加到存储区
                    store.Add(cert);

                    msg = storeName.ToString()+"导入成功。";
                }
                catch (Exception ex)
                {
                    // Failures in Open or Add come back as the returned text, not as an exception.
                    msg= ex.Message;
                }
            }
            return msg;
        }

        public static string addFile(string name, string path)
        {
            global::RalmeRiaInstaller.Kernal.ShowDes("添加防火墙文件："+name);
            
            // Adds an inbound and an outbound allow rule under the same name for one program.
            // netsh's output is discarded and "" is returned.
            RunCommand($"netsh advfirewall firewall add rule name={name} dir=in action=allow program=\"{path}\" enable=yes");
            RunCommand($"netsh advfirewall firewall add rule name={name} dir=out action=allow program=\"{path}\" enable=yes");
            return "";
        }
        public static string addSSLCert(string ipport,string hash,string appid)
        {
            global::RalmeRiaInstaller.Kernal.ShowDes("添加SSL证书：" + appid);

            RunCommand($"netsh http delete sslcert ipport={ipport}");
            // The tripled braces yield literal braces around the value, so appid "abc" becomes
            // appid={abc}.
            return RunCommand($"netsh http add sslcert ipport={ipport} certhash={hash} appid={{{appid}}}");
        }
        public static string addFireWall(string ruleName,string port)
        {
            global::RalmeRiaInstaller.Kernal.ShowDes("添加防火墙规则："+ruleName);

            return RunCommand($"netsh advfirewall firewall Add rule name=\"{ruleName}\" dir=in protocol=tcp localport={port} action=allow");
        }
        public static string addUrlAcl(string url)
        {
            global::RalmeRiaInstaller.Kernal.ShowDes("添加网络规则：" + url);

            string machineName = Environment.MachineName;
            string userName = Environment.UserName;

            RunCommand($"netsh http delete urlacl url={url}");
            return RunCommand($"netsh http add urlacl url={url} user=\"{machineName}\\{userName}\"");
        }
        // The firewall rules that Kernal.Install adds and DeleteNetsh removes, by name.
        public static readonly List<string> Rules = new List<string> { @"不坑遥控器网页控制面板",@"不坑遥控器Socket",@"不坑遥控器", @"不坑说明书", @"不坑盒子"  };
        public static void DeleteNetsh()
        {
            foreach (var rule in Rules)
            {
                global::RalmeRiaInstaller.Kernal.ShowDes("删除防火墙规则：" + rule);
                RunCommand($"netsh advfirewall firewall delete rule name=\"{rule}\" ");
            }
        }
        private static string RunCommand(string command)
        {
            var result = "";
            int split = command.IndexOf(' ');
            // Splits at the first space, so "netsh http delete urlacl url=x" runs netsh with
            // arguments "http delete urlacl url=x". A command with no space runs as given with no
            // arguments.
            ProcessStartInfo startInfo = new ProcessStartInfo(split < 0 ? command : command.Substring(0, split));
            startInfo.Arguments = split < 0 ? "" : command.Substring(split + 1);
            startInfo.RedirectStandardOutput = true;
            startInfo.UseShellExecute = false;
            startInfo.CreateNoWindow = true;

            using (Process process = new Process())
            {
                process.StartInfo = startInfo;
                process.Start();

                // Output is read to the end before WaitForExit, so a process that fills the pipe
                // is not left waiting on this reader. Only standard output is captured and
                // returned.
                result = process.StandardOutput.ReadToEnd();
                process.WaitForExit();

            }
            return result;
        }
    }
}
