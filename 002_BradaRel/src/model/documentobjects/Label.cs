/*
 * Holds a text value with an integer order and an optional score; Alternative and Comment are
 * built from it. The builder collects the fields and passes all three to the three-argument
 * constructor.
 */
using La = BradaRel.model.xml.OfficeCheckDocumentResponse.label;
using OfficeCheckResponse = BradaRel.model.xml.OfficeCheckDocumentResponse.officecheckdocumentresponse;

namespace BradaRel.model.documentobjects
{
    public class Label
    {   
        /// <summary>
        /// Only this constructor sets Score; the other two leave it at 0.
        /// </summary>
        public Label(string value, int order, double score)
        {
            Value = value;
            Order = order;
            Score = score;
        }

        public Label(string value, int order)
        {
            Value = value;
            Order = order;
        }

        /// <summary>
        /// An order string such as "3" gives 3, while "x", an empty string or null gives 0.
        /// </summary>
        public Label(string value, string order)
        {
            Value = value;
            int orderInt;
            if (int.TryParse(order, out orderInt))
            {
                Order = orderInt;
            }
            else
            {
                Order = 0;
            }
        }

        public string Value { get; private set; }
        public int Order { get; private set; }
        public double Score { get; private set; }

        /// <summary>
        /// Order is not part of this text; for example, the output is "Value=a, Score=0".
        /// </summary>
        public override string ToString()
        {
            return $"Value={Value}, Score={Score}";
        }

        /// <summary>
        /// Fields left unset build a label with a null Value, an Order of 0 and a Score of 0.
        /// </summary>
        public class Builder
        {       
            protected string Value;
            protected int Order;
            protected double Score;

            public Builder WithValue(string value)
            {
                Value = value;
                return this;
            }

            public Builder WithOrder(int order)
            {
                Order = order;
                return this;
            }

            public Builder WithScore(double score)
            {
                Score = score;
                return this;
            }

            /// <summary>
            /// Always returns a base Label, even when it is reached through a derived builder that
            /// is typed as Label.Builder.
            /// </summary>
            public Label Build()
            {
                return new Label(Value, Order, Score);
            }
        }
    }

}
