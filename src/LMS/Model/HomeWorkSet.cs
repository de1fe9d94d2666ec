/*
 * Serializable settings row for one homework: its name, total mark, SetMarkType mode and one int
 * field for each of four question types.
 */
using System;

namespace LMS.Model
{
    /// <summary>
    /// 作业设置（Mark 为作业总分）
    /// </summary>
    [Serializable]
    public class HomeWorkSet
    {
        public int HomeWorkID { get; set; }
        public string HomeWorkName { get; set; }
        public int Mark { get; set; }
        public int SetMarkType { get; set; }
        public int RadioButtons { get; set; }
        public int CheckBoxs { get; set; }
        public int Opinions { get; set; }
        public int Answer { get; set; }
    }
}
