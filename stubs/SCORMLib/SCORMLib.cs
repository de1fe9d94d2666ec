// Stand-in for SCORMLib, the SCORM library the site calls (SCO_Manifest, SCO_LMS and the SCOData model):
// it reads a package's imsmanifest.xml with System.Xml and keeps the SCOs of each course file in the
// SCOData table of the application's database, and each learner's attempt at a SCO in SCOInstance.
// Only the members the compiled pages call.
using System;
using System.Collections.Generic;
using System.Xml;
using LMS.DAL;
using SCORMLib.Model;

namespace SCORMLib.Model
{
    /// <summary>One item of a package's organization: its title and the page it starts at ("" for a folder item).</summary>
    [Serializable]
    public class SCOData
    {
        public string ID { get; set; }
        public string Title { get; set; }
        public string SCOEntryPoint { get; set; }
        public int? SortHeight { get; set; }
    }
}

namespace SCORMLib
{
    public static class SCO_Manifest
    {
        /// <summary>
        /// The items of the manifest's default organization (or its first), in document order; an item's
        /// entry point is the href of the resource it names, with its parameters.
        /// </summary>
        public static IList<SCOData> ReadManifestXML(string imsmanifestPath)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(imsmanifestPath);
            Dictionary<string, string> hrefs = new Dictionary<string, string>();
            foreach (XmlElement resource in doc.SelectNodes("//*[local-name()='resources']/*[local-name()='resource']"))
            {
                hrefs[resource.GetAttribute("identifier")] = resource.GetAttribute("href");
            }
            XmlElement organizations = (XmlElement)doc.SelectSingleNode("//*[local-name()='organizations']");
            XmlElement organization = null;
            if (organizations != null)
            {
                string def = organizations.GetAttribute("default");
                foreach (XmlElement o in organizations.SelectNodes("*[local-name()='organization']"))
                {
                    if (organization == null || o.GetAttribute("identifier") == def)
                    {
                        organization = o;
                    }
                }
            }
            IList<SCOData> list = new List<SCOData>();
            if (organization == null)
            {
                return list;
            }
            foreach (XmlElement item in organization.SelectNodes(".//*[local-name()='item']"))
            {
                XmlNode title = item.SelectSingleNode("*[local-name()='title']");
                string href;
                hrefs.TryGetValue(item.GetAttribute("identifierref"), out href);
                list.Add(new SCOData
                {
                    ID = Guid.NewGuid().ToString(),
                    Title = title == null ? item.GetAttribute("identifier") : title.InnerText.Trim(),
                    SCOEntryPoint = (href ?? "") + (href == null ? "" : item.GetAttribute("parameters")),
                    SortHeight = list.Count + 1
                });
            }
            return list;
        }
    }

    public static class SCO_LMS
    {
        /// <summary>strWhere 以 " and ..." 接在条件后（列 courseid, adjunctid）</summary>
        public static IList<SCOData> GetSCODataList(string strWhere)
        {
            return SqlHelper.List<SCOData>("SELECT * FROM SCOData WHERE 1=1 " + strWhere + " ORDER BY SortHeight");
        }

        public static void AddSCOData(string courseId, string adjunctId, IList<SCOData> list)
        {
            foreach (SCOData sco in list)
            {
                SqlHelper.Execute("INSERT INTO SCOData (ID, CourseID, AdjunctID, Title, SCOEntryPoint, SortHeight) VALUES (@ID, @CourseID, @AdjunctID, @Title, @SCOEntryPoint, @SortHeight)",
                    SqlHelper.P("@ID", sco.ID), SqlHelper.P("@CourseID", int.Parse(courseId)), SqlHelper.P("@AdjunctID", int.Parse(adjunctId)),
                    SqlHelper.P("@Title", sco.Title), SqlHelper.P("@SCOEntryPoint", sco.SCOEntryPoint), SqlHelper.P("@SortHeight", sco.SortHeight ?? 0));
            }
        }

        /// <summary>
        /// The learner's attempt at a SCO (kept in SCOInstance): the existing one's id, or a new one's.
        /// </summary>
        public static string SaveSCOInstance(string userId, string scoId)
        {
            object id = SqlHelper.Scalar("SELECT ID FROM SCOInstance WHERE UserID=@UserID AND SCOID=@SCOID", SqlHelper.P("@UserID", userId), SqlHelper.P("@SCOID", scoId));
            if (id != null)
            {
                return id.ToString();
            }
            string newId = Guid.NewGuid().ToString();
            SqlHelper.Execute("INSERT INTO SCOInstance (ID, UserID, SCOID, LastWriteTime) VALUES (@ID, @UserID, @SCOID, NOW())",
                SqlHelper.P("@ID", newId), SqlHelper.P("@UserID", userId), SqlHelper.P("@SCOID", scoId));
            return newId;
        }

        public static void DeleteSCOData(string courseId, string adjunctId)
        {
            SqlHelper.Execute("DELETE FROM SCOData WHERE CourseID=@CourseID AND AdjunctID=@AdjunctID",
                SqlHelper.P("@CourseID", int.Parse(courseId)), SqlHelper.P("@AdjunctID", int.Parse(adjunctId)));
        }
    }
}
