public partial class Exam_test
{
    protected global::UserControls_SetAbilityExam SetAbilityExam1;
}
