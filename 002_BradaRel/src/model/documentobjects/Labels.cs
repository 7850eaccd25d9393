/*
 * Wraps a list of Label objects and formats them as a bracketed string. The builder fills the list
 * from existing labels, from strings or from one string; each string becomes a label with order
 * and score 0.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using La = BradaRel.model.xml.OfficeCheckDocumentResponse.label;
using OfficeCheckResponse = BradaRel.model.xml.OfficeCheckDocumentResponse.officecheckdocumentresponse;

namespace BradaRel.model.documentobjects
{
    public class Labels
    {
        public Labels(List<Label> labels)
        {
            Label = labels;
        }

        public List<Label> Label { get; private set; }

        public override string ToString()
        {
            // For example, labels "a" and "b" give "[[Value=a, Score=0], [Value=b, Score=0]]", and
            // an empty list gives "[]".
            StringBuilder stringBuilder = new StringBuilder().Append("[");
            for (int i = 0; i < Label.Count; i++)
            {
                if (i > 0)
                {
                    stringBuilder.Append(", ");
                }
                stringBuilder.Append("[").Append(Label[i].ToString()).Append("]");
            }

            return stringBuilder.Append("]").ToString();
        }

        public class Builder
        {

            private List<Label> Label;

            /// <summary>
            /// Stores the caller's list itself, so later changes to that list also show up in the
            /// built Labels.
            /// </summary>
            public Builder WithLabels(List<Label> labels)
            {
                Label = labels;
                return this;
            }

            /// <summary>
            /// Each With method replaces the list rather than appending to it, so only the last
            /// call made before Build counts.
            /// </summary>
            public Builder WithLabels(List<string> labels)
            {
                Label = new List<Label>();
                foreach (string str in labels)
                {
                    Label.Add(new Label.Builder().WithValue(str).Build());
                }
                return this;
            }

            public Builder WithLabel(string label)
            {
                Label = new List<Label>();
                Label.Add(new Label.Builder().WithValue(label).Build());
                return this;
            }

            /// <summary>
            /// If no With method was called, the list is null, and ToString then throws on
            /// Label.Count.
            /// </summary>
            public Labels Build()
            {
                return new Labels(Label);
            }
        }
    }

}
