/*
 * Serializable record of the marks one question of each type earns in a homework; the four values
 * are plain ints, so unset ones read 0.
 */
using System;

namespace LMS.Model
{
    /// <summary>
    /// 作业各题型每题分数（ID 为作业 HomeWorkID）
    /// </summary>
    [Serializable]
    public class HomeWorkQuestionMark
    {
        public int ID { get; set; }
        public int Radio { get; set; }
        public int Check { get; set; }
        public int Options { get; set; }
        public int Answer { get; set; }
        public DateTime LastWriteTime { get; set; }
    }
}
