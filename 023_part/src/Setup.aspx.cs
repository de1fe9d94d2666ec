/*
 * Backs a password-gated installation wizard that shows settings from web.config appSettings and
 * writes edited values back to web.config. Entering the right install password sets
 * ViewState["InstallLogin"], and until that flag is set the step handler sends every other wizard
 * step back to step 0. Each save handler builds a value from the text boxes and passes it to Save,
 * which rewrites one appSettings entry. The database and login-service handlers save only after a
 * live connection test succeeds. BindData refills the controls from configuration on the first
 * request and on each step change.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using System.Data.SqlClient;

public partial class Install_Setup : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Binding only on the first request keeps the values the user typed when the page posts
        // back.
        if (!IsPostBack)
        {
            BindData();
        }      
    }

    /// <summary>
    /// Fills every wizard control from configuration; a missing key makes ToString throw on null,
    /// so each key read here must exist in web.config.
    /// </summary>
    private void BindData()
    {
        // The connection string is passed to StringHelper.GetTwoMiddleLastStr with a start marker
        // and ";" as the end marker, once for each of server, catalog, user and password.
        string a = StringHelper.GetTwoMiddleLastStr(ConfigurationSettings.AppSettings["g_strConnectionString"].ToString(), "Source=", ";");
        txtDBServer.Text = a;

        a = StringHelper.GetTwoMiddleLastStr(ConfigurationSettings.AppSettings["g_strConnectionString"].ToString(), "Catalog=", ";");
        txtDBName.Text = a;

        a = StringHelper.GetTwoMiddleLastStr(ConfigurationSettings.AppSettings["g_strConnectionString"].ToString(), "Id=", ";");
        txtDBUser.Text = a;

        a = StringHelper.GetTwoMiddleLastStr(ConfigurationSettings.AppSettings["g_strConnectionString"].ToString(), "Password=", ";");
        txtDBPWD.Text = a;

        a = StringHelper.GetTwoMiddleLastStr(ConfigurationSettings.AppSettings["WebServiceLogin.WSLogin"].ToString(), "http://", ":");
        txtSAServer.Text = a;

        // The start marker is the host from the previous call plus ":", so this step depends on a
        // still holding that host.
        a = StringHelper.GetTwoMiddleLastStr(ConfigurationSettings.AppSettings["WebServiceLogin.WSLogin"].ToString(), a+":", "/");
        txtSAServerPort.Text = a;

        a = StringHelper.GetTwoMiddleLastStr(ConfigurationSettings.AppSettings["UploadServiceCFG"].ToString(), "http://", ":");
        txtUploadServer.Text = a;

        // Same host-then-port pattern as the login service, using the upload address.
        a = StringHelper.GetTwoMiddleLastStr(ConfigurationSettings.AppSettings["UploadServiceCFG"].ToString(), a + ":", "/");
        txtUploadServerPort.Text = a;

        a = ConfigurationSettings.AppSettings["CompanyName"].ToString();
        txtCompanyName.Text = a;

        a = ConfigurationSettings.AppSettings["Timelimit"].ToString();
        txtSNo.Text = a;

        a = ConfigurationSettings.AppSettings["ErrLogPath"].ToString();
        txtErrFolder.Text = a;

        a = StringHelper.GetTwoMiddleLastStr(ConfigurationSettings.AppSettings["ChartImageHandler"].ToString(), "dir=", ";");
        txtChartFolder.Text = a;

        // Only the exact value "1" selects Yes; any other value selects No.
        a = ConfigurationSettings.AppSettings["StreamMedia"].ToString();
        if (a == "1")
        {
            rbtnMediaYes.Checked = true;
            rbtnMediaNo.Checked = false;
        }
        else
        {
            rbtnMediaNo.Checked = true;
            rbtnMediaYes.Checked = false;
        }

        a = ConfigurationSettings.AppSettings["StreamURL"].ToString();
        txtMediaURL.Text = a;
        
    }

    protected void btnEnterPWD_Click(object sender, EventArgs e)
    {
        
        if (txtPWD.Text.Trim().Length == 0)
        {
            Js.InfoMsg(this, "请输入管理密码!");
            return;
        }

        // The entered password goes through Common.SetMD5 twice and is compared with the stored
        // InstallPWD value, which btnSavePWD_Click writes in the same double form.
        if (Common.SetMD5(Common.SetMD5(txtPWD.Text.Trim())) == ConfigurationSettings.AppSettings["InstallPWD"].ToString())
        {
            // When the entered password is "111", the new-password panel opens at once.
            if (txtPWD.Text.Trim() == "111")
            {

                divNewPWD.Visible = true;
            }

            btnEditPWD.Visible = true;
            hfLogin.Value = "1";
            // This ViewState flag is what Wizard1_ActiveStepChanged checks; hfLogin carries the
            // same state to the client side.
            ViewState["InstallLogin"] = "1";
            return;
        }
        Js.InfoMsg(this, "管理密码不正确!");
    }

    protected void btnSavePWD_Click(object sender, EventArgs e)
    {
        if (txtNewPWD.Text.Trim().Length == 0)
        {
            Js.InfoMsg(this, "新密码不能为空!");
            return;
        }
        if (txtNewPWD.Text != txtNewPWD2.Text)
        {
            Js.InfoMsg(this, "两次输入的新密码不一致!");
            return;
        }

        // Stored in the same doubled SetMD5 form that btnEnterPWD_Click compares against.
        Save(Common.SetMD5(Common.SetMD5(txtNewPWD.Text.Trim())), "InstallPWD");

    }


    /// <summary>
    /// Loads web.config from the application's physical path, sets the value attribute of the
    /// appSettings add element whose key is strKey, and saves the whole file; if no element has
    /// that key, SelectSingleNode returns null and the assignment throws.
    /// </summary>
    private void Save(string strNewValue,string strKey)
    {
        XmlDocument doc = new XmlDocument();
        string xmlFile = HttpContext.Current.Request.PhysicalApplicationPath + "web.config";
        string x = "/configuration/appSettings/add[@key='?']";
        doc.Load(xmlFile);
        XmlNode node = doc.SelectSingleNode(x.Replace("?", strKey));
        node.Attributes["value"].InnerText = strNewValue;
        doc.Save(xmlFile);
    }

    /// <summary>
    /// Writes strNewValue into the address attribute of the first client endpoint under
    /// system.serviceModel in web.config.
    /// </summary>
    private void SaveXML(string strNewValue, string strKey)
    {
        XmlDocument doc = new XmlDocument();
        string xmlFile = HttpContext.Current.Request.PhysicalApplicationPath + "web.config";
        string x = "/configuration/system.serviceModel/client/endpoint";
        doc.Load(xmlFile);
        XmlNode node = doc.SelectSingleNode(x);
        node.Attributes["address"].InnerText = strNewValue;
        doc.Save(xmlFile);
    }

    protected void btnEditPWD_Click(object sender, EventArgs e)
    {
        divNewPWD.Visible = true;
    }
    protected void Wizard1_ActiveStepChanged(object sender, EventArgs e)
    {
        // Any step other than 0 is blocked until the password flag is set.
        if (Wizard1.ActiveStepIndex != 0 && !"1".Equals(ViewState["InstallLogin"]))
        {
            Js.InfoMsg(this, "请先在开始页面输入管理密码!");
            Wizard1.ActiveStepIndex = 0;
            return;
        }
        // Rebinding on each step change shows the controls' values as read from configuration.
        BindData();      
    }

    protected void btnTestConn_Click(object sender, EventArgs e)
    {
        if (ConnectionTest())
        {
            lblTestConn.Text = "连接成功，设置已保存。";

            // Rebuilt from the same text boxes as ConnectionTest, so the saved string matches the
            // one just opened.
            string strConn = "Data Source=" + txtDBServer.Text.Trim() + ";Initial Catalog=" + txtDBName.Text.Trim() + ";User Id=" + txtDBUser.Text.Trim() + ";" + "Password=" + txtDBPWD.Text.Trim() + ";";
            Save(strConn, "g_strConnectionString");

        }
        else
        {
            lblTestConn.Text="连接失败请检查。";
        }
    }

    /// <summary>
    /// Returns true only if a connection with the typed settings opens; any exception from Open
    /// gives false, and finally closes the connection in both cases.
    /// </summary>
    public bool ConnectionTest()
    {
        string strConn = "Data Source=" + txtDBServer.Text.Trim() + ";Initial Catalog=" + txtDBName.Text.Trim() + ";User Id=" + txtDBUser.Text.Trim() + ";" + "Password=" + txtDBPWD.Text.Trim() + ";";

        SqlConnection Conn = new SqlConnection(strConn);
        try
        {
            Conn.Open();
            return true;
        }
        catch
        {
            return false;
        }
        finally
        {
            Conn.Close();
        }
    }

    protected void btnTestSAConn_Click(object sender, EventArgs e)
    {
        string strConn = "http://"+txtSAServer.Text.Trim()+":"+txtSAServerPort.Text.Trim()+"/WebServices/WSLogin.asmx";

        WebServiceLogin.WSLogin ws = new WebServiceLogin.WSLogin();
        ws.Url = strConn;

        try
        {

            // Only the exact reply "Hello World" counts as success; any other reply saves nothing
            // and leaves the label unchanged, while an exception shows the failure message.
            if(ws.HelloWorld()=="Hello World")
            {
                lblTestSAConn.Text = "连接成功，设置已保存。";
                Save(strConn, "WebServiceLogin.WSLogin");
 
                // The log service and the WCF authority endpoint share the login service's host
                // and port.
                strConn = "http://" + txtSAServer.Text.Trim() + ":" + txtSAServerPort.Text.Trim() + "/WebServices/WSLog.asmx";
                Save(strConn, "WebServiceLog.WSLog");

                strConn = "http://" + txtSAServer.Text.Trim() + ":" + txtSAServerPort.Text.Trim() + "/WCFService/AuthorityService.svc";
                SaveXML(strConn, "");
            }
        }
        catch
        {
            lblTestSAConn.Text = "连接失败请检查。";
        }
        
    }

    protected void btnSaveUpload_Click(object sender, EventArgs e)
    {
        // Saved without a connection test, unlike the database and login settings.
        string strConn = "http://" + txtUploadServer.Text.Trim() + ":" + txtUploadServerPort.Text.Trim() + "/Services/SilverlightUploadService.asmx";
        Save(strConn, "UploadServiceCFG");
    }

    /// <summary>
    /// Saves the company name and the Timelimit value as typed, untrimmed.
    /// </summary>
    protected void btnReg_Click(object sender, EventArgs e)
    {
        string a = txtCompanyName.Text;
        Save(a, "CompanyName");
        a = txtSNo.Text;
        Save(a, "Timelimit");
    }

    protected void btnSaveFolder_Click(object sender, EventArgs e)
    {

        // Both folders must already exist on the server before either setting is saved.
        if (!System.IO.Directory.Exists(txtErrFolder.Text))
        {
            Js.InfoMsg(this, txtErrFolder.Text + "文件夹不存在，请先创建。");
            return;
        }
        
        if (!System.IO.Directory.Exists(txtChartFolder.Text))
        {
            Js.InfoMsg(this, txtChartFolder.Text + "文件夹不存在，请先创建。");
            return;
        }

        string path = txtErrFolder.Text;
        Save(path, "ErrLogPath");
        // The chart folder is wrapped into the handler's setting string, e.g. folder D:\charts
        // gives "storage=file;timeout=20;dir=D:\charts;".
        path = "storage=file;timeout=20;dir=" + txtChartFolder.Text+";";
        Save(path, "ChartImageHandler");
    }


    protected void btnSaveMediaURL_Click(object sender, EventArgs e)
    {
        // Points the preview frame at mediatest.aspx with the typed base URL plus "test.wmv" as
        // the movie parameter, which MediaTest reads into _path; a base URL ending in "/" thus
        // ends in "/test.wmv".
        LearnPanel.Attributes["src"] = string.Format("mediatest.aspx?movie={0}", txtMediaURL.Text + "test.wmv");

        string StreamURL = txtMediaURL.Text;
        Save(StreamURL, "StreamURL");

        string StreamMedia = "";
        // The radio choice is stored as "1" or "0", the same values BindData reads back.
        if (rbtnMediaYes.Checked)
            StreamMedia = "1";
        else
            StreamMedia = "0";

        
        Save(StreamMedia, "StreamMedia");
    }
}
