public partial class Exam_homeworkText
{
    protected global::UserControls_SetHomeWork SetHomeWork1;
}
