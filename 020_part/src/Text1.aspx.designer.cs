public partial class Exam_Text1
{
    protected global::UserControls_SetAbilityExam SetAbilityExam1;
}
