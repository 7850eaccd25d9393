using BradaRel.diagnostics;
using BradaRel.model.color;
using Microsoft.Office.Core;
using System;
using Word = Microsoft.Office.Interop.Word;

namespace BradaRel.model.meetlat
{
    /// <summary>
    /// A Word document in a meetlat session. The id of its stored result is kept in a custom
    /// document property, so it stays with the file.
    /// </summary>
    public class MeetlatDocument : KTWordDocument
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(MeetlatDocument));

        private const string MeetlatDataIdProperty = "MeetlatDataId";

        public MeetlatDocument(Word.Document document, IWordColor colorTranslator) : base(document, colorTranslator)
        {
        }

        /// <summary>
        /// The result fetched from the service; null while there is none.
        /// </summary>
        public MeetlatDocumentData MeetlatData { get; set; }

        /// <summary>
        /// Null or empty when the document has no meetlat id.
        /// </summary>
        public string GetMeetlatDataId()
        {
            try
            {
                DocumentProperties properties = Document.CustomDocumentProperties;
                return properties[MeetlatDataIdProperty].Value as string;
            }
            catch (Exception)
            {
                // Word throws for a property that does not exist.
                return null;
            }
        }

        /// <summary>
        /// Stores the id; null or empty clears it (the property then stays, empty).
        /// </summary>
        public void SetMeetlatDataId(string meetlatDataId)
        {
            log.InfoFormat("SetMeetlatDataId {0}", meetlatDataId);
            DocumentProperties properties = Document.CustomDocumentProperties;
            if (GetMeetlatDataId() != null)
            {
                properties[MeetlatDataIdProperty].Value = meetlatDataId ?? string.Empty;
            }
            else if (!string.IsNullOrEmpty(meetlatDataId))
            {
                properties.Add(MeetlatDataIdProperty, false, MsoDocProperties.msoPropertyTypeString, meetlatDataId);
            }
        }

        /// <summary>
        /// Also removes the meetlat id, so the document starts a new measuring.
        /// </summary>
        public override void RemoveEvaluation()
        {
            base.RemoveEvaluation();
            SetMeetlatDataId(null);
        }
    }
}
