<%@ Page Language="C#" EnableViewState="false" %>
<%@ Import Namespace="System.Drawing" %>
<%@ Import Namespace="System.Drawing.Imaging" %>
<script runat="server">
    // 验证码图片：生成四位数字，存入 Session["VerifyCode"]，登录页和提问、评论页比对。
    protected void Page_Load(object sender, EventArgs e)
    {
        string code = new Random().Next(0, 10000).ToString("0000");
        Session["VerifyCode"] = code;
        using (Bitmap bmp = new Bitmap(60, 22))
        using (Graphics g = Graphics.FromImage(bmp))
        using (Font font = new Font("DejaVu Sans Mono", 12, FontStyle.Bold, GraphicsUnit.Pixel))
        {
            g.Clear(Color.White);
            for (int i = 0; i < code.Length; i++)
            {
                g.DrawString(code[i].ToString(), font, Brushes.Black, 4 + i * 13, 3);
            }
            Response.ContentType = "image/png";
            Response.Cache.SetNoStore();
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                bmp.Save(ms, ImageFormat.Png);
                ms.WriteTo(Response.OutputStream);
            }
        }
        Response.End();
    }
</script>
