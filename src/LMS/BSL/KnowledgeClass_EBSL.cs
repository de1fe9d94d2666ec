namespace LMS.BSL
{
    /// <summary>
    /// 页面所用的另一名称，即 LMS.BFL.KnowledgeClass_EBFL 的同一实例
    /// </summary>
    public class KnowledgeClass_EBSL
    {
        public static readonly LMS.BFL.KnowledgeClass_EBFL Instance = LMS.BFL.KnowledgeClass_EBFL.Instance;
    }
}
