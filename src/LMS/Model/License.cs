/*
 * Serializable record holding a nullable ID, a Name and a Descrip text.
 */
using System;

namespace LMS.Model
{
    /// <summary>
    /// 执照（证书）
    /// </summary>
    [Serializable]
    public class License
    {
        public int? ID { get; set; }
        public string Name { get; set; }
        public string Descrip { get; set; }
    }
}
