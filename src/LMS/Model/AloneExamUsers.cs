/*
 * Holds only the user id of a stand-alone exam's candidate.
 */
using System;

namespace LMS.Model
{
    /// <summary>
    /// 单独考试的考生
    /// </summary>
    [Serializable]
    public class AloneExamUsers
    {
        public string UserID { get; set; }
    }
}
