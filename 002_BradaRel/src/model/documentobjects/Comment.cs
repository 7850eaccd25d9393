/*
 * Label subtype that holds a comment attached to an Annotation, ordered by Order.
 */
namespace BradaRel.model.documentobjects
{
    public class Comment : Label
    {
        public Comment(string value, int order) : base(value, order)
        {
        }

        public Comment(string value, string order) : base(value, order)
        {
        }

        /// <summary>
        /// The hiding methods keep chaining typed as Comment.Builder only when it is called through
        /// that type. Build passes just Value and Order, so any score is dropped.
        /// </summary>
        public new class Builder : Label.Builder
        {
            public new Comment.Builder WithValue(string value)
            {
                Value = value;
                return this;
            }

            public new Comment.Builder WithOrder(int Order)
            {
                this.Order = Order;
                return this;
            }

            public new Comment Build()
            {
                return new Comment(Value, Order);
            }

        }
    }
}
