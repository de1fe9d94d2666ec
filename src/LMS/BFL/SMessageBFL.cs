/*
 * Stores on-site messages in SMessage, where Comefrom tells the kind of message and URL2 and
 * URLText2 hold keys whose meaning depends on that kind. Exam notices (Comefrom 4) are found by
 * exam ID in URLText2 and have their start time and title rewritten. New-answer notices (Comefrom
 * 3) keep a question number in URL2 and are marked read in bulk by question IDs. The other methods
 * insert, read, rewrite and list messages, highest ID first.
 */
using System.Data;
using LMS.DAL;
using LMS.Model;

namespace LMS.BFL
{
    /// <summary>
    /// 站内消息
    /// </summary>
    public class SMessageBFL
    {
        public static readonly SMessageBFL Instance = new SMessageBFL();

        /// <summary>
        /// 改单独考试（examId）已发通知（Comefrom 4）的开始时间和标题
        /// </summary>
        public void UpdateExamSMessage(string startTime, string examName, string examId)
        {
            // For exam notices URL2 holds the start time, while for Comefrom 3 it holds a question
            // number, so this update is limited to Comefrom 4.
            SqlHelper.Execute("UPDATE SMessage SET URL2=@t, Title=@n WHERE Comefrom=4 AND URLText2=@id",
                SqlHelper.P("@t", startTime), SqlHelper.P("@n", examName), SqlHelper.P("@id", examId));
        }

        /// <summary>
        /// 发出一条消息（Comefrom 3 为问题有了新回答，URL2 为问题编号）
        /// </summary>
        public void AddByFilterSMessage(SMessage model)
        {
            // Contents is written here but not by UpdateSMessage, while SendTime and RecTime are
            // set only by UpdateSMessage.
            SqlHelper.Execute("INSERT INTO SMessage (SenderID, RecID, Comefrom, Title, Contents, SMSState, ReadState, URL, URL2, URLText2, LastWriteTime)"
                + " VALUES (@SenderID, @RecID, @Comefrom, @Title, @Contents, @SMSState, @ReadState, @URL, @URL2, @URLText2, @LastWriteTime)",
                SqlHelper.P("@SenderID", model.SenderID), SqlHelper.P("@RecID", model.RecID), SqlHelper.P("@Comefrom", model.Comefrom),
                SqlHelper.P("@Title", model.Title), SqlHelper.P("@Contents", model.Contents), SqlHelper.P("@SMSState", model.SMSState), SqlHelper.P("@ReadState", model.ReadState),
                SqlHelper.P("@URL", model.URL), SqlHelper.P("@URL2", model.URL2), SqlHelper.P("@URLText2", model.URLText2), SqlHelper.P("@LastWriteTime", model.LastWriteTime));
        }

        /// <summary>
        /// 问题（编号逗号分隔）删除后，其新回答的消息（Comefrom 3）设为已读
        /// </summary>
        public void UpdateSMessage(string questionIDs)
        {
            // Limited to Comefrom 3, so exam notices, whose URL2 holds a time, are never matched.
            SqlHelper.Execute("UPDATE SMessage SET ReadState=1 WHERE Comefrom=3 AND URL2 IN (" + Knowledge_EBFL.IdList(questionIDs) + ")");
        }

        /// <summary>
        /// 消息列表，strWhere 为条件本身（空则全部），新的在前
        /// </summary>
        public DataSet GetSMessageTOP(string strWhere)
        {
            string sql = "SELECT * FROM SMessage";
            // strWhere is a bare condition; blank text lists every message and a null throws on
            // Trim; rows come highest ID first.
            if (strWhere.Trim() != "")
            {
                sql += " WHERE " + strWhere;
            }
            return SqlHelper.Query("SMessage", sql + " ORDER BY ID DESC");
        }

        /// <summary>
        /// 消息列表（同 GetSMessageTOP）
        /// </summary>
        public DataSet GetSMessageTOPOne(string strWhere)
        {
            // Same query and result as GetSMessageTOP.
            return GetSMessageTOP(strWhere);
        }

        /// <summary>
        /// 一条消息
        /// </summary>
        public SMessage GetSMessage(int id)
        {
            return SqlHelper.Model<SMessage>("SELECT * FROM SMessage WHERE ID=@ID", SqlHelper.P("@ID", id));
        }

        /// <summary>
        /// 按 ID 改一条消息
        /// </summary>
        public void UpdateSMessage(SMessage model)
        {
            // Every column but Contents is overwritten from the model, matched by ID.
            SqlHelper.Execute("UPDATE SMessage SET SenderID=@SenderID, RecID=@RecID, Comefrom=@Comefrom, Title=@Title, SMSState=@SMSState, ReadState=@ReadState,"
                + " URL=@URL, URL2=@URL2, URLText2=@URLText2, SendTime=@SendTime, RecTime=@RecTime, LastWriteTime=@LastWriteTime WHERE ID=@ID",
                SqlHelper.P("@SenderID", model.SenderID), SqlHelper.P("@RecID", model.RecID), SqlHelper.P("@Comefrom", model.Comefrom),
                SqlHelper.P("@Title", model.Title), SqlHelper.P("@SMSState", model.SMSState), SqlHelper.P("@ReadState", model.ReadState),
                SqlHelper.P("@URL", model.URL), SqlHelper.P("@URL2", model.URL2), SqlHelper.P("@URLText2", model.URLText2),
                SqlHelper.P("@SendTime", model.SendTime), SqlHelper.P("@RecTime", model.RecTime), SqlHelper.P("@LastWriteTime", model.LastWriteTime),
                SqlHelper.P("@ID", model.ID));
        }
    }
}
