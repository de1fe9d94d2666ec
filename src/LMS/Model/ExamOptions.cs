using System;

namespace LMS.Model
{
    /// <summary>
    /// 试题选项（选项 A..H 按 OptionID 先后；OptionType 1 文字、2 图片、3 语音）
    /// </summary>
    [Serializable]
    public class ExamOptions
    {
        public string Content { get; set; }
        public int OptionType { get; set; }
        public DateTime LastWriteTime { get; set; }
    }
}
