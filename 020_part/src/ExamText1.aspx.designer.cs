public partial class Exam_TextPlan1
{
    protected global::UserControls_SetPlanExam SetPlanExam1;
}
