/*
 * Page whose load handler passes its own Page instance to SetHomeWork1.Count.
 */
using System;
using LMS.Model;

public partial class Exam_homeworkText : System.Web.UI.Page

{
    protected void Page_Load(object sender, EventArgs e)
    {
        SetHomeWork1.Count = Page;
    }
}
