public partial class Exam_AddAloneExamSet
{
    protected global::UserControls_SetAloneExam SetAloneExam1;
}
