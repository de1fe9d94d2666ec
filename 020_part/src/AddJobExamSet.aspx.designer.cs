public partial class Exam_AddJobExamSet
{
    protected global::UserControls_SetJobExam SetJobExam1;
}
