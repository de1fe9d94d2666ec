namespace LMS.BSL
{
    /// <summary>
    /// 页面所用的另一名称，即 LMS.BFL.KnowledgeClass_PBFL 的同一实例
    /// </summary>
    public class KnowledgeClass_PBSL
    {
        public static readonly LMS.BFL.KnowledgeClass_PBFL Instance = LMS.BFL.KnowledgeClass_PBFL.Instance;
    }
}
