/*
 * Runs two command-line programs in process through their entry points and checks their side
 * effects. One test checks the HKEY_CLASSES_ROOT keys written for an extension, one checks a
 * download from a local HttpListener, and one checks the usage text printed for wrong argument
 * counts. Console output is redirected process-wide by each run.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    public class ProgramTests
    {
        // Starts a program through its own entry point, as its command line would, and returns
        // what it printed.
        static string Run(string program, params string[] args)
        {
            var output = new StringWriter();
            Console.SetOut(output);
            // The arguments go inside an object array because the entry point takes the whole
            // string array as its single parameter.
            Assembly.Load(program).EntryPoint.Invoke(null, new object[] { args });
            return output.ToString();
        }

        static object ReadDefault(string key)
        {
            using (var opened = Registry.ClassesRoot.OpenSubKey(key))
            {
                // An empty value name reads the key's default value.
                return opened.GetValue("");
            }
        }

        [Fact]
        public void ChangeExtDefaultAppRegistersAssociation()
        {
            var programPath = "/opt/geo viewer/viewer.exe";
            Run("ChangeExtDefaultApp", "tstl", programPath);

            Assert.Equal("qgv_type_tstl", ReadDefault(".tstl"));
            Assert.Equal("QtGeoViewer_Geometry", ReadDefault("qgv_type_tstl"));
            Assert.Equal("QtGeoViewerで開く (&Q)", ReadDefault("qgv_type_tstl\\shell\\Open_QtGeoViewer"));
            Assert.Equal("\"" + programPath + "\" \"%1\"",
                ReadDefault("qgv_type_tstl\\shell\\Open_QtGeoViewer\\command"));
            Assert.Equal(programPath + ",0", ReadDefault("qgv_type_tstl\\DefaultIcon"));
        }

        [Fact]
        public void WebClientUtilDownloadsUrlToFile()
        {
            // Binding to port 0 lets the system choose a free port, which is then released for the
            // HttpListener to use.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();

            // The byte cast wraps the values, so index 256 becomes 0 and the body repeats 0 to
            // 255.
            var body = Enumerable.Range(0, 1000).Select(i => (byte)i).ToArray();
            var listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            // GetContext blocks until the program connects, then this serves exactly one response.
            Task.Run(() =>
            {
                var context = listener.GetContext();
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            });

            var path = Path.GetTempFileName();
            Run("WebClientUtil", url + "model.stl", path);
            listener.Stop();

            Assert.Equal(body, File.ReadAllBytes(path));
            File.Delete(path);
        }

        [Fact]
        public void WrongArgumentCountPrintsUsageAndWritesNothing()
        {
            // Only one argument is given where two are expected.
            Assert.Equal("ChangeExtDefaultApp [ext] [app_path]", Run("ChangeExtDefaultApp", "tusage").Trim());
            Assert.Null(Registry.ClassesRoot.OpenSubKey(".tusage"));
            Assert.Null(Registry.ClassesRoot.OpenSubKey("qgv_type_tusage"));

            // A fresh Guid name means the file cannot already exist, so its absence afterwards
            // shows nothing was written.
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Assert.Equal("WebClientUtil url savepath", Run("WebClientUtil", "http://127.0.0.1:1/", path, "extra").Trim());
            Assert.False(File.Exists(path));
        }
    }
}
