/*
 * Tests the site's Setup wizard on a private copy of the site, since each save there rewrites
 * web.config and restarts the application serving it. SetupSiteCopy copies the web folder to a
 * temporary root, serves it through its own nginx and Mono FastCGI server on ports 8190 and 9190,
 * and reads the copy's web.config back. xUnit builds a new SetupTests, and so a new copy, for
 * every test; each test drives the wizard by postbacks and checks both the page shown and what the
 * copy's web.config now holds. DemoAndTestPagesTests checks, on the shared site, that the demo and
 * test pages open and give the output their code computes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace LMS.Tests
{
    /// <summary>
    /// A copy of the site (web/ with its bin) served on ports of its own, so that what Setup writes into
    /// web.config never touches (and restarts) the shared site. One per test: a save restarts the copy.
    /// </summary>
    public class SetupSiteCopy : IDisposable
    {
        /// <summary>
        /// nginx on this port passes each request to the FastCGI server on 9190; both ports must be
        /// free when a copy starts.
        /// </summary>
        public const string Url = "http://127.0.0.1:8190/";
        /// <summary>
        /// A fresh temporary folder per copy, so copies and their configs never share files.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "lms-setup-" + Guid.NewGuid().ToString("N"));
        private readonly Process fastcgi;

        public SetupSiteCopy()
        {
            // The site's web folder is found five levels above the test binaries' folder.
            string web = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../web"));
            // The folder tree is built first, then the files are copied into it; build output
            // under obj is left out.
            foreach (string dir in Directory.GetDirectories(web, "*", SearchOption.AllDirectories).Where(d => !d.Contains("/obj")))
                Directory.CreateDirectory(Root + "/web" + dir.Substring(web.Length));
            foreach (string file in Directory.GetFiles(web, "*", SearchOption.AllDirectories).Where(f => !f.Contains("/obj/")))
                File.Copy(file, Root + "/web" + file.Substring(web.Length));
            Directory.CreateDirectory(Root + "/ngtmp");
            // Every temporary, pid and log path nginx writes points under Root; the long read
            // timeout lets slow first page compiles finish.
            File.WriteAllText(Root + "/nginx.conf", "worker_processes 1; pid " + Root + "/nginx.pid; error_log " + Root + "/nginx-error.log;\n"
                + "events { worker_connections 64; }\nhttp { access_log off; client_body_temp_path " + Root + "/ngtmp/body; fastcgi_temp_path " + Root + "/ngtmp/fcgi;\n"
                + "proxy_temp_path " + Root + "/ngtmp/proxy; uwsgi_temp_path " + Root + "/ngtmp/uwsgi; scgi_temp_path " + Root + "/ngtmp/scgi; fastcgi_read_timeout 300;\n"
                + "server { listen 127.0.0.1:8190; root " + Root + "/web; location / { fastcgi_pass 127.0.0.1:9190; include /etc/nginx/fastcgi_params;\n"
                + "fastcgi_param PATH_INFO \"\"; fastcgi_param SCRIPT_FILENAME $document_root$fastcgi_script_name; } } }\n");
            // The Mono FastCGI server hosts the copied web folder at the root path and listens on
            // 9190, the port nginx forwards to.
            ProcessStartInfo start = new ProcessStartInfo("fastcgi-mono-server4", "/applications=/:" + Root + "/web/ /socket=tcp:127.0.0.1:9190") { UseShellExecute = false, WorkingDirectory = Root };
            // MONO_IOMAP=all lets Mono resolve paths whose case or separators differ from the
            // files on disk.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            fastcgi = Process.Start(start);
            // nginx detaches into the background, so the launching process exits at once and is
            // waited on; fastcgi is kept to be killed later.
            Process.Start("nginx", "-c " + Root + "/nginx.conf").WaitForExit();
            // Blocks until the FastCGI server accepts connections, so the first test request is
            // not refused.
            WaitPort(9190, true);
        }

        private static void WaitPort(int port, bool open)
        {
            // Tries at most 100 times, 100 ms apart (about ten seconds), then returns without
            // error whether or not the port reached the wanted state.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    // A successful connect means the port is open; it is closed again at once.
                    using (new System.Net.Sockets.TcpClient("127.0.0.1", port)) { }
                    if (open) return;
                }
                catch (System.Net.Sockets.SocketException)
                {
                    if (!open) return;
                }
                System.Threading.Thread.Sleep(100);
            }
        }

        public string Setting(string key)
        {
            XDocument config = XDocument.Load(Root + "/web/web.config");
            // Single throws when the key is missing or appears twice under appSettings.
            return config.Root.Element("appSettings").Elements("add").Where(a => (string)a.Attribute("key") == key).Select(a => (string)a.Attribute("value")).Single();
        }

        public string AuthorityEndpoint()
        {
            // Reads the address of the first client endpoint under system.serviceModel.
            return (string)XDocument.Load(Root + "/web/web.config").Root.Element("system.serviceModel").Element("client").Element("endpoint").Attribute("address");
        }

        public void Dispose()
        {
            // nginx is stopped through its pid file; then the FastCGI server is killed and waited
            // for, and 8190 must close before the folder goes, so the next copy can bind the same
            // ports.
            Process.Start("nginx", "-c " + Root + "/nginx.conf -s stop").WaitForExit();
            fastcgi.Kill();
            fastcgi.WaitForExit();
            WaitPort(8190, false);
            Directory.Delete(Root, true);
        }
    }

    /// <summary>Each test saves once at most, at its end: a save restarts the copy, and the answer to it may be cut off.</summary>
    public class SetupTests : IDisposable
    {
        /// <summary>
        /// The password Setup accepts while the copy still has its first one.
        /// </summary>
        private const string Factory = "111";
        /// <summary>
        /// Created with each test instance, so each test gets its own copy and its own fresh
        /// web.config.
        /// </summary>
        private readonly SetupSiteCopy copy = new SetupSiteCopy();

        public void Dispose()
        {
            copy.Dispose();
        }

        private static string Text(HttpResponseMessage r)
        {
            // Fails the test with the request's address when the status is not 200.
            Site.Assert200(r, r.RequestMessage.RequestUri.ToString());
            return r.Content.ReadAsStringAsync().Result;
        }

        private static string Md5Twice(string s)
        {
            // Hashes twice with Common.SetMD5; the copy's InstallPWD setting is compared against
            // this.
            return Common.SetMD5(Common.SetMD5(s));
        }

        /// <summary>Opens Setup on the copy and enters the given password on its first step.</summary>
        private string EnterPassword(Site site, string password)
        {
            string page = site.GetText("Install/Setup.aspx");
            // The Wizard1$ prefixes are the wizard's naming container for the first step's
            // controls.
            return Text(site.PostBack("Install/Setup.aspx", page, new Dictionary<string, string> { { "Wizard1$txtPWD", password }, { "Wizard1$btnEnterPWD", "确定" } }));
        }

        /// <summary>Signs in, enters the factory password and moves to the given wizard step by its side-bar link.</summary>
        private string OpenStep(Site site, int step)
        {
            string page = EnterPassword(site, Factory);
            // Posts the side-bar link of the step as event target; step is appended after "ctl0",
            // so it must be a single digit: step 2 gives "...SideBarList$ctl02$SideBarButton".
            return Text(site.PostBack("Install/Setup.aspx", page, new Dictionary<string, string>(), "Wizard1$SideBarContainer$SideBarList$ctl0" + step + "$SideBarButton"));
        }

        private static string Click(Site site, string page, string button, Dictionary<string, string> fields)
        {
            // Adds the button to the posted fields so the page handles it as clicked; the caller's
            // dictionary is changed.
            fields[button] = "x";
            return Text(site.PostBack("Install/Setup.aspx", page, fields));
        }

        /// <summary>
        /// Clicks a save button. The save rewrites web.config, which restarts the copy and may cut off the answer, so the
        /// answer is not read: the page is opened afresh until it shows what was saved (or a minute has passed); returns it.
        /// </summary>
        private static string Save(Site site, string page, string button, Dictionary<string, string> fields, Func<string> open, string saved)
        {
            fields[button] = "x";
            // The postback may fail when the restart cuts off the answer; that failure is ignored,
            // as the answer is never read.
            try { site.PostBack("Install/Setup.aspx", page, fields); } catch (AggregateException) { }
            string afresh = "";
            // At most 120 tries 500 ms apart, about a minute; the loop ends early once the page
            // shows the saved marker.
            for (int i = 0; i < 120 && !afresh.Contains(saved); i++)
            {
                System.Threading.Thread.Sleep(500);
                // Opening fails while the copy restarts; afresh goes back to "" so the loop keeps
                // waiting.
                try { afresh = open(); } catch (Exception) { afresh = ""; }
            }
            return afresh;
        }

        [Fact]
        public void FactoryPasswordAsksForANewOneWhichIsSavedDoublyHashed()
        {
            // At points the signed-in session at the copy instead of the shared site.
            Site site = Site.SignedIn().At(SetupSiteCopy.Url);
            string page = EnterPassword(site, Factory);
            // With the factory password, the first step asks for a new password, shown by the
            // confirm field.
            Assert.Contains("Wizard1$txtNewPWD2", page);
            string pwd = Guid.NewGuid().ToString("N").Substring(0, 8);
            // The saved marker is the edit-password button, which shows once the new password is
            // accepted in place of the factory one.
            page = Save(site, page, "Wizard1$btnSavePWD", new Dictionary<string, string> { { "Wizard1$txtNewPWD", pwd }, { "Wizard1$txtNewPWD2", pwd } },
                () => EnterPassword(site, pwd), "Wizard1$btnEditPWD");
            Assert.Contains("Wizard1$btnEditPWD", page);
            Assert.DoesNotContain("Wizard1$txtNewPWD2", page);
            // The copy stores the new password hashed twice, never as typed.
            Assert.Equal(Md5Twice(pwd), copy.Setting("InstallPWD"));
        }

        [Fact]
        public void AuthorityServerTestSavesItsThreeAddresses()
        {
            Site site = Site.SignedIn().At(SetupSiteCopy.Url);
            string page = OpenStep(site, 2);
            // The step shows 8081 as the authority server port before anything is saved.
            Assert.Contains("value=\"8081\"", page);
            page = Save(site, page, "Wizard1$btnTestSAConn", new Dictionary<string, string> { { "Wizard1$txtSAServer", "localhost" }, { "Wizard1$txtSAServerPort", "8081" } },
                () => OpenStep(site, 2), "value=\"localhost\"");
            Assert.Contains("value=\"localhost\"", page);
            Assert.Equal("http://localhost:8081/WebServices/WSLogin.asmx", copy.Setting("WebServiceLogin.WSLogin"));
            Assert.Equal("http://localhost:8081/WebServices/WSLog.asmx", copy.Setting("WebServiceLog.WSLog"));
            Assert.Equal("http://localhost:8081/WCFService/AuthorityService.svc", copy.AuthorityEndpoint());
        }

        [Fact]
        public void UploadServerIsSaved()
        {
            Site site = Site.SignedIn().At(SetupSiteCopy.Url);
            string host = "up" + Guid.NewGuid().ToString("N").Substring(0, 6);
            string page = OpenStep(site, 3);
            page = Save(site, page, "Wizard1$btnSaveUpload", new Dictionary<string, string> { { "Wizard1$txtUploadServer", host }, { "Wizard1$txtUploadServerPort", "8099" } },
                () => OpenStep(site, 3), "value=\"" + host + "\"");
            Assert.Contains("value=\"8099\"", page);
            Assert.Equal("http://" + host + ":8099/Services/SilverlightUploadService.asmx", copy.Setting("UploadServiceCFG"));
        }

        [Fact]
        public void CompanyAndSerialAreSaved()
        {
            Site site = Site.SignedIn().At(SetupSiteCopy.Url);
            string company = "公司" + Guid.NewGuid().ToString("N").Substring(0, 6);
            string page = OpenStep(site, 4);
            page = Save(site, page, "Wizard1$btnReg", new Dictionary<string, string> { { "Wizard1$txtCompanyName", company }, { "Wizard1$txtSNo", "SN-" + company } },
                () => OpenStep(site, 4), "value=\"SN-" + company + "\"");
            Assert.Contains("value=\"" + company + "\"", page);
            Assert.Equal(company, copy.Setting("CompanyName"));
            // The serial number is stored under Timelimit.
            Assert.Equal("SN-" + company, copy.Setting("Timelimit"));
        }

        [Fact]
        public void FoldersAreSavedAndAMissingOneIsRefused()
        {
            Site site = Site.SignedIn().At(SetupSiteCopy.Url);
            // A real folder inside the copy's root, removed with it in Dispose.
            string err = Directory.CreateDirectory(copy.Root + "/err" + Guid.NewGuid().ToString("N")).FullName;
            string page = OpenStep(site, 5);
            // The chart folder is given a name that does not exist, so the save is refused;
            // refusal does not rewrite web.config, so Click reads the answer directly.
            string refused = Click(site, page, "Wizard1$btnSaveFolder", new Dictionary<string, string> { { "Wizard1$txtErrFolder", err }, { "Wizard1$txtChartFolder", err + "-none" } });
            Assert.Contains("-none文件夹不存在，请先创建。", refused);
            // A refused save leaves the error-log folder unset to the new value.
            Assert.NotEqual(err, copy.Setting("ErrLogPath"));

            page = Save(site, page, "Wizard1$btnSaveFolder", new Dictionary<string, string> { { "Wizard1$txtErrFolder", err }, { "Wizard1$txtChartFolder", copy.Root } },
                () => OpenStep(site, 5), "value=\"" + err + "\"");
            Assert.Contains("value=\"" + copy.Root + "\"", page);
            Assert.Equal(err, copy.Setting("ErrLogPath"));
            // The chart folder is wrapped into the chart handler's storage setting, file storage
            // with a 20 timeout.
            Assert.Equal("storage=file;timeout=20;dir=" + copy.Root + ";", copy.Setting("ChartImageHandler"));
        }

        [Fact]
        public void MediaUrlIsSavedAndItsTestMoviePlays()
        {
            Site site = Site.SignedIn().At(SetupSiteCopy.Url);
            string url = "http://media" + Guid.NewGuid().ToString("N").Substring(0, 6) + "/";
            // The media test page puts the movie parameter as the player's source, whether or not
            // the server exists.
            Assert.Contains("src=\"" + url + "test.wmv\"", site.GetText("Install/mediatest.aspx?movie=" + url + "test.wmv"));

            string page = OpenStep(site, 6);
            page = Save(site, page, "Wizard1$btnSaveMediaURL", new Dictionary<string, string> { { "Wizard1$txtMediaURL", url }, { "Wizard1$media", "rbtnMediaYes" } },
                () => OpenStep(site, 6), "value=\"" + url + "\"");
            // The alternation accepts the checked attribute before or after the id.
            Assert.Matches("id=\"Wizard1_rbtnMediaYes\"[^>]*checked=\"checked\"|checked=\"checked\"[^>]*id=\"Wizard1_rbtnMediaYes\"", page);
            Assert.Equal(url, copy.Setting("StreamURL"));
            // Choosing rbtnMediaYes stores StreamMedia as 1.
            Assert.Equal("1", copy.Setting("StreamMedia"));
        }

        [Fact]
        public void AWrongPasswordIsRefusedAndTheOtherStepsStayLocked()
        {
            Site site = Site.SignedIn().At(SetupSiteCopy.Url);
            string page = EnterPassword(site, "wrong" + Guid.NewGuid().ToString("N"));
            Assert.Contains("管理密码不正确!", page);
            // ctl02 is the side-bar link of step 2, the authority server step.
            page = Text(site.PostBack("Install/Setup.aspx", page, new Dictionary<string, string>(), "Wizard1$SideBarContainer$SideBarList$ctl02$SideBarButton"));
            Assert.Contains("请先在开始页面输入管理密码!", page);
            // The locked step shows only its message, not its test button.
            Assert.DoesNotContain("Wizard1$btnTestSAConn", page);
        }

        [Fact]
        public void NewPasswordsThatDifferAreRefused()
        {
            Site site = Site.SignedIn().At(SetupSiteCopy.Url);
            string page = EnterPassword(site, Factory);
            page = Click(site, page, "Wizard1$btnSavePWD", new Dictionary<string, string> { { "Wizard1$txtNewPWD", "a1" }, { "Wizard1$txtNewPWD2", "a2" } });
            Assert.Contains("两次输入的新密码不一致!", page);
            // The copy still holds the factory password, hashed twice, after the refused change.
            Assert.Equal(Md5Twice(Factory), copy.Setting("InstallPWD"));
        }

        [Fact]
        public void ConnectionTestsThatFailSaveNothing()
        {
            Site site = Site.SignedIn().At(SetupSiteCopy.Url);
            // Both settings are read before the tests, to show the failed tests write neither.
            string before = copy.Setting("g_strConnectionString"), login = copy.Setting("WebServiceLogin.WSLogin");
            string page = OpenStep(site, 1);
            // SQL Server's client can't speak to MariaDB, so the database test fails here.
            Assert.Contains("连接失败请检查。", Click(site, page, "Wizard1$btnTestConn", new Dictionary<string, string> { { "Wizard1$txtDBServer", "127.0.0.1" } }));
            page = OpenStep(site, 2);
            // Nothing listens on port 8199, so the authority server test fails.
            Assert.Contains("连接失败请检查。", Click(site, page, "Wizard1$btnTestSAConn", new Dictionary<string, string> { { "Wizard1$txtSAServer", "127.0.0.1" }, { "Wizard1$txtSAServerPort", "8199" } }));
            Assert.Equal(before, copy.Setting("g_strConnectionString"));
            Assert.Equal(login, copy.Setting("WebServiceLogin.WSLogin"));
        }
    }

    /// <summary>
    /// Unlike the Setup tests, these run against the shared site.
    /// </summary>
    public class DemoAndTestPagesTests
    {
        static DemoAndTestPagesTests()
        {
            Site.UseSiteConfig();
        }

        [Fact]
        public void DemoShowsTheHelloTextAndTheDataOfTheDataAccessClassItsSettingNames()
        {
            string user = "demo" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // Writes an online-check row with a fresh user and a known value, which the demo grid
            // must then list.
            LMS.BFL.OnlineCheckBFL.Instance.SaveOnlineCheck(user, "424242");
            Site site = Site.SignedIn();
            string page = site.GetText("Demo.aspx");
            Assert.Contains("HelloWorld!MariaDB", page);
            // The grid answer is read without a status check.
            string grid = site.PostBack("Demo.aspx", page, new Dictionary<string, string> { { "Button1", "取数据" } }).Content.ReadAsStringAsync().Result;
            Assert.Contains("<td>" + user + "</td><td>424242</td>", grid);
        }

        [Fact]
        public void TestPagesOpenAndDoWhatTheirCodeDoes()
        {
            Site site = Site.SignedIn();
            // These pages are only opened: each must load, their content is not checked.
            foreach (string page in new[] { "Default2.aspx", "DemoPage.aspx", "exam_online.aspx", "mylearn.aspx", "TestJQueryUpload.aspx", "testArtDialog3.aspx", "testExcel.aspx", "testFlydiv.aspx", "testdiv.aspx", "Portal3/center_work/Download.aspx", "Portal3/testWbox.aspx" })
                site.GetText(page);
            Assert.Contains("正在加载", site.GetText("TestingWindow.aspx"));

            string html = site.GetText("Default.aspx");
            // Posting 1 must show 6765 in a field's value.
            Assert.Contains("value=\"6765\"", Text(site.PostBack("Default.aspx", html, new Dictionary<string, string> { { "TextBox1", "1" }, { "Button1", "确定" } })));
            html = site.GetText("testJQuery.aspx");
            Assert.Contains("aa();", Text(site.PostBack("testJQuery.aspx", html, new Dictionary<string, string> { { "Button1", "测试" } })));
            // The page's text must start with the authority service's user count for organisation
            // 000005.
            Assert.StartsWith(Site.Authority().GetUserCountByOrgId("000005").ToString(), site.GetText("testcondition.aspx"));
        }

        private static string Text(HttpResponseMessage r)
        {
            // Fails the test on a status other than 200, with no address in the message.
            Site.Assert200(r, "");
            return r.Content.ReadAsStringAsync().Result;
        }
    }
}
